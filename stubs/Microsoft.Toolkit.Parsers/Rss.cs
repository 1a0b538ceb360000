// Stand-in for Microsoft.Toolkit.Parsers (not served by the registry): reads the items of an
// RSS 2.0 feed into RssSchema, with the members the app uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Toolkit.Parsers.Rss
{
    public class RssSchema
    {
        public string Title { get; set; }
        public string Summary { get; set; }
        public string Content { get; set; }
        public string ImageUrl { get; set; }
        public string Author { get; set; }
        public DateTime PublishDate { get; set; }
    }

    public class RssParser
    {
        static readonly XNamespace contenido = "http://purl.org/rss/1.0/modules/content/";
        static readonly XNamespace dublinCore = "http://purl.org/dc/elements/1.1/";
        static readonly XNamespace media = "http://search.yahoo.com/mrss/";

        public IEnumerable<RssSchema> Parse(string data)
        {
            // Only RSS item elements are read, so an Atom feed gives an empty list, and empty
            // input throws from XDocument.Parse; the toolkit parser also reads Atom and returns
            // null for empty data.
            return XDocument.Parse(data).Descendants("item").Select(LeeItem).ToList();
        }

        static RssSchema LeeItem(XElement item)
        {
            string content = (string)item.Element("description") ?? (string)item.Element(contenido + "encoded") ?? string.Empty;
            return new RssSchema
            {
                Title = ((string)item.Element("title"))?.Trim(),
                Content = content,
                Summary = Regex.Replace(content, "<[^>]*>", string.Empty).Trim(),
                Author = (string)item.Element("author") ?? (string)item.Element(dublinCore + "creator"),
                PublishDate = LeeFecha((string)item.Element("pubDate")),
                ImageUrl = (string)item.Element("enclosure")?.Attribute("url")
                    ?? (string)item.Element(media + "content")?.Attribute("url")
                    ?? Regex.Match(content, "<img[^>]+src\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase).Groups[1].Value
            };
        }

        static DateTime LeeFecha(string fecha)
        {
            // RFC 822 dates carry the zone as "+0100", which DateTimeOffset reads only as "+01:00".
            DateTimeOffset leida;
            if (fecha != null && DateTimeOffset.TryParse(Regex.Replace(fecha.Trim(), "([+-]\\d\\d)(\\d\\d)$", "$1:$2"), CultureInfo.InvariantCulture, DateTimeStyles.None, out leida))
            {
                return leida.LocalDateTime;
            }
            return DateTime.MinValue;
        }
    }
}
