// Stand-in for Xamarin.Forms.Platform.Android's IVisualElementRenderer and FlyoutPageRenderer.
using AndroidX.DrawerLayout.Widget;
using AView = global::Android.Views.View;
using Context = global::Android.Content.Context;
using GravityFlags = global::Android.Views.GravityFlags;
using ViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        AView View { get; }
        void SetElement(VisualElement element);
    }

    // A drawer layout holding the Detail's container (child 0) and the flyout's container (child 1, _flyoutLayout).
    public class FlyoutPageRenderer : DrawerLayout, IVisualElementRenderer
    {
        private ViewGroup _flyoutLayout;
        private VisualElement _element;

        public FlyoutPageRenderer(Context context) : base(context)
        {
        }

        AView IVisualElementRenderer.View => this;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            var oldElement = _element;
            _element = element;
            OnElementChanged(oldElement, element);
        }

        protected virtual void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            if (newElement == null || _flyoutLayout != null)
            {
                return;
            }

            // Both containers stay empty in this stub, while Xamarin.Forms fills them with the
            // views of the Detail and the Flyout.
            AddView(new ViewGroup(Context) { LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent) });
            _flyoutLayout = new ViewGroup(Context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent) { Gravity = (int)GravityFlags.Start }
            };
            AddView(_flyoutLayout);
        }
    }
}
