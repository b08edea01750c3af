// Stand-in for the browser page with the plug-in: starts an app and reads commands, one a line, on standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Host APP [PAGE-ADDRESS] [installed]");
                return 2;
            }
            Browser browser = new Browser(Console.Out);
            bool installed = Array.IndexOf(args, "installed") > 0;
            string address = args.Length > 1 && args[1] != "installed" ? args[1] : null;
            if (!browser.Start(args[0], address, installed)) return 1;
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!browser.Run(line)) break;
            return browser.Ended ? 1 : 0;
        }
    }
}
