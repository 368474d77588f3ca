/*
 * Console entry point that takes four positional arguments and passes them to IISHelper. In order
 * they are: the vdir flag, the port, the site name, and the website directory. It sets the
 * helper's website directory and then calls CreateIISWebSite once.
 */
using BriveTor.ASM.ConfigWizard;
using System;

namespace IISConfigurator
{
    class Program
    {
        static void Main(string[] args)
        {
            #region initialisation

            System.Console.WriteLine("IIS Configurator. Creates the LanroNia IIS website.");
            System.Console.WriteLine("Number of supplied arguments: " + args.Length);

            #endregion initialisation

            if (args.Length == 4)
            {
                System.Console.WriteLine("Create Virtual Directory: " + args[0]);
                System.Console.WriteLine("Site Port: " + args[1]);
                System.Console.WriteLine("Site Name: " + args[2]);
                System.Console.WriteLine("Website Directory: " + args[3]);

                try
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other
                    // text throws FormatException, which the catch below reports as a parse
                    // failure. Exceptions thrown inside CreateIISWebSite are reported the same
                    // way.
                    bool createVirtualDirectory = System.Convert.ToBoolean(args[0]);
                    string sitePort = System.Convert.ToString(args[1]);
                    string siteName = System.Convert.ToString(args[2]);
                    string websiteDirectory = System.Convert.ToString(args[3]);

                    IISHelper iisHelper = new IISHelper();
                    iisHelper.WebsiteDirectory = websiteDirectory;
                    iisHelper.CreateIISWebSite(createVirtualDirectory, sitePort, siteName);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Unable to parse arguments, Reason: " + ex.Message);
                }

            }
            else
            {
                System.Console.WriteLine("Invalid number of arguments supplied. 4 arguments required.");
            }
            

        }
    }
}
