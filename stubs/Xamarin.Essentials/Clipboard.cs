// Stand-in for Xamarin.Essentials.Clipboard: the phone's clipboard is Phone.ClipboardText.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Phone.ClipboardText = text;
            Console.WriteLine("[clipboard] " + text);
            return Task.CompletedTask;
        }
    }
}
