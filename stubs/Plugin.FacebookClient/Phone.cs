// Stand-in for the phone behind Plugin.FacebookClient: the Facebook account the person at the phone signs in with.
namespace Plugin.FacebookClient
{
    public class FacebookAccount
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PictureUrl { get; set; }
    }

    public static class Phone
    {
        public static FacebookAccount Account;
    }
}
