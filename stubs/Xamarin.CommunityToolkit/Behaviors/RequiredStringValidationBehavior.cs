// Stand-in for Xamarin.CommunityToolkit's RequiredStringValidationBehavior: the text must equal RequiredString.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class RequiredStringValidationBehavior : ValidationBehavior
    {
        public static readonly BindableProperty RequiredStringProperty =
            BindableProperty.Create(nameof(RequiredString), typeof(string), typeof(RequiredStringValidationBehavior),
                propertyChanged: (bindable, oldValue, newValue) => OnRequiredStringChanged((RequiredStringValidationBehavior)bindable));

        public string RequiredString
        {
            get => (string)GetValue(RequiredStringProperty);
            set => SetValue(RequiredStringProperty, value);
        }

        internal override bool Validate(string text)
        {
            return text == (RequiredString ?? string.Empty);
        }

        private static void OnRequiredStringChanged(RequiredStringValidationBehavior behavior)
        {
            // A field already checked is checked again against the new string; an untouched one stays as it is.
            if (behavior.HasValidated)
            {
                behavior.Revalidate();
            }
        }
    }
}
