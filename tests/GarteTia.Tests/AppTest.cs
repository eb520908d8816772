/*
 * Base class for the UI tests: its constructor starts a backend web app on loopback, points the
 * app at it through environment variables, gives each test a new preferences file and empties the
 * phone's recorded dialogs, answers, toasts and sign-in accounts. The helpers launch MainActivity,
 * run work on the phone's main thread and poll the screen until a condition holds, failing after
 * fifteen seconds with a description of what is shown. Tests run one at a time, as the assembly
 * attribute sets, because the phone state, the environment variables and App.Token are shared by
 * the whole process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GarteTia.Droid;
using GarteTia.Phone;
using GarteTiaApi;
using Microsoft.AspNetCore.Builder;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarteTia.Tests
{
    /// <summary>
    /// Each test gets its own backend stand-in on a free loopback port, an empty phone (no saved preferences, no
    /// popups, no queued answers) and starts the app from MainActivity as the phone does.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected const string DemoEmail = "demo@gartetia.example";
        protected const string DemoPassword = "Demo@1234";

        /// <summary>
        /// The backend created for this test alone; Store reads its data and Dispose stops it.
        /// </summary>
        protected readonly WebApplication Backend;

        protected AppTest()
        {
            // Port 0 asks the OS for a free port, so the address is read with Server.BaseUrl after
            // StartAsync has bound it.
            Backend = Server.Create("http://127.0.0.1:0");
            Backend.StartAsync().Wait();
            var url = Server.BaseUrl(Backend);
            // Environment variables are process-wide, so every test overwrites the addresses that
            // the previous test's backend used.
            Environment.SetEnvironmentVariable("GARTETIA_API", url);
            Environment.SetEnvironmentVariable("GARTETIA_AVATAR", url + "avatar.png");
            // A new file name per test gives the Preferences stub, which reads and writes this
            // path, an empty store, so no saved session carries over.
            Xamarin.Essentials.Phone.PreferencesFile = Path.Combine(Path.GetTempPath(), "gartetia-tests", Guid.NewGuid() + ".json");
            // Popups left by an earlier test would stay on the shared PopupNavigation stack, so
            // they are popped on the main thread until none is left.
            OnPhone(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            });
            Android.App.Phone.DialogAnswers.Clear();
            Android.App.Phone.Dialogs.Clear();
            Android.App.Phone.PickedFiles.Clear();
            Android.App.Phone.DateAnswers.Clear();
            Acr.UserDialogs.Phone.Toasts.Clear();
            Plugin.FacebookClient.Phone.Account = null;
            Plugin.GoogleClient.Phone.Account = null;
            // App.Token is static, so it is reset here; tests of refused logins expect it to still
            // be empty afterwards.
            App.Token = string.Empty;
        }

        /// <summary>
        /// The backend's data store: tests seed it before launching and check it after acting.
        /// </summary>
        protected Store Store => Server.StoreOf(Backend);

        protected static Page Top => Screen.Top;

        protected static void Launch()
        {
            Android.App.Phone.Launch<MainActivity>();
        }

        protected static void OnPhone(Action work)
        {
            Android.App.Phone.OnMainThread(work);
        }

        /// <summary>
        /// Each check runs on the phone's main thread, where the UI objects live; it polls every 20
        /// ms and after 15 s throws with Screen.Describe(), so a failing test reports what was on
        /// screen.
        /// </summary>
        protected static void Until(Func<bool> condition, string what = null)
        {
            var clock = Stopwatch.StartNew();
            while (!Android.App.Phone.OnMainThread(condition))
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(15))
                {
                    throw new TimeoutException($"Still waiting for {what ?? "the screen"}; shown: {Screen.Describe()}");
                }
                Thread.Sleep(20);
            }
        }

        protected static T Shows<T>() where T : Page
        {
            Until(() => Top is T, typeof(T).Name);
            return (T)Top;
        }

        protected static void ShowsText(string text)
        {
            Until(() => Screen.Texts().Contains(text), "'" + text + "'");
        }

        /// <summary>
        /// Checks the recorded toasts rather than the screen, so a toast still counts after it has
        /// disappeared; the constructor empties the list.
        /// </summary>
        protected static void Toasted(string text)
        {
            Until(() => Acr.UserDialogs.Phone.Toasts.Contains(text), "the toast '" + text + "'");
        }

        /// <summary>
        /// A JPEG whose top-left quarter is red (the rest blue), with an EXIF orientation segment unless it is 1.
        /// </summary>
        protected static string Jpeg(int width, int height, int orientation)
        {
            byte[] jpeg;
            using (var bitmap = new SKBitmap(width, height))
            using (var canvas = new SKCanvas(bitmap))
            {
                // Width and height are halved with integer division, so a 401x301 image gets a
                // 200x150 red corner.
                canvas.Clear(SKColors.Blue);
                canvas.DrawRect(0, 0, width / 2, height / 2, new SKPaint { Color = SKColors.Red });
                using (var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 95))
                {
                    jpeg = data.ToArray();
                }
            }
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            if (orientation != 1)
            {
                byte[] exif =
                {
                    0xFF, 0xE1, 0x00, 0x22, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0,
                    (byte)'M', (byte)'M', 0x00, 0x2A, 0x00, 0x00, 0x00, 0x08,
                    0x00, 0x01, 0x01, 0x12, 0x00, 0x03, 0x00, 0x00, 0x00, 0x01, 0x00, (byte)orientation, 0x00, 0x00,
                    0x00, 0x00, 0x00, 0x00
                };
                // The segment is inserted right after the first two bytes, the start-of-image
                // marker, which an EXIF segment must follow directly.
                jpeg = jpeg.Take(2).Concat(exif).Concat(jpeg.Skip(2)).ToArray();
            }
            File.WriteAllBytes(path, jpeg);
            // The caller gets the path of a new temp file, and nothing here deletes it.
            return path;
        }

        /// <summary>
        /// Only launches and submits the form without waiting for the result, so callers check the
        /// next page or toast themselves; this lets tests of refused logins use it too.
        /// </summary>
        protected void SignInByEmail(string email = DemoEmail, string password = DemoPassword)
        {
            Launch();
            Shows<Views.LoginPage>();
            Screen.Type("Email Address", email);
            Screen.Type("Password", password);
            Screen.Tap("Login");
        }

        /// <summary>
        /// Stops and disposes this test's own backend, so nothing in its Store carries over into
        /// the next test.
        /// </summary>
        public void Dispose()
        {
            Thread.Sleep(100);
            Backend.StopAsync().Wait();
            Backend.DisposeAsync().AsTask().Wait();
            OnPhone(() => { });
        }
    }
}
