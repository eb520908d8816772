// Stand-in for Google Play services' SMS Retriever: starting it succeeds, and the next text is broadcast (Phone.ReceiveSms).
using Android.Content;
using Android.Gms.Tasks;

namespace Android.Gms.Auth.Api.Phone
{
    public static class SmsRetriever
    {
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";
        public const string ExtraStatus = "com.google.android.gms.auth.api.phone.EXTRA_STATUS";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";
        public const string SendPermission = "com.google.android.gms.auth.api.phone.permission.SEND";

        internal static bool Listening;

        public static SmsRetrieverClient GetClient(Context context)
        {
            return new SmsRetrieverClient();
        }
    }

    public class SmsRetrieverClient : Java.Lang.Object
    {
        internal SmsRetrieverClient()
        {
        }

        /// <summary>
        /// Unlike the real retriever, no app hash is needed in the text and no Timeout status ever
        /// comes.
        /// </summary>
        public Task StartSmsRetriever()
        {
            SmsRetriever.Listening = true;
            return new Task();
        }
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int Timeout = 15;
    }

    public class Statuses : Java.Lang.Object
    {
        internal Statuses(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }

    public class Task : Java.Lang.Object
    {
        internal Task()
        {
        }

        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            // Runs the listener at once, inside this call, while Play services runs it later on
            // the main thread.
            listener.OnSuccess(null);
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener)
        {
            return this;
        }
    }
}
