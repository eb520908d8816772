// Stand-in for Xamarin.CommunityToolkit's EmailValidationBehavior: the text must be an e-mail address.
using System.Text.RegularExpressions;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EmailValidationBehavior : TextValidationBehavior
    {
        private static readonly Regex EmailPattern = new Regex(
            @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

        internal override bool Validate(string text)
        {
            return base.Validate(text) && EmailPattern.IsMatch(text);
        }
    }
}
