// Stand-in for the app's REST backend: starts it on a loopback address (--urls URL).
namespace GarteTiaApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--urls");
            var app = Server.Create(at >= 0 && at + 1 < args.Length ? args[at + 1] : "http://127.0.0.1:5080");
            app.Start();
            Console.WriteLine("GarteTia API stand-in listening on " + Server.BaseUrl(app) + " (seeded user demo@gartetia.example / Demo@1234)");
            app.WaitForShutdown();
        }
    }
}
