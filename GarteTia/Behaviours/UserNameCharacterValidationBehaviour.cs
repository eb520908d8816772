using System.Linq;
using Xamarin.Forms;

namespace GarteTia.Behaviours
{
    /// <summary>
    /// Keeps only the letters A-Z and a-z and spaces in the entry, the characters a user's name may
    /// hold (the register page checks the name against ^[a-zA-Z ]+$).
    /// </summary>
    public class UserNameCharacterValidationBehaviour : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += Entry_TextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= Entry_TextChanged;
            base.OnDetachingFrom(entry);
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            var allowed = new string(e.NewTextValue.Where(IsNameCharacter).ToArray());
            if (allowed != e.NewTextValue)
            {
                ((Entry)sender).Text = allowed;
            }
        }

        private static bool IsNameCharacter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == ' ';
        }
    }
}
