// Stand-in for Syncfusion's SfAutoComplete (not served here). It draws nothing: setting Text is typing
// (ValueChanged), setting SelectedItem is picking a suggestion, Complete() is the keyboard's done key.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public class SfAutoComplete : View
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfAutoComplete));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete),
            propertyChanged: (b, o, n) => ((SfAutoComplete)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs { Value = (string)n }));

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public string Watermark { get; set; }
        public Color WatermarkColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public SuggestionMode SuggestionMode { get; set; }
        public AutoCompleteMode AutoCompleteMode { get; set; }
        public string SelectedValuePath { get; set; }
        public string DisplayMemberPath { get; set; }
        public double DropDownItemHeight { get; set; }
        public bool ShowClearButton { get; set; }
        public bool ShowBorder { get; set; }
        public string NoResultsFoundText { get; set; }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
        public event EventHandler Completed;

        public void Complete() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public string Value { get; set; }
    }

    public enum SuggestionMode { StartsWith, Contains }
    public enum AutoCompleteMode { Suggest, SuggestAppend }
}
