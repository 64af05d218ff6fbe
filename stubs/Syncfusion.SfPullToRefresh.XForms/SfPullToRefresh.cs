// Stand-in for Syncfusion's SfPullToRefresh (not served here). It draws nothing: PullableContent becomes its
// content, and Pull() enters the refreshing state and raises Refreshing as a user's pull would.
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public class SfPullToRefresh : ContentView
    {
        public View PullableContent { get => Content; set => Content = value; }
        public bool IsRefreshing { get; set; }
        public Color ProgressBackgroundColor { get; set; }
        public Color ProgressStrokeColor { get; set; }
        public double RefreshContentHeight { get; set; }
        public double RefreshContentWidth { get; set; }
        public TransitionType TransitionMode { get; set; }

        public event EventHandler Refreshing;

        public void Pull()
        {
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
        }
    }

    public enum TransitionType { SlideOnTop, Push }
}
