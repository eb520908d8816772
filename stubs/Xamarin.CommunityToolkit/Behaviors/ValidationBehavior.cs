// Stand-in for Xamarin.CommunityToolkit's ValidationBehavior: validates the attached view's text and sets IsValid.
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]

namespace Xamarin.CommunityToolkit.Behaviors
{
    [Flags]
    public enum ValidationFlags
    {
        ValidateOnUnfocusing = 1,
        ValidateOnValueChanging = 2
    }

    /// <summary>
    /// Only an InputView's Text is checked and only IsValid is set, whereas the toolkit's
    /// ValidationBehavior attaches to any VisualElement and also applies a ValidStyle or
    /// InvalidStyle, which this stub has no properties for.
    /// </summary>
    public abstract class ValidationBehavior : Behavior<InputView>
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), true, BindingMode.OneWayToSource);

        private InputView _view;
        private ViewBindingContext _bindingContext;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public ValidationFlags Flags { get; set; } = ValidationFlags.ValidateOnUnfocusing;

        internal bool HasValidated { get; private set; }

        internal abstract bool Validate(string text);

        internal void Revalidate()
        {
            if (_view != null)
            {
                HasValidated = true;
                IsValid = Validate(_view.TextOrEmpty());
            }
        }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            _bindingContext = new ViewBindingContext(this, bindable);
            bindable.TextChanged += OnTextChanged;
            bindable.Unfocused += OnUnfocused;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            bindable.Unfocused -= OnUnfocused;
            _bindingContext.Detach();
            _bindingContext = null;
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ValidateOnValueChanging))
            {
                Revalidate();
            }
        }

        private void OnUnfocused(object sender, FocusEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ValidateOnUnfocusing))
            {
                Revalidate();
            }
        }
    }
}
