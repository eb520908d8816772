// Stand-in for Lottie.Forms' AnimationView: a view holding the animation it plays (no renderer draws it).
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum AnimationSource
    {
        AssetOrBundle
    }

    public enum RepeatMode
    {
        Restart,
        Reverse
    }

    public class AnimationView : View
    {
        public string Animation { get; set; }

        public AnimationSource AnimationSource { get; set; }

        public bool AutoPlay { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; }
    }
}
