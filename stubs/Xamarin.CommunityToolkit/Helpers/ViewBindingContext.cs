// Stand-in for Xamarin.CommunityToolkit.Helpers: a behaviour takes the BindingContext of the view it is attached to.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Helpers
{
    internal sealed class ViewBindingContext
    {
        private readonly BindableObject _behavior;
        private readonly VisualElement _view;

        public ViewBindingContext(BindableObject behavior, VisualElement view)
        {
            _behavior = behavior;
            _view = view;
            _behavior.BindingContext = _view.BindingContext;
            _view.BindingContextChanged += OnViewBindingContextChanged;
        }

        public void Detach()
        {
            _view.BindingContextChanged -= OnViewBindingContextChanged;
            _behavior.BindingContext = null;
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            _behavior.BindingContext = _view.BindingContext;
        }
    }
}
