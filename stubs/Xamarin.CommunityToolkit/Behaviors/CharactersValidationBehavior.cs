// Stand-in for Xamarin.CommunityToolkit's CharactersValidationBehavior: with no character rule set, any characters
// pass and the text's length bounds decide.
namespace Xamarin.CommunityToolkit.Behaviors
{
    public class CharactersValidationBehavior : TextValidationBehavior
    {
    }
}
