// The host's part of a start: the phone launches MainActivity, as its launcher would, and shows what the first screen
// says. Lines on standard input are what the person at the phone then does (`help` lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using GarteTia.Droid;
using Xamarin.Forms;
using static Android.App.Phone;

namespace GarteTia.Phone
{
    public static class Program
    {
        const string Help = "tap TEXT | press IMAGE | type PLACEHOLDER = TEXT (emptied, then key by key) | answer BUTTON | date YYYY-MM-DD | "
            + "pick FILE... | photo FILE | sms TEXT | notification TITLE | facebook EMAIL | google EMAIL | menu INDEX | scroll | refresh | back | show | quit";

        public static void Main()
        {
            Launch<MainActivity>();
            Console.WriteLine(Screen.Describe());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var verb = line.Split(' ')[0];
                var rest = line.Substring(verb.Length).Trim();
                try
                {
                    if (!Do(verb, rest))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                // Work that outlasts this fixed 700 ms pause shows up only in a later screen
                // description, unlike a live screen.
                Thread.Sleep(700);
                Console.WriteLine(Screen.Describe());
            }
        }

        static bool Do(string verb, string rest)
        {
            var list = Screen.Visible().OfType<ListView>().FirstOrDefault();
            switch (verb)
            {
                case "tap": Screen.Tap(rest); break;
                case "press": Screen.Press(rest); break;
                case "type":
                    var parts = rest.Split(new[] { " = " }, 2, StringSplitOptions.None);
                    Screen.Type(parts[0], parts[1]);
                    break;
                case "answer": DialogAnswers.Enqueue(rest); break;
                case "date": DateAnswers.Enqueue(DateTime.ParseExact(rest, "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
                case "pick": PickedFiles.AddRange(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                case "photo": Xamarin.Essentials.Phone.NextPhoto = rest; break;
                case "sms": ReceiveSms(rest); break;
                case "notification": OnMainThread(() => Com.OneSignal.Phone.OpenNotification(rest)); break;
                case "facebook":
                    Plugin.FacebookClient.Phone.Account = new Plugin.FacebookClient.FacebookAccount { Id = rest, FirstName = rest.Split('@')[0], LastName = "", Email = rest };
                    break;
                case "google":
                    Plugin.GoogleClient.Phone.Account = new Plugin.GoogleClient.Shared.GoogleUser { Id = rest, Name = rest.Split('@')[0], GivenName = rest.Split('@')[0], Email = rest, Picture = new Uri(GarteTia.ConstantHelper.Constants.DefaultAvatarUrl) };
                    break;
                case "menu": OnMainThread(() => Screen.Find<XF.Material.Forms.UI.MaterialMenuButton>().SelectChoice(int.Parse(rest))); break;
                case "scroll": OnMainThread(() => list.SendCellAppearing(((ITemplatedItemsView<Cell>)list).TemplatedItems.Last())); break;
                case "refresh": OnMainThread(() => list.RefreshCommand.Execute(null)); break;
                case "back": Back(); break;
                case "show": break;
                case "quit": return false;
                default: Console.WriteLine(Help); break;
            }
            return true;
        }
    }
}
