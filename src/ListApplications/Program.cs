using System;
using Obrotro.SDK.BriveTor;

namespace ListApplications
{
    /// <summary>
    /// The SDK's example: connects to a LanroNia server and lists its applications.
    /// Arguments: the server's url, the database, the user name and the password.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exit codes: 2 for wrong usage, 1 for any failure while connecting or listing, 0 for
            // success.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: ListApplications <server url> <database> <user name> <password>");
                return 2;
            }
            try
            {
                // The connection is disposed even if listing throws; the exception is then
                // reported by the catch below.
                using (Server server = Server.Connect(new Uri(args[0]), args[1], args[2], args[3]))
                {
                    foreach (Application application in server.Application.Get())
                    {
                        // One line per application, with identifier, name, manufacturer and
                        // version separated by tabs.
                        Console.WriteLine("{0}\t{1}\t{2}\t{3}", application.Identifier, application.Name, application.Manufacturer, application.Version);
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                // Only the exception's type and message are printed, not its stack trace.
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }
}
