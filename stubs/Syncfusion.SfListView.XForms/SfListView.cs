// Stand-in for Syncfusion's SfListView (not served here). It draws nothing: it holds what the XAML sets and
// binds, raises SelectionChanged when a caller selects a row, and Swipe(index) swipes a row as a user
// would, building the row's LeftSwipeTemplate into SwipeView.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView));
        public static readonly BindableProperty LoadMoreCommandParameterProperty = BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView));
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }

        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate LoadMoreTemplate { get; set; }
        public DataTemplate LeftSwipeTemplate { get; set; }
        public AutoFitMode AutoFitMode { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public LoadMoreOption LoadMoreOption { get; set; }
        public Color SelectionBackgroundColor { get; set; }
        public double ItemSize { get; set; }
        public bool AllowSwiping { get; set; }

        /// <summary>The swipe template built for the row being swiped, or null.</summary>
        public View SwipeView { get; private set; }

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;
        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

        public void Swipe(int index)
        {
            SwipeStarted?.Invoke(this, new SwipeStartedEventArgs { ItemIndex = index });
            SwipeView = LeftSwipeTemplate?.CreateContent() as View;
            if (SwipeView != null)
            {
                SwipeView.Parent = this;
                SwipeView.BindingContext = ItemsSource?.Cast<object>().ElementAt(index);
            }
            SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { ItemIndex = index });
        }

        public void ResetSwipe(bool animated = true) => SwipeView = null;

        /// <summary>A user's tap on a row: selects it and raises SelectionChanged, unless SelectionMode is None.</summary>
        public void Select(object item)
        {
            if (SelectionMode == SelectionMode.None)
                return;
            var e = new ItemSelectionChangedEventArgs();
            if (SelectedItem != null) e.RemovedItems.Add(SelectedItem);
            e.AddedItems.Add(item);
            SelectedItem = item;
            SelectionChanged?.Invoke(this, e);
        }
    }

    public class LoadMoreIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(LoadMoreIndicator), false);

        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get; set; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; } = new List<object>();
        public IList<object> RemovedItems { get; } = new List<object>();
    }

    public class SwipeStartedEventArgs : EventArgs
    {
        public int ItemIndex { get; set; }
    }

    public class SwipeEndedEventArgs : EventArgs
    {
        public int ItemIndex { get; set; }
    }

    public enum AutoFitMode { None, Height }
    public enum SelectionMode { None, Single, Multiple }
    public enum LoadMoreOption { None, Manual, Auto }
}
