// Stand-in for Android.Net.Uri: a file Uri as the picker hands it over.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        internal Uri(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
