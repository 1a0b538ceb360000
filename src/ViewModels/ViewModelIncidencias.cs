/*
 * Lets a user report an incident by e-mail. The name, address and message are typed into bound
 * properties, an optional picture comes from the camera or the gallery, and sending fills an HTML
 * template and mails it with the picture attached. Readimage keeps the chosen picture as an open
 * stream in ImageStream, and DoEnviarCorreoIncidencia attaches that stream and lets it go once the
 * mail is sent. EstaCargando and TextoCarga drive the busy message during both steps, and
 * validation and send problems appear as toast messages.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Essentials;


using Plugin.Toast;
using Plugin.Toast.Abstractions;
using System.Windows.Input;
using DorvaBex.Servicios;


namespace DorvaBex.ViewModels
{
    public class ViewModelIncidencias : BaseViewModel
    {
        #region VARIABLES_PRIVADAS

        bool estaCargando;

        string nombreUsuario;
        string correoUsuario;
        string mensajeIncidencia;
        string imageSource;
        string textoCarga;

        #endregion



        #region PROPIEDADES_PUBLICAS
        /// <summary>
        /// Private: holds the open stream of the chosen picture between Readimage and the send, and
        /// is null while no picture is chosen.
        /// </summary>
        Stream ImageStream { get; set; }

        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }
        public string NombreUsuario
        {
            get { return nombreUsuario; }
            set
            {
                SetPropertyValue(ref nombreUsuario, value);
            }
        }
        public string CorreoUsuario
        {
            get { return correoUsuario; }
            set
            {
                SetPropertyValue(ref correoUsuario, value);
            }
        }
        public string MensajeIncidencia
        {
            get { return mensajeIncidencia; }
            set
            {
                SetPropertyValue(ref mensajeIncidencia, value);
            }
        }
        public string ImageSource
        {
            get { return imageSource; }
            set
            {
                SetPropertyValue(ref imageSource, value);
            }
        }

        public string TextoCarga
        {
            get { return textoCarga; }
            set
            {
                SetPropertyValue(ref textoCarga, value);
            }
        }
        #endregion


        /// <summary>
        /// Like the two picture commands, a new Command is built on every read of the property.
        /// </summary>
        public ICommand DoEnviarCorreoIncidenciaCommand
        {
            get
            {
                return new Command(async () =>
                await DoEnviarCorreoIncidencia());
            }
        }

        public ICommand DoTakePhotoCommand
        {
            get
            {
                return new Command(async () =>
                await DoTakePhotoImage());
            }
        }

        public ICommand DoPickImageCommand
        {
            get
            {
                return new Command(async () =>
                await DoPickImage());
            }
        }

        public ViewModelIncidencias()
        {
            EstaCargando = false;

            NavigationService = App.NavigationService;

            ImageStream = null;
        }

        async Task DoTakePhotoImage()
        {
            await Readimage(false);
        }

        async Task DoPickImage()
        {
            await Readimage(true);
        }

        /// <summary>
        /// Shared by both picture commands: true reads from the gallery and false takes a photo.
        /// Initialize is awaited before any availability check or picker call.
        /// </summary>
        async Task Readimage(bool isFromGallery)
        {
            TextoCarga = "Leyendo Imagen....";

            EstaCargando = true;

            try
            {
                await CrossMedia.Current.Initialize();

                // Only taking a photo needs the camera; the gallery does not.
                if (!isFromGallery && (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported))
                {
                    CrossToastPopUp.Current.ShowToastMessage("No hay camara disponible", ToastLength.Short);
                    EstaCargando = false;
                    return;
                }


                MediaFile file = null;

                if (isFromGallery)
                {
                    // Gallery pictures come back at medium size with quality 50 and no side longer
                    // than 1024.
                    file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        CompressionQuality = 50,
                        MaxWidthHeight = 1024

                    });
                }
                else
                {
                    // Photos use the same size limits, are saved under a Temp directory and may be
                    // cropped by the user.
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                    {
                        Directory = "Temp",
                        Name = $"{Guid.Empty}.png",
                        CompressionQuality = 50,
                        MaxWidthHeight = 1024,
                        PhotoSize = PhotoSize.Medium,
                        AllowCropping = true
                    }

                    );
                }

                // No picture came back, as when the user cancels, so any picture chosen before
                // stays.
                if (file == null)
                {
                    EstaCargando = false;
                    return;
                }

                ImageSource = file.Path;
                // The stream stays open until the e-mail is sent; a photo chosen before is released.
                ImageStream?.Dispose();
                ImageStream = file.GetStream();
            }
            catch (Exception ex)
            {
                // Catches any failure in initializing, picking or reading; execution then
                // continues below, where the loading flag is cleared as on success.
                CrossToastPopUp.Current.ShowToastMessage("Se ha producido un error al subir la imagen.", ToastLength.Long);
            }


            EstaCargando = false;
        }

        #region METODOS_PRIVADOS

        /// <summary>
        /// The checks run in the order address, name, message. The first one that fails shows its
        /// toast and stops before the busy message or the template is touched.
        /// </summary>
        async Task DoEnviarCorreoIncidencia()
        {

            bool esDireccionCorreoValida = UtilidadesRegex.EsDireccionCorreoValida(correoUsuario);

            if (string.IsNullOrEmpty(CorreoUsuario) || !esDireccionCorreoValida)
            {
                CrossToastPopUp.Current.ShowToastMessage("Debe indicar una dirección de correo válida", ToastLength.Long);
                return;
            }

            // A name needs at least three characters: Ana passes and Al is rejected.
            if (string.IsNullOrEmpty(NombreUsuario) || NombreUsuario.Length <= 2)
            {
                CrossToastPopUp.Current.ShowToastMessage("Debe indicar un nombre correcto", ToastLength.Long);
                return;
            }

            // The message needs at least six characters; five or fewer are rejected.
            if (string.IsNullOrEmpty(MensajeIncidencia) || MensajeIncidencia.Length <= 5)
            {
                CrossToastPopUp.Current.ShowToastMessage("Debe indicar un asunto para la incidencia", ToastLength.Long);
                return;
            }

            TextoCarga = "Enviando Mensaje....";

            EstaCargando = true;

            string htmlTemplate = string.Empty;

            // The template is a file packaged with the app and is read whole into a string.
            using (Stream stream = await FileSystem.OpenAppPackageFileAsync("CorreoIncidencia.html"))
            using (StreamReader reader = new StreamReader(stream))
            {
                htmlTemplate = await reader.ReadToEndAsync();

            }

            //sustituye los campos del html para personalizar el mensaje
            if (!string.IsNullOrEmpty(htmlTemplate))
            {
                // Each user value is HTML-encoded, so characters such as < or & show as text in
                // the HTML body. An empty template is not filled and becomes an empty body.
                htmlTemplate = htmlTemplate.Replace("[nombreUsuario]", WebUtility.HtmlEncode(NombreUsuario));
                htmlTemplate = htmlTemplate.Replace("[correoUsuario]", WebUtility.HtmlEncode(CorreoUsuario));
                htmlTemplate = htmlTemplate.Replace("[mensajeUsuario]", WebUtility.HtmlEncode(MensajeIncidencia));
            }

            MailMessage msg = new MailMessage();
            msg.To.Add(new MailAddress("incidencias@ayuntamiento.example"));
            msg.From = new MailAddress("envios@ayuntamiento.example", "Ayuntamiento Ejemplo");
            msg.Subject = "Mensaje con incidencia desde app";
            msg.Body = htmlTemplate;
            msg.IsBodyHtml = true;
            msg.Priority = MailPriority.Normal;

            if (ImageStream != null)
            {
                // Attached as image/png whatever the real format of the picked file. Read from the
                // start, since a failed send may have read it already.
                ImageStream.Position = 0;
                msg.Attachments.Add(new Attachment(ImageStream, new ContentType("image/png")));
            }



            // With port 587 and EnableSsl, SmtpClient upgrades the connection with STARTTLS before
            // it sends the credentials, whose password comes from Configuracion.
            SmtpClient smtp = new SmtpClient
            {
                Host = Configuracion.HostSmtp,
                Port = 587,
                EnableSsl = true,
                UseDefaultCredentials = false,
                Credentials = new NetworkCredential("envios@ayuntamiento.example", Configuracion.ClaveSmtp)
            };

            try
            {
                await smtp.SendMailAsync(msg);

            }
            catch (Exception ex)
            {
                // Returns with the name, address and message still filled in, so the user can tap
                // send again.
                CrossToastPopUp.Current.ShowToastMessage("Se ha producido un error en el envío de correo. Por favor, inténtelo pasados unos minutos", ToastLength.Long);
                EstaCargando = false;
                return;
            }
            finally
            {
                // Runs on both paths, including the return from the catch block.
                smtp.Dispose();
            }

            // Releases the attachment and with it the photo's stream; after a failure the photo is
            // kept for the next try.
            msg.Dispose();

            EstaCargando = false;

            CrossToastPopUp.Current.ShowToastMessage("Se ha enviado el mensaje correctamente. Gracias por su colaboración", ToastLength.Long);


            // The form is cleared only after a successful send.
            CorreoUsuario = "";
            NombreUsuario = "";
            MensajeIncidencia = "";
            if (ImageStream != null)
            {
                // Dropped once sent, so the next report does not carry this photo again.
                ImageStream = null;
            }
            // Clears the preview path along with the dropped stream.
            ImageSource = string.Empty;
        }
        #endregion
    }
}
