// Stand-in for Google.Apis.Calendar.v3 (not served by the registry), built on the served
// Google.Apis client library: the calendar service with its events list request and the data
// types the app reads.
using System;
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public CalendarService(Initializer initializer) : base(initializer)
        {
            Events = new EventsResource(this);
        }

        public EventsResource Events { get; }

        public override string Name => "calendar";
        public override string BaseUri => BaseUriOverride ?? "https://www.googleapis.com/calendar/v3/";
        public override string BasePath => "calendar/v3/";
        public override string BatchUri => BaseUri + "batch";
        public override string BatchPath => "batch/calendar/v3";
        public override IList<string> Features => new string[0];
    }

    public class EventsResource
    {
        readonly IClientService service;

        public EventsResource(IClientService service)
        {
            this.service = service;
        }

        public ListRequest List(string calendarId)
        {
            return new ListRequest(service, calendarId);
        }

        public class ListRequest : ClientServiceRequest<Data.Events>
        {
            public enum OrderByEnum
            {
                [StringValue("startTime")]
                StartTime,
                [StringValue("updated")]
                Updated
            }

            public ListRequest(IClientService service, string calendarId) : base(service)
            {
                CalendarId = calendarId;
                InitParameters();
            }

            [RequestParameter("calendarId", RequestParameterType.Path)]
            public string CalendarId { get; private set; }

            [RequestParameter("timeMin", RequestParameterType.Query)]
            public DateTime? TimeMin { get; set; }

            [RequestParameter("timeMax", RequestParameterType.Query)]
            public DateTime? TimeMax { get; set; }

            [RequestParameter("singleEvents", RequestParameterType.Query)]
            public bool? SingleEvents { get; set; }

            [RequestParameter("orderBy", RequestParameterType.Query)]
            public OrderByEnum? OrderBy { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "calendars/{calendarId}/events";

            /// <summary>
            /// Registers only calendarId and the four query parameters the app sets; the real
            /// request registers many more, such as maxResults and pageToken.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                foreach (var nombre in new[] { "timeMin", "timeMax", "singleEvents", "orderBy" })
                {
                    RequestParameters.Add(nombre, new Parameter { Name = nombre, IsRequired = false, ParameterType = "query" });
                }
                RequestParameters.Add("calendarId", new Parameter { Name = "calendarId", IsRequired = true, ParameterType = "path" });
            }
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// Only items and ETag are kept; the real schema also has NextPageToken, summary and other
    /// fields, which this stub drops when it reads the response.
    /// </summary>
    public class Events : IDirectResponseSchema
    {
        [JsonProperty("items")]
        public IList<Event> Items { get; set; }

        public string ETag { get; set; }
    }

    public class Event : IDirectResponseSchema
    {
        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("start")]
        public EventDateTime Start { get; set; }

        public string ETag { get; set; }
    }

    public class EventDateTime
    {
        [JsonProperty("dateTime")]
        public DateTime? DateTime { get; set; }

        // All-day events carry only the day, as "yyyy-mm-dd".
        [JsonProperty("date")]
        public string Date { get; set; }
    }
}
