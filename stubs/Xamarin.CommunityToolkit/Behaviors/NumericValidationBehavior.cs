// Stand-in for Xamarin.CommunityToolkit's NumericValidationBehavior: the text must be a number.
using System.Globalization;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class NumericValidationBehavior : ValidationBehavior
    {
        internal override bool Validate(string text)
        {
            return double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }
    }
}
