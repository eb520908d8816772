// Stand-in for Plugin.GoogleClient.Shared: the user, status, event arguments and client interface the app names.
using System;
using System.Threading.Tasks;

namespace Plugin.GoogleClient.Shared
{
    public class GoogleUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string GivenName { get; set; }
        public string Email { get; set; }
        public Uri Picture { get; set; }
    }

    public enum GoogleActionStatus
    {
        Canceled,
        Unauthorized,
        Completed,
        Error
    }

    public class GoogleClientResultEventArgs<T> : EventArgs
    {
        public GoogleClientResultEventArgs(T data, GoogleActionStatus status)
        {
            Data = data;
            Status = status;
        }

        public T Data { get; }
        public GoogleActionStatus Status { get; }
    }

    public interface IGoogleClientManager
    {
        string AccessToken { get; }
        event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;
        Task LoginAsync();
        void Logout();
    }
}
