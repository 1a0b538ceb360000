using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvaBex.Converters
{
    /// <summary>
    /// Cuts a title too long for a list row at the last whole word and marks the cut with "...".
    /// </summary>
    public class TituloNoticiaConverter : IValueConverter
    {
        #region VARIABLES_PRIVADAS
        const int LongitudMaxima = 60;
        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string titulo = value as string;
            if (titulo == null || titulo.Length <= LongitudMaxima)
            {
                return titulo;
            }

            int corte = titulo.LastIndexOf(' ', LongitudMaxima);
            return titulo.Substring(0, corte > 0 ? corte : LongitudMaxima).TrimEnd() + "...";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The list only shows the title; a cut title cannot be turned back.
            throw new NotSupportedException();
        }
    }
}
