// Stand-in for Xamarin.Essentials.Share: the shared text is shown on Console and kept on Phone.Shares.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[share] " + request.Title + ": " + request.Text);
            Phone.Shares.Add(request.Text);
            return Task.CompletedTask;
        }
    }
}
