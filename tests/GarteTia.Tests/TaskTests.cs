/*
 * Drives the app through its task flows: the Home list of open tasks with paging and refresh, and
 * the task detail page whose single action depends on the user's task status. It also covers the
 * My Tasks list with its status and date filters, and the work-done page that uploads screenshots
 * with remarks. Most tests sign in or launch through the AppTest helpers, act on the page shown,
 * then check the screen and, where state changes, the Store's record of the demo user's tasks. The
 * private helpers at the end open pages, read list items and rows, queue date answers and check
 * shrunk, turned pictures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GarteTia.Droid.Helpers;
using GarteTia.Model;
using GarteTia.Phone;
using GarteTia.ViewModel;
using GarteTia.Views;
using GarteTia.Views.DetailPages;
using GarteTia.Views.Popup;
using GarteTiaApi;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using XF.Material.Forms.UI;
using Xunit;

namespace GarteTia.Tests
{
    public class TaskTests : AppTest
    {
        /// <summary>
        /// Every action label the detail page can show. The status test intersects the screen's
        /// texts with this list and requires exactly its one expected label, so a second visible
        /// action fails it.
        /// </summary>
        private static readonly string[] DetailActions = { "Yes, I will do it", "Mark Complete", "In-Review", "Accepted", "Redo", "Task has been Expired" };

        [Fact]
        public void HomeListsOpenTasksLoadsMoreAtTheEndAndOpensATask()
        {
            SignInByEmail();
            Shows<HomePage>();
            var list = Screen.Find<ListView>();
            // Ten rows form the first page. Row 9 is its last, and its appearing asks for the next
            // page below.
            Until(() => Items<TaskItem>(list).Count == 10, "the first page of tasks");

            var first = Store.Tasks.Single(t => t.Id == 106);
            Assert.Equal(106, Items<TaskItem>(list)[0].Id);
            var row = Screen.Texts(Row(list, 0));
            // The row text combines points, name and due date. "D" is the current culture's long
            // date pattern, unlike the invariant pattern the detail page is checked against.
            Assert.Contains(first.Points + " Point(s)", row);
            Assert.Contains(first.TaskName, row);
            Assert.Contains("Expiring On " + first.DueDate.ToString("D"), row);

            // Raising appearing on the last cell of the first page loads the next page, 13 tasks
            // in all. After that short page the loader reports nothing more to load.
            OnPhone(() => list.SendCellAppearing(Row(list, 9)));
            Until(() => Items<TaskItem>(list).Count == 13, "the second page of tasks");
            Assert.False(((IInfiniteScrollLoader)list.ItemsSource).CanLoadMore);

            // Row 12 is the last task of the second page, so this checks that rows loaded later
            // open as well.
            Screen.Tap(Row(list, 12));
            Shows<TaskDetailPage>();
            ShowsText(Store.Tasks.Single(t => t.Id == Items<TaskItem>(list)[12].Id).TaskName);
        }

        [Fact]
        public void PullToRefreshReloadsTheTasksAndSaysSoWhenThereAreNone()
        {
            SignInByEmail();
            Shows<HomePage>();
            var list = Screen.Find<ListView>();
            Until(() => Items<TaskItem>(list).Count == 10, "the tasks");

            // Only tasks up to 105 stay in the store, and the refreshed Home list is expected to
            // be empty, so none of those is listed on Home.
            Store.Tasks.RemoveAll(t => t.Id > 105);
            OnPhone(() => list.RefreshCommand.Execute(null));

            ShowsText("No task found");
            Assert.Empty(Items<TaskItem>(list));
        }

        [Fact]
        public void TakingATaskFromItsDetailAssignsItAndGoesBack()
        {
            // Task 106 heads the Home list, so OpenFirstHomeTask opens this task.
            var task = Store.Tasks.Single(t => t.Id == 106);
            SignInByEmail();
            var home = Shows<HomePage>();
            OpenFirstHomeTask();

            ShowsText(task.TaskName);
            var texts = Screen.Texts();
            Assert.Contains(task.Description, texts);
            Assert.Contains(task.Points.ToString(), texts);
            // The detail page uses the invariant pattern of day name, two-digit day, month name
            // and year, whatever the phone's culture.
            Assert.Contains(task.DueDate.ToString("dddd, dd MMMM yyyy", CultureInfo.InvariantCulture), texts);
            Assert.Contains(task.Duration + " min", texts);

            Screen.Tap("Yes, I will do it");
            Shows<TaskConfirmPopupPage>();
            Screen.Tap("Confirm");

            Shows<SuccessMessagePopup>();
            ShowsText("Task added to 'MyTasks'");
            Assert.Equal(TaskStatuses.InProgress, Store.FindByEmail(DemoEmail).Tasks.Single(t => t.TaskId == 106).Status);
            // Being the same HomePage instance shows the detail page was popped back to Home
            // rather than a new Home being pushed.
            Assert.Same(home, Shows<HomePage>());
        }

        [Fact]
        public void ConfirmingATaskThatCanNoLongerBeTakenShowsTheError()
        {
            SignInByEmail();
            Shows<HomePage>();
            OpenFirstHomeTask();
            ShowsText("Yes, I will do it");
            // The due date moves to yesterday only after the detail page has shown its take
            // action, so the refusal must come from the confirm step.
            Store.Tasks.Single(t => t.Id == 106).DueDate = DateTime.Today.AddDays(-1);

            Screen.Tap("Yes, I will do it");
            Shows<TaskConfirmPopupPage>();
            Screen.Tap("Confirm");

            Shows<ErrorMessagePopup>();
            ShowsText("Something went wrong");
            Assert.DoesNotContain(Store.FindByEmail(DemoEmail).Tasks, t => t.TaskId == 106);
        }

        [Fact]
        public void AGuestIsAskedToLogInBeforeTakingATask()
        {
            Launch();
            Shows<LoginPage>();
            Screen.Tap("Continue as guest");
            Shows<HomePage>();
            OpenFirstHomeTask();
            ShowsText("Yes, I will do it");

            Screen.Tap("Yes, I will do it");

            // A guest gets a dialog instead of the confirm popup, stays on the detail page, and no
            // user in the store gains task 106.
            Until(() => Android.App.Phone.Dialogs.Any(d => d.Contains("Please login first")), "the login prompt");
            Assert.IsType<TaskDetailPage>(Top);
            Assert.All(Store.Users, u => Assert.DoesNotContain(u.Tasks, t => t.TaskId == 106));
        }

        [Fact]
        public void TimeRequiredFromAnHourOnIsShownAsHoursAndMinutes()
        {
            // With 60 minutes set before the page opens, the time must read 01:00, hours and
            // minutes with two digits each.
            Store.Tasks.Single(t => t.Id == 106).Duration = 60;
            SignInByEmail();
            Shows<HomePage>();
            OpenFirstHomeTask();

            ShowsText("01:00 min");
        }

        /// <summary>
        /// Each of the demo user's five tasks, 101 to 105, holds a different status, and the detail
        /// page must show only the action matching it.
        /// </summary>
        [Theory]
        [InlineData(101, "Mark Complete")]
        [InlineData(102, "In-Review")]
        [InlineData(103, "Accepted")]
        [InlineData(104, "Redo")]
        [InlineData(105, "Task has been Expired")]
        public void MyTaskOpensInTheModeOfItsStatus(long taskId, string action)
        {
            var list = OpenMyTasks();

            Screen.Tap(Row(list, Items<MyTask>(list).FindIndex(t => t.Id == taskId)));

            Shows<TaskDetailPage>();
            // Intersect keeps each label once, in screen order, so the result equals the single
            // expected label only when no other action label is visible.
            Until(() => Screen.Texts().Intersect(DetailActions).SequenceEqual(new[] { action }), "only '" + action + "'");
        }

        /// <summary>
        /// Menu choice numbers map to statuses: 1 In-Review (102), 2 rejected (104), 3 Accepted
        /// (103), 4 In-Progress (101) and 5 expired (105), the same tasks the detail test pairs
        /// with those actions.
        /// </summary>
        [Theory]
        [InlineData(1, new long[] { 102 })]
        [InlineData(2, new long[] { 104 })]
        [InlineData(3, new long[] { 103 })]
        [InlineData(4, new long[] { 101 })]
        [InlineData(5, new long[] { 105 })]
        public void StatusFilterListsTheTasksOfTheChosenStatus(int choice, long[] taskIds)
        {
            var list = OpenMyTasks();

            OnPhone(() => Screen.Find<MaterialMenuButton>().SelectChoice(choice));

            Until(() => Items<MyTask>(list).Select(t => t.Id).SequenceEqual(taskIds), string.Join(",", taskIds));
        }

        [Fact]
        public void MyTasksLoadMoreAtTheEndAndStartOverOnAnotherFilter()
        {
            // Eight in-progress tasks, 106 to 113, raise the demo user's list to 13. Each starts
            // id hours ago, so later ids lie further back: 106 at 106 hours, 113 at 113 hours.
            var demo = Store.FindByEmail(DemoEmail);
            for (long id = 106; id <= 113; id++)
            {
                demo.Tasks.Add(new UserTask { TaskId = id, Status = TaskStatuses.InProgress, StartDate = DateTime.Now.AddHours(-id) });
            }
            var list = OpenMyTasks(10);

            OnPhone(() => list.SendCellAppearing(Row(list, 9)));
            Until(() => Items<MyTask>(list).Count == 13, "the second page");
            // Choosing In-Progress after both pages are loaded must start over. The result is only
            // the nine in-progress tasks, 101 followed by 106 to 113, not the 13 loaded rows.
            OnPhone(() => Screen.Find<MaterialMenuButton>().SelectChoice(4));

            Until(() => Items<MyTask>(list).Select(t => t.Id).SequenceEqual(new long[] { 101, 106, 107, 108, 109, 110, 111, 112, 113 }), "the In-Progress tasks");
        }

        [Fact]
        public void DateRangeListsTheTasksStartedWithinIt()
        {
            var list = OpenMyTasks();
            // Tapping End date before a start date is chosen only raises a dialog asking for the
            // start date.
            Screen.Tap("End date");
            Until(() => Android.App.Phone.Dialogs.Any(d => d.Contains("Please select start date first")), "the start date first");

            // A range from nine days ago to yesterday lists the demo tasks 101, 102 and 104 by
            // their start dates.
            PickDate("Start date", DateTime.Today.AddDays(-9));
            PickDate("End date", DateTime.Today.AddDays(-1));
            Until(() => Items<MyTask>(list).Select(t => t.Id).SequenceEqual(new long[] { 101, 102, 104 }), "the tasks started in the range");

            // The end field now shows yesterday as dd/MM/yyyy. Tapping it again with no queued
            // answer must leave the picker unfocused and the filtered list unchanged.
            Screen.Tap(DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"));
            Until(() => !Screen.Find<DatePicker>(DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy")).IsFocused, "the cancelled dialog");
            Until(() => Items<MyTask>(list).Select(t => t.Id).SequenceEqual(new long[] { 101, 102, 104 }), "the same tasks");
        }

        [Fact]
        public void ARejectedTaskShowsWhyAndCanBeDoneAgain()
        {
            var list = OpenMyTasks();
            // Task 104's row is labelled Rejected in the full list, and choice 2 then narrows the
            // list to it alone.
            Assert.Contains("Rejected", Screen.Texts(Row(list, Items<MyTask>(list).FindIndex(t => t.Id == 104))));

            OnPhone(() => Screen.Find<MaterialMenuButton>().SelectChoice(2));
            Until(() => Items<MyTask>(list).Select(t => t.Id).SequenceEqual(new long[] { 104 }), "the rejected task");
            // Tapping the file.png image opens the popup with the rejection reason. cross_circle
            // closes it before the row is tapped.
            Screen.Tap("file.png");
            Shows<RejectedTaskInfoPopup>();
            ShowsText("The screenshot does not show the survey's thank-you page.");
            Screen.Press("cross_circle");

            Screen.Tap(Row(list, 0));
            Shows<TaskDetailPage>();
            ShowsText("Redo");
            Screen.Tap("Redo");
            Shows<ReDoTaskPopupPage>();
            Screen.Tap("Confirm");

            Shows<MyTasks>();
            Assert.Equal(TaskStatuses.InProgress, Store.FindByEmail(DemoEmail).Tasks.Single(t => t.TaskId == 104).Status);
        }

        [Fact]
        public void MarkingCompleteSendsTheScreenshotsAndRemarksForReview()
        {
            // Jpeg's third argument is the EXIF orientation, and 6 means a quarter turn clockwise.
            // So 400 by 200 at the 0.3 scale becomes 60 by 120 with red moved to the top right,
            // while the unturned 300 by 200 becomes 90 by 60 with red still top left.
            var turned = Jpeg(400, 200, 6);
            var plain = Jpeg(300, 200, 1);
            // A text file is picked along with the two JPEGs. Only two pictures appear afterwards,
            // so it is not shown as a picture.
            var notes = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(notes, "not a picture");
            var list = OpenMyTasks();
            Screen.Tap(Row(list, Items<MyTask>(list).FindIndex(t => t.Id == 101)));
            Shows<TaskDetailPage>();
            ShowsText("Mark Complete");

            Screen.Tap("Mark Complete");
            Shows<UploadingPopupPage>();
            var page = Shows<WorkDonePage>();
            // Media holds the stored pictures, the turned one first. Their paths are checked for
            // size and orientation, and media[1] picks out its delete button through
            // CommandParameter.
            var media = ((WorkDonePageViewModel)page.BindingContext).Media;
            Android.App.Phone.PickedFiles.AddRange(new[] { turned, plain, notes });
            Screen.Tap("upload");
            Until(() => Screen.Visible().OfType<FFImageLoading.Forms.CachedImage>().Count() == 2, "the two pictures");
            AssertPicture(media[0].Path, 60, 120, redCorner: (1, 0));
            AssertPicture(media[1].Path, 90, 60, redCorner: (0, 0));

            // Removing the second picture leaves one, and the store must receive just that file's
            // bytes as the task's only image.
            OnPhone(Screen.Visible().OfType<ImageButton>().Single(b => b.CommandParameter == media[1]).SendClicked);
            Until(() => Screen.Visible().OfType<FFImageLoading.Forms.CachedImage>().Count() == 1, "one picture left");
            Screen.Type("Provide your account details", "Subscribed and confirmed.");
            Screen.Tap("Submit");
            Shows<SubmitTaskPopup>();
            Screen.Tap("Confirm");

            Shows<SuccessMessagePopup>();
            ShowsText("Your task is submited successfully");
            var mine = Store.FindByEmail(DemoEmail).Tasks.Single(t => t.TaskId == 101);
            Assert.Equal(TaskStatuses.InReview, mine.Status);
            Assert.Equal("Subscribed and confirmed.", mine.Remarks);
            Assert.Equal(File.ReadAllBytes(media[0].Path), Store.Image(Assert.Single(mine.Images)));
            Shows<MyTasks>();
        }

        /// <summary>
        /// Whitespace-only remarks count as missing, so the first case asks only for remarks. The
        /// second case has remarks but no picture and asks only for pictures; in both, the page
        /// stays open and the task stays In-Progress.
        /// </summary>
        [Theory]
        [InlineData(true, " ", false, true)]
        [InlineData(false, "Done", true, false)]
        public void WorkDoneNeedsScreenshotsAndRemarks(bool withPicture, string remarks, bool askForPictures, bool askForRemarks)
        {
            OpenWorkDone(101);
            if (withPicture)
            {
                Android.App.Phone.PickedFiles.Add(Jpeg(100, 100, 1));
                Screen.Tap("upload");
                Until(() => Screen.Visible().OfType<FFImageLoading.Forms.CachedImage>().Any(), "the picture");
            }
            Screen.Type("Provide your account details", remarks);

            Screen.Tap("Submit");

            Until(() => Screen.Texts().Contains("Please upload images") == askForPictures
                && Screen.Texts().Contains("Please enter remarks") == askForRemarks, "the page's messages");
            Assert.IsType<WorkDonePage>(Top);
            Assert.Equal(TaskStatuses.InProgress, Store.FindByEmail(DemoEmail).Tasks.Single(t => t.TaskId == 101).Status);
        }

        [Fact]
        public void WorkOnATaskNoLongerInProgressIsRefusedWithTheReason()
        {
            // Task 103 has Accepted status, so the submission is refused with a toast naming the
            // status, and the remarks keep their stored value instead of "Again.".
            OpenWorkDone(103);
            Android.App.Phone.PickedFiles.Add(Jpeg(100, 100, 1));
            Screen.Tap("upload");
            Until(() => Screen.Visible().OfType<FFImageLoading.Forms.CachedImage>().Any(), "the picture");
            Screen.Type("Provide your account details", "Again.");
            Screen.Tap("Submit");
            Shows<SubmitTaskPopup>();

            Screen.Tap("Confirm");

            Toasted("This task is Completed");
            Assert.IsType<WorkDonePage>(Top);
            Assert.Equal("Review published.", Store.FindByEmail(DemoEmail).Tasks.Single(t => t.TaskId == 103).Remarks);
        }

        /// <summary>
        /// Orientation 3 is a half turn, moving the top-left red to the bottom right at 120 by 60.
        /// Orientation 8 is a quarter turn counter-clockwise, moving it to the bottom left at 60 by
        /// 120. Both come from 400 by 200 scaled by 0.3.
        /// </summary>
        [Theory]
        [InlineData(3, 120, 60, 1, 1)]
        [InlineData(8, 60, 120, 0, 1)]
        public void PicturesAreShrunkAndTurnedUprightByTheirExifOrientation(int orientation, int width, int height, int redRight, int redBottom)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            // RotateImage returns the shrunk, upright picture as bytes, which are written to a
            // temp file because AssertPicture decodes from a path.
            File.WriteAllBytes(path, ImageHelpers.RotateImage(Jpeg(400, 200, orientation), 0.3f));

            AssertPicture(path, width, height, (redRight, redBottom));
        }

        /// <summary>
        /// Waits until the Home list has at least one task and opens the first, task 106 in the
        /// seeded store.
        /// </summary>
        private void OpenFirstHomeTask()
        {
            var list = Screen.Find<ListView>();
            Until(() => Items<TaskItem>(list).Count > 0, "the tasks");
            Screen.Tap(Row(list, 0));
            Shows<TaskDetailPage>();
        }

        /// <summary>
        /// Signs in, then pushes WorkDonePage for the task id straight onto the navigation stack,
        /// skipping the detail page.
        /// </summary>
        private void OpenWorkDone(long taskId)
        {
            SignInByEmail();
            Shows<HomePage>();
            OnPhone(() => Application.Current.MainPage.Navigation.PushAsync(new WorkDonePage(taskId)));
            Shows<WorkDonePage>();
        }

        /// <summary>
        /// firstPage is the item count to wait for. The demo user starts with five tasks, and
        /// callers that add more pass the expected first page size.
        /// </summary>
        private ListView OpenMyTasks(int firstPage = 5)
        {
            SignInByEmail();
            Shows<HomePage>();
            Screen.Press("menu.png");
            Screen.Tap("My Tasks");
            Shows<MyTasks>();
            var list = Screen.Find<ListView>();
            Until(() => Items<MyTask>(list).Count == firstPage, "the user's tasks");
            return list;
        }

        /// <summary>
        /// The answer is queued before the tap, so the date dialog the tap opens finds it.
        /// </summary>
        private static void PickDate(string field, DateTime day)
        {
            Android.App.Phone.DateAnswers.Enqueue(day);
            Screen.Tap(field);
        }

        /// <summary>
        /// Reads the list's current items of type T. An InvalidOperationException while
        /// enumerating, such as the collection changing during the read, gives an empty list, so
        /// the Until condition reads as not yet met.
        /// </summary>
        private static List<T> Items<T>(ListView list)
        {
            try
            {
                return ((IEnumerable<object>)list.ItemsSource).OfType<T>().ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<T>();
            }
        }

        /// <summary>
        /// Returns the templated cell at the index, which is what taps and SendCellAppearing act
        /// on.
        /// </summary>
        private static Cell Row(ListView list, int index)
        {
            return ((ITemplatedItemsView<Cell>)list).TemplatedItems[index];
        }

        /// <summary>
        /// The picture's size, and which quarter (column, row) the red one is in.
        /// </summary>
        private static void AssertPicture(string path, int width, int height, (int Right, int Bottom) redCorner)
        {
            using (var bitmap = SKBitmap.Decode(path))
            {
                Assert.Equal((width, height), (bitmap.Width, bitmap.Height));
                // Samples two pixels in from the edges of the expected corner, for example x 57
                // for the right side of a 60-wide picture. The Red over 200 and Blue under 60
                // limits allow for JPEG colour drift.
                var red = bitmap.GetPixel(redCorner.Right == 1 ? width - 3 : 2, redCorner.Bottom == 1 ? height - 3 : 2);
                Assert.True(red.Red > 200 && red.Blue < 60, "red quarter expected at " + redCorner + ", found " + red);
            }
        }
    }
}
