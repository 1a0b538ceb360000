/*
 * Defines a XAML-compiled style dictionary exposed through one static shared instance, built
 * eagerly when the class is first used.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstiloGeneral : ResourceDictionary
    {

        /// <summary> 
        /// Shared instance
        /// </summary>
        public static EstiloGeneral SharedInstance { get; } = new EstiloGeneral();

        public EstiloGeneral()
        {
            // Loads the compiled XAML resources into this dictionary; without this call it stays
            // empty.
            InitializeComponent();
        }
    }
}
