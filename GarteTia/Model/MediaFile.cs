/*
 * A picked picture; the Android picker sets both paths to one copy.
 */
namespace GarteTia.Model
{
    public class MediaFile
    {
        public string Path { get; set; }
        public string PreviewPath { get; set; }
    }
}
