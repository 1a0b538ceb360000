/*
 * A XAML-compiled style dictionary offered as one eagerly built shared instance, though the public
 * constructor still allows separate copies.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstiloSmall : ResourceDictionary
    {
        #region Instance Singleton
        // Versión compatible con todos los .Net
        private static readonly EstiloSmall _sharedInstance = new EstiloSmall();
        public static EstiloSmall SharedInstance
        {
            get
            {
                return _sharedInstance;
            }
        }
        #endregion

        public EstiloSmall()
        {
            // Loads the compiled XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }

    }
}
