// Stand-in for Lottie's AnimationView (not served here): holds the animation settings and plays nothing.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false);

        public bool IsPlaying { get => (bool)GetValue(IsPlayingProperty); set => SetValue(IsPlayingProperty, value); }
        public string Animation { get; set; }
        public bool AutoPlay { get; set; }
        public bool Loop { get; set; }
        public float Speed { get; set; }
    }
}
