using GarteTia.Interface;
using Xamarin.Forms;

namespace GarteTia.Services
{
    public static class ListenToSmsService
    {
        /// <summary>
        /// Asks the platform to listen for the sign-in SMS; the code it reads arrives as an event.
        /// </summary>
        public static void ListenToSmsRetriever()
        {
            DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();
        }
    }
}
