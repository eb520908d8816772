/*
 * Receives SMS Retriever broadcasts and, when a delivered message contains a known keyword,
 * extracts a run of digits and passes it on as an OTP through Utilities.Notify with
 * Events.OnReceiveOTP. Any other action, missing extras, timeout or thrown exception ends handling
 * with no result.
 */
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.OS;
using GarteTia.Enums;
using GarteTia.Utility;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarteTia.Droid.Reciever
{
    /// <summary>
    /// The receiver is exported, but only senders holding the SMS Retriever send permission can
    /// deliver broadcasts to it.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = SmsRetriever.SendPermission)]
    [IntentFilter(new[] { SmsRetriever.SmsRetrievedAction })]
    public class SmsReceiver : BroadcastReceiver
    {
        // A message is handled only if it contains at least one of these strings; string.Contains
        // makes the match case-sensitive.
        private static readonly string[] OtpMessageBodyKeywordSet =
        {
            "GarteTia Generated OTP"
        };

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action != SmsRetriever.SmsRetrievedAction) { return; }

                Bundle extras = intent.Extras;
                if (extras == null) { return; }

                // The status code decides whether the message extra is read at all; a timeout
                // carries no message.
                Statuses status = (Statuses)extras.Get(SmsRetriever.ExtraStatus);

                switch (status.StatusCode)
                {
                    case CommonStatusCodes.Success:

                        string message = (string)extras.Get(SmsRetriever.ExtraSmsMessage);

                        var hasKeyword = OtpMessageBodyKeywordSet.Any(k => message.Contains(k));
                        if (!hasKeyword) { return; }

                        // Takes the first run of digits: "GarteTia Generated OTP 4821" gives
                        // "4821", but any digits earlier in the text would be taken instead.
                        string numericValue = ExtractNumber(message);
                        Utilities.Notify(Events.OnReceiveOTP, numericValue);
                        break;

                    case CommonStatusCodes.Timeout:

                        break;
                }

            }
            catch (Exception)
            {

            }
        }

        private static string ExtractNumber(string text)
        {
            // Null or empty text gives an empty string, and so does text with no digits, since a
            // failed Match has an empty Value.
            if (string.IsNullOrEmpty(text)) { return ""; }

            return Regex.Match(text, @"\d+").Value;
        }
    }
}
