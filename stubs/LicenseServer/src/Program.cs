// Starts the licence-server stand-in on 127.0.0.1 (port from the first argument, 8777 by
// default) until Enter is pressed.
using System;

namespace LicenseServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new LicenseServerHost(args.Length > 0 ? int.Parse(args[0]) : 8777).Start())
            {
                Console.WriteLine("Licence server stand-in at " + server.ServerUrl + " (refuses every licence). Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
