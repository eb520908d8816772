// Stand-in for FFImageLoading.Config: the namespace App.xaml.cs imports; the app sets no option of it.
namespace FFImageLoading.Config
{
    public class Configuration
    {
    }
}
