// Stand-in for Xamarin.CommunityToolkit's TextValidationBehavior: the text's length must lie within bounds.
namespace Xamarin.CommunityToolkit.Behaviors
{
    public class TextValidationBehavior : ValidationBehavior
    {
        public int MinimumLength { get; set; }

        public int MaximumLength { get; set; } = int.MaxValue;

        internal override bool Validate(string text)
        {
            return text.Length >= MinimumLength && text.Length <= MaximumLength;
        }
    }
}
