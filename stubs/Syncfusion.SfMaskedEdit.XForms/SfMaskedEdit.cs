// Stand-in for Syncfusion's SfMaskedEdit (not served here). It draws nothing: setting Value is typing into it
// and raises ValueChanged.
using Xamarin.Forms;

namespace Syncfusion.XForms.MaskedEdit
{
    public class SfMaskedEdit : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SfMaskedEdit),
            propertyChanged: (b, o, n) => ((SfMaskedEdit)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs { Value = n }));

        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public MaskType MaskType { get; set; }
        public string Mask { get; set; }
        public Color BorderColor { get; set; }
        public Color TextColor { get; set; }
        public string Watermark { get; set; }
        public Color WatermarkColor { get; set; }
        public Keyboard Keyboard { get; set; }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public object Value { get; set; }
    }

    public enum MaskType { Text, RegEx }
}
