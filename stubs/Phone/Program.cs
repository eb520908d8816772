// The host's part of a start: the phone launches MainActivity, as its launcher would, and shows what the first screen says.
using System;
using GarteTia.Droid;

namespace GarteTia.Phone
{
    public static class Program
    {
        public static void Main()
        {
            Android.App.Phone.Launch<MainActivity>();
            Console.WriteLine(Screen.Describe());
        }
    }
}
