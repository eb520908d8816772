/*
 * Platform hook that starts listening for an incoming sign-in SMS.
 */
namespace GarteTia.Interface
{
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
