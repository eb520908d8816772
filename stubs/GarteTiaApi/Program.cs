// Stand-in for the app's REST backend: starts it on a loopback address (--urls URL, --data seed file).
namespace GarteTiaApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:5080";
            string dataFile = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length)
                {
                    url = args[++i];
                }
                else if (args[i].StartsWith("--urls=", StringComparison.Ordinal))
                {
                    url = args[i].Substring("--urls=".Length);
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataFile = args[++i];
                }
                else if (args[i].StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    url = args[i];
                }
            }
            var app = Server.Create(url, dataFile);
            app.Start();
            Console.WriteLine("GarteTia API stand-in listening on " + Server.BaseUrl(app) + " (seeded user demo@gartetia.example / Demo@1234)");
            app.WaitForShutdown();
        }
    }
}
