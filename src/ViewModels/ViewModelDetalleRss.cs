/*
 * Presents one RSS item on its detail page. The title, summary, image URL, author and publication
 * date are copied from the RssSchema once, and two image heights are chosen from the device type
 * and screen orientation.
 */
using System;
using DorvaBex.Models;
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;

namespace DorvaBex.ViewModels
{
    public class ViewModelDetalleRss : BaseViewModel
    {
        #region VARIABLES_PRIVADAS
        string titulo;
        string resumen;
        string imagenUrl;
        string autor;
        DateTime fechaPublicacion;
        /// <summary>
        /// Height of the cell that holds the image; in every case set below, AltoImagen is 20 less
        /// than this.
        /// </summary>
        int altoCeldaImagen;
        int altoImagen;
        #endregion

        #region PROPIEDADES_PUBLICAS
        public string Titulo
        {
            get { return titulo; }
            set
            {
                SetPropertyValue(ref titulo, value);
            }
        }
        public string Resumen
        {
            get { return resumen; }
            set
            {
                SetPropertyValue(ref resumen, value);
            }
        }
        public string ImagenUrl
        {
            get { return imagenUrl; }
            set
            {
                SetPropertyValue(ref imagenUrl, value);
            }
        }
        public string Autor
        {
            get { return autor; }
            set
            {
                SetPropertyValue(ref autor, value);
            }
        }
        public DateTime FechaPublicacion
        {
            get { return fechaPublicacion; }
            set
            {
                SetPropertyValue(ref fechaPublicacion, value);
            }
        }

        public int AltoCeldaImagen
        {
            get { return altoCeldaImagen; }
            set
            {
                SetPropertyValue(ref altoCeldaImagen, value);
            }
        }

        public int AltoImagen
        {
            get { return altoImagen; }
            set
            {
                SetPropertyValue(ref altoImagen, value);
            }
        }

        #endregion

        #region CONSTRUCTORES
        public ViewModelDetalleRss(RssSchema noticia)
        {
            NavigationService = App.NavigationService;

            Titulo = noticia.Title;
            // For items loaded by ViewModelRss, this is the summary already trimmed from the
            // item's content there.
            Resumen = noticia.Summary;
            ImagenUrl = noticia.ImageUrl;
            Autor = noticia.Author;
            FechaPublicacion = noticia.PublishDate;

            RecalculaTamanoImagen();
        }

        /// <summary>
        /// Public and without parameters, so it can be called again, for example after a rotation;
        /// it reads the idiom and orientation at the moment of the call. Tablets ignore
        /// orientation, while a phone in landscape gets 150 for the cell and 130 for the image.
        /// </summary>
        public void RecalculaTamanoImagen()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                AltoCeldaImagen = 570;
                AltoImagen = 550;

            }
            else if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait)
            {
                AltoCeldaImagen = 200;
                AltoImagen = 180;
            }
            else
            {
                AltoCeldaImagen = 150;
                AltoImagen = 130;
            }


        }
        #endregion
    }
}
