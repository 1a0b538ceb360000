// Stand-in for Syncfusion.SfBusyIndicator.XForms (not served by the registry): the busy
// indicator as a plain Xamarin.Forms view with the properties the XAML sets; nothing is drawn.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes
    {
        CupertinoActivity,
        Rectangle
    }

    public class SfBusyIndicator : View
    {
        public string Title { get; set; }
        public AnimationTypes AnimationType { get; set; }
        public double ViewBoxHeight { get; set; }
        public double ViewBoxWidth { get; set; }
        public Color TextColor { get; set; }
    }
}
