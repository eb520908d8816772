// Stand-in for the phone behind Plugin.GoogleClient: the Google account the person at the phone signs in with.
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient
{
    public static class Phone
    {
        public static GoogleUser Account;
    }
}
