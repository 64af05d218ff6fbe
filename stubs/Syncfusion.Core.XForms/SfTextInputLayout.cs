// Stand-in for Syncfusion's SfTextInputLayout (not served here): a plain ContentView around its input view.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public class SfTextInputLayout : ContentView
    {
        public string Hint { get; set; }
        public string HelperText { get; set; }
        public int CharMaxLength { get; set; }
        public Color ErrorColor { get; set; }
        public Color FocusedColor { get; set; }
        public bool EnableHintAnimation { get; set; }
    }
}
