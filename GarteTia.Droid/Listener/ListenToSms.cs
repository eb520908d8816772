using Android.App;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Tasks;
using Java.Lang;
using GarteTia.Interface;
using System;

namespace GarteTia.Droid.Listener
{
    public class ListenToSms : IListenToSmsRetriever
    {
        /// <summary>
        /// Start to listen for SMS Retriever broadcasts within this app
        /// </summary>
        public void ListenToSmsRetriever()
        {
            // SmsReceiver is only sent a retrieved message once this call has started the SMS
            // Retriever.
            SmsRetrieverClient client = SmsRetriever.GetClient(Application.Context);

            Task task = client.StartSmsRetriever();

            // Both outcomes are ignored; on failure, e.g. Play services unavailable, no code
            // arrives automatically.
            task.AddOnSuccessListener(new SuccessListener());
            task.AddOnFailureListener(new FailureListener());
        }

        /// <summary>
        /// The listeners derive from Java.Lang.Object so the Java task can hold and call them.
        /// </summary>
        private class SuccessListener : Java.Lang.Object, IOnSuccessListener
        {
            public void OnSuccess(Java.Lang.Object result)
            {
                //The Task will succeed if Google Play services is available and the SMS Retriever API has successfully started listening for a text message that matches your app's requirements. However, a successful result doesn't indicate that a matching message has been detected.
            }
        }

        private class FailureListener : Java.Lang.Object, IOnFailureListener
        {
            public void OnFailure(Java.Lang.Exception e)
            {
                //No reaction as its not critical for app to run.
            }
        }
    }
}
