// Stand-in for Syncfusion.Core.XForms (not served by the registry): the border, gradient and
// text input layout that the pages' XAML uses, as plain Xamarin.Forms views with the properties
// the XAML sets. The containers show their content; nothing is drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public Color BorderColor { get; set; }
        public double BorderWidth { get; set; }
        public double CornerRadius { get; set; }
        public bool HasShadow { get; set; }
        public Color ShadowColor { get; set; }
    }
}

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientView : View
    {
        public SfLinearGradientBrush BackgroundBrush { get; set; }
    }

    public class SfLinearGradientBrush
    {
        public IList<SfGradientStop> GradientStops { get; } = new List<SfGradientStop>();
    }

    public class SfGradientStop
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }
}

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined,
        None
    }

    public class SfTextInputLayout : ContentView
    {
        public ContainerType ContainerType { get; set; }
        public Color ContainerBackgroundColor { get; set; }
        public double UnfocusedStrokeWidth { get; set; }
        public double OutlineCornerRadius { get; set; }
    }
}
