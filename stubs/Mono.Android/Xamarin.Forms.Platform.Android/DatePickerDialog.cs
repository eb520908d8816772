// Stand-in for the date dialog that Xamarin.Forms.Platform.Android opens when the app focuses a DatePicker: answered
// with the date the person at the phone gives, kept within the picker's MinimumDate and MaximumDate, else cancelled;
// either way the picker then loses focus.
using System;
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    internal static class DatePickerDialog
    {
        internal static void Attach(Element element)
        {
            if (element is DatePicker picker)
            {
                picker.FocusChangeRequested -= OnFocusChangeRequested;
                picker.FocusChangeRequested += OnFocusChangeRequested;
            }
        }

        private static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            var picker = (DatePicker)sender;
            IElementController controller = picker;
            if (!e.Focus)
            {
                return;
            }

            e.Result = true;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var shown = $"[date picker] {picker.Date:yyyy-MM-dd} ({picker.MinimumDate:yyyy-MM-dd} to {picker.MaximumDate:yyyy-MM-dd})";
            Phone.Dialogs.Add(shown);
            DateTime? answer = Phone.DateAnswers.Count > 0 ? Phone.DateAnswers.Dequeue() : (DateTime?)null;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (answer != null)
                {
                    var day = answer.Value.Date;
                    day = day < picker.MinimumDate ? picker.MinimumDate : day > picker.MaximumDate ? picker.MaximumDate : day;
                    controller.SetValueFromRenderer(DatePicker.DateProperty, day);
                }
                Console.WriteLine(shown + " -> " + (answer == null ? "cancelled" : $"{picker.Date:yyyy-MM-dd}"));
                controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            });
        }
    }
}
