// Stand-in for Syncfusion's SfTabView (not served here). It draws nothing: it holds the tabs the XAML gives
// and raises SelectionChanged when a caller selects a tab through SelectedIndex, as a user's tap would.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    [ContentProperty(nameof(Items))]
    public class SfTabView : View
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0,
            propertyChanged: (b, o, n) => ((SfTabView)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { Index = (int)n, Name = ((SfTabView)b).Items[(int)n].Title }));

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; }
        public Color TabHeaderBackgroundColor { get; set; }
        public int VisibleHeaderCount { get; set; }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class SfTabItem : BindableObject
    {
        public string Title { get; set; }
        public Color TitleFontColor { get; set; }
        public Color SelectionColor { get; set; }
        public View Content { get; set; }
    }

    public class SelectionIndicatorSettings : BindableObject
    {
        public Color Color { get; set; }
        public SelectionIndicatorPosition Position { get; set; }
        public double StrokeThickness { get; set; }
    }

    public enum SelectionIndicatorPosition { Top, Bottom, Fill }

    public class SelectionChangedEventArgs : EventArgs
    {
        public string Name { get; set; }
        public int Index { get; set; }
    }
}
