/*
 * Drives a locally installed license server to read entitlements from given license files.
 * AggregateObrotroFiles finds the license folder through Windows Installer component lookups,
 * renames matching existing .lic files aside, writes each payload to a temporary .lic file, makes
 * sure the server answers (restarting its Windows service if not), runs lmreread so the folder is
 * loaded, and reads the inventory through the native helper. A finally block then deletes the
 * temporary files, renames the others back and rereads again. GetHostName and
 * TryGetPlatinumActivationExpiry reuse the same lookups and inventory read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Linq;
using System;

namespace BriveTor.ASM.Licensing.Server
{
    internal class ObrotroLicenseServer
    {
        /// <summary>
        /// Installer component codes: for the license folder and for lmreread, the BriveTor_MSI
        /// code is tried first and the Obrotro_MSI code second.
        /// </summary>
        private const string MyFilesComponentGUID_Obrotro_MSI = "{920C71F6-5136-43FE-858E-4DFB6062EB52}";
        private const string LMrereadComponentGUID_Obrotro_MSI = "{2F57FA94-2133-4546-A108-DF0D1AABC929}";
        private const string MyFilesComponentGUID_BriveTor_MSI = "{C2CE7935-324B-44C7-836A-0C5B7894CA40}";
        private const string LMrereadComponentGUID_BriveTor_MSI = "{1A354583-65D4-4C51-9D82-3AB85196B5ED}";

        /// <summary>
        /// Fills lpPathBuf with the component's path and updates pcchBuf through ref; callers
        /// accept only a return value of 3.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("msi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern UInt32 MsiLocateComponent(string szComponent, StringBuilder lpPathBuf, ref UInt32 pcchBuf);

        [System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern UInt32 GetComputerNameEx(int NameType, StringBuilder lpBugger, ref UInt32 pcchBuf);

        /// <summary>
        /// Server and Port are used only to open the native helper; the service restart and all
        /// file work act on the local machine.
        /// </summary>
        public string Server
        { get; set; }

        public int Port
        { get; set; }

        public ObrotroLicenseServer(string server, int port)
        {
            Server = server;
            Port = port;
        }

        /// <summary>
        /// Returns the folder holding license files. The buffer and pcchBuf are reset before the
        /// second lookup because the first call may have changed pcchBuf. If neither lookup returns
        /// 3, an ApplicationException is thrown.
        /// </summary>
        public string GetLicenseFilesPath()
        {
            UInt32 pcchBuf = 1024;
            StringBuilder lpPathBuf = new StringBuilder(1024, 1024);
            var retval = MsiLocateComponent(MyFilesComponentGUID_BriveTor_MSI, lpPathBuf, ref pcchBuf);
            if (retval == 3)
            {
                return lpPathBuf.ToString();
            }
            else
            {
                lpPathBuf = new StringBuilder(1024, 1024);
                pcchBuf = 1024;
                retval = MsiLocateComponent(MyFilesComponentGUID_Obrotro_MSI, lpPathBuf, ref pcchBuf);
                if (retval == 3)
                {
                    return lpPathBuf.ToString();
                }
                else
                {
                    throw new ApplicationException("The Obrotro Licensing MyFiles folder must be installed locally. Please ensure that the License Server is correctly installed.");
                }
            }
        }

        /// <summary>
        /// Renames each top-level *.lic file containing a line that matches
        /// GALNORIO_&lt;non-space&gt;_APP, such as "GALNORIO_X_APP", to &lt;name&gt;.disabled, and
        /// returns the original paths for EnableDisabledGALNORIOObrotroFiles to rename back. An
        /// unreadable folder gives an empty list and an unreadable file counts as not matching;
        /// only delete or rename failures are thrown, wrapped with the folder path.
        /// </summary>
        private List<string> DisableExistingGALNORIOObrotroFiles(string license_files_path)
        {
            List<string> newly_disabled_files = new List<string>();
            Regex galnorio_TLA = new Regex("GALNORIO_\\S*_APP");

            string[] lic_file_paths = new string[] { };
            try
            {
                lic_file_paths = Directory.GetFiles(license_files_path.ToString(), "*.lic",
                    SearchOption.TopDirectoryOnly);
            }
            catch { }

            try
            {
                foreach (var path in lic_file_paths)
                {
                    bool found_galnorio_increment = false;
                    try
                    {
                        using (StreamReader file = File.OpenText(path))
                        {
                            string line = file.ReadLine();
                            while (line != null)
                            {
                                if (galnorio_TLA.Match(line).Success)
                                {
                                    found_galnorio_increment = true;
                                    break;
                                }
                                line = file.ReadLine();
                            }
                        }
                    }
                    catch { }

                    if (found_galnorio_increment)
                    {
                        // Get new path
                        var disabled_file = path + ".disabled";
                        // File.Move throws if the target exists, so a stale .disabled copy is
                        // removed first.
                        if (File.Exists(disabled_file))
                        {
                            File.Delete(disabled_file);
                        }
                        File.Move(path, path + ".disabled");
                        newly_disabled_files.Add(path);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Failed to disable the BriveTor license files from {0} due to error: " + e.Message, license_files_path));
            }

            return newly_disabled_files;
        }

        /// <summary>
        /// Disabling runs before the temporary files are written, so files whose contents match the
        /// same pattern are not moved aside themselves. The server is started and rereads the
        /// folder only after every write has finished.
        /// </summary>
        public List<ObrotroLicenseEntitlement> AggregateObrotroFiles(IEnumerable<FileData> files)
        {
            List<ObrotroLicenseEntitlement> new_ents = new List<ObrotroLicenseEntitlement>();

            // Write the license files for Obrotro to see.
            List<string> license_paths = new List<string>();
            var license_files_path = GetLicenseFilesPath();

            // Disable existing GALNORIO license files in that folder so that only the files written here are read.
            var disabled_obrotro_files = DisableExistingGALNORIOObrotroFiles(license_files_path);

            // The finally block restores the folder whether writing, starting, rereading or
            // reading fails.
            try
            {
                try
                {
                    foreach (var file in files)
                    {
                        // The using block closes each temporary file before the server rereads the
                        // folder.
                        using (var lic_file_stream = GetUniqueFile(license_files_path))
                        {
                            lic_file_stream.Write(file.Data, 0, file.Data.Length);
                            // Each path is recorded right after its write, so files written before
                            // a later failure are still deleted in the finally block.
                            license_paths.Add(lic_file_stream.Name);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Write errors are rewrapped with the folder path; the finally block still
                    // runs.
                    throw new Exception(string.Format("Failed to write the obrotro license files to the license directory\r\n{0}\r\ndue to error:\r\n" + e.Message, license_files_path));
                }

                EnsureStarted();

                RereadLicenseFiles(license_files_path);

                new_ents = ReadObrotroEntitlements();
            }
            finally
            {

                foreach (var license_path in license_paths)
                {
                    try
                    {
                        File.Delete(license_path);
                    }
                    catch { }
                }

                // Original files are renamed back only after the temporary ones are deleted, then
                // the folder is reread so the server serves its original set. A failure of that
                // last reread is swallowed so it cannot replace the result or an exception already
                // in flight.
                EnableDisabledGALNORIOObrotroFiles(disabled_obrotro_files);
                try
                {
                    RereadLicenseFiles(license_files_path);
                }
                catch { }
            }

            return new_ents;
        }

        /// <summary>
        /// Each rename failure is ignored, so one file that cannot be restored does not stop the
        /// rest.
        /// </summary>
        private void EnableDisabledGALNORIOObrotroFiles(List<string> disabled_files)
        {
            foreach (var disabled_file in disabled_files)
            {
                try
                {
                    File.Move(disabled_file + ".disabled", disabled_file);
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the native helper on Server:Port, fetches the inventory, and maps each item to an
        /// ObrotroLicenseEntitlement; the helper is disposed before the list is processed. Any
        /// failure, including a rejected SA date string, is rethrown as one generic exception.
        /// </summary>
        private List<ObrotroLicenseEntitlement> ReadObrotroEntitlements()
        {
            List<ObrotroLicenseEntitlement> entitlements = new List<ObrotroLicenseEntitlement>();
            try
            {
                List<Obrotro.Licensing.VDINVENTORYLIST> ents;
                using (Obrotro.Licensing.VDHelper helper = new Obrotro.Licensing.VDHelper(Server, Port))
                {
                    var retval = Obrotro.Licensing.VDHelperNative.GetInventory(helper.Handle, out ents);
                    Obrotro.Licensing.VDHelper.CheckError("VDHelperNative.GetInventory", retval);
                }

                // A fixed en-US culture keeps the date parsing independent of the machine's
                // regional settings.
                CultureInfo un_culture = CultureInfo.CreateSpecificCulture("en-US");
                
                foreach (var ent in ents)
                {
                    ObrotroLicenseEntitlement obrotro_ent = new ObrotroLicenseEntitlement(ent.P_E_M);
                    
                    // "permanent" and "1-jan-0", compared case-insensitively, mean no expiry.
                    // Other text is parsed as UTC; text that fails to parse leaves the
                    // constructor's DateTime.MaxValue, so it also reads as never expiring.
                    if (String.Compare(ent.ExpDate, "permanent", true) == 0 ||
                        String.Compare(ent.ExpDate, "1-jan-0", true) == 0)
                    {
                        obrotro_ent.Expiry = DateTime.MaxValue;
                    }
                    else
                    {
                        DateTime expdate;
                        if(DateTime.TryParse(
                            ent.ExpDate,
                            un_culture,
                            DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                            out expdate))
                        {
                            obrotro_ent.Expiry = expdate;
                        }
                    }

                    obrotro_ent.Quota = ent.AvailLic;
                    obrotro_ent.SubscriptionAdvantageString = ent.SADate;
                    // LicenseType feeds the retail checks in the aggregator and in
                    // TryGetPlatinumActivationExpiry.
                    obrotro_ent.LicenseType = ent.LicType;

                    entitlements.Add(obrotro_ent);
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Failed to read the license information due to error: " + e.Message));
            }

            return entitlements;
        }

        /// <summary>
        /// Runs lmreread hidden with -c and the quoted folder, waits for it with no timeout, and
        /// throws on a non-zero exit code; every failure, including a missing executable, is
        /// rewrapped.
        /// </summary>
        private void RereadLicenseFiles(string license_file_dir)
        {
            try
            {
                // A backslash right before the closing quote would be read as an escaped quote by
                // Windows command-line parsing, so one trailing backslash is removed.
                if (license_file_dir.EndsWith("\\"))
                {
                    license_file_dir = license_file_dir.Substring(0, license_file_dir.Length - 1);
                }

                // This can set flaky, don't want one incorrect consumer to spoil it for everyone else, so forked process...
                string lmreread_path = GetLMRereadPath();
                using (var reread_process = new Process())
                {
                    reread_process.StartInfo.UseShellExecute = false;
                    reread_process.StartInfo.FileName = lmreread_path;
                    reread_process.StartInfo.Arguments = "-c \"" + license_file_dir + "\"";
                    reread_process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    reread_process.StartInfo.CreateNoWindow = true;
                    reread_process.Start();
                    reread_process.WaitForExit();
                    if (reread_process.ExitCode != 0)
                    {
                        throw new Exception("Failed to reread the license files with error: " + reread_process.ExitCode + "\r\n\"" + reread_process.StartInfo.FileName + "\" " + reread_process.StartInfo.Arguments);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Failed to trigger a reread of the Obrotro license files due to error: " + e.Message);
            }
        }

        /// <summary>
        /// The BriveTor_MSI lookup result is used as the executable path as is, while the
        /// Obrotro_MSI result is treated as a folder and lmreread.exe is appended, so both branches
        /// return a path to the executable.
        /// </summary>
        private static string GetLMRereadPath()
        {
            UInt32 pcchBuf = 1024;
            StringBuilder lpPathBuf = new StringBuilder(1024, 1024);
            var retval = MsiLocateComponent(LMrereadComponentGUID_BriveTor_MSI, lpPathBuf, ref pcchBuf);
            if (retval == 3)
            {
                return lpPathBuf.ToString();
            }
            else
            {
                lpPathBuf = new StringBuilder(1024, 1024);
                pcchBuf = 1024;
                retval = MsiLocateComponent(LMrereadComponentGUID_Obrotro_MSI, lpPathBuf, ref pcchBuf);

                if (retval == 3)
                {
                    return Path.Combine(lpPathBuf.ToString(), "lmreread.exe");
                }
                else
                {
                    throw new ApplicationException("The Obrotro License Server Daemon must be installed locally. Ensure that the Obrotro Licensing (BriveTor) service is correctly configured.");
                }
            }
        }

        /// <summary>
        /// A non-zero CheckLSVersion result means the server did not answer: the service is
        /// restarted and the check repeated every 5 ms for up to 30 seconds. Any failure on that
        /// path, the timeout included, is rethrown with the same guidance plus the cause.
        /// lsCompatible is checked only after a call has succeeded.
        /// </summary>
        public void EnsureStarted()
        {
            using (Obrotro.Licensing.VDHelper helper = new Obrotro.Licensing.VDHelper(Server, Port))
            {
                bool lsCompatible;
                if (Obrotro.Licensing.VDHelperNative.CheckLSVersion(helper.Handle, out lsCompatible) != 0)
                {
                    try
                    {
                        // Restart the session on the local license server
                        RestartLicenseServer();

                        var start = DateTime.UtcNow;
                        while (Obrotro.Licensing.VDHelperNative.CheckLSVersion(helper.Handle, out lsCompatible) != 0)
                        {
                            if ((DateTime.UtcNow - start) > TimeSpan.FromSeconds(30.0d))
                            {
                                throw new Exception("The Obrotro license server is not running and could not be started. On the License Server machine, start the \"Obrotro Licensing\" service, then browse to http://localhost:8082 and start the OBROTRO daemon.");
                            }
                            Thread.Sleep(5);
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception("The Obrotro license server is not running and could not be started. On the License Server machine, start the \"Obrotro Licensing\" service, then browse to http://localhost:8082 and start the OBROTRO daemon.\n\nError: " + e.Message);
                    }
                }
                if (!lsCompatible)
                {
                    throw new Exception("The Obrotro license server is not compatible with BriveTor.");
                }
            }
        }

        /// <summary>
        /// RestartLicenseServer looks for the BriveTor-named service first and falls back to the
        /// plain one.
        /// </summary>
        private const string ServiceName_Obrotro_MSI = "Obrotro Licensing";
        private const string ServiceName_BriveTor_MSI = "Obrotro Licensing (BriveTor)";

        /// <summary>
        /// Stops and then starts the license server's Windows service, waiting up to two minutes
        /// for each state. A service already stopped or stopping is not sent Stop, and one already
        /// running or starting is not sent Start.
        /// </summary>
        private static void RestartLicenseServer()
        {
            ServiceController obrotroLicensingService = null;
            Exception open_exception = null;
            try
            {
                // A GetServices error is kept so the not-found message can include it.
                var obrotro_lic_servces = ServiceController.GetServices();
                obrotroLicensingService =
                    obrotro_lic_servces.FirstOrDefault(svc => svc.ServiceName == ServiceName_BriveTor_MSI);
                if (obrotroLicensingService == null)
                {
                    obrotroLicensingService =
                        obrotro_lic_servces.FirstOrDefault(svc => svc.ServiceName == ServiceName_Obrotro_MSI);
                }
            }
            catch (Exception e)
            {
                open_exception = e;
            }
            
            if (obrotroLicensingService == null)
            {
                string msg = "Failed to open the Obrotro Licensing service. Ensure it is installed, and that the BriveTor LicenseServer service's account (usually Local Service) has permissions to it.";
                if (open_exception != null)
                {
                    msg += "\n\nError: " + open_exception.Message;
                }
                throw new Exception(msg);
            }

            try
            {
                if (obrotroLicensingService.Status != ServiceControllerStatus.Stopped &&
                    obrotroLicensingService.Status != ServiceControllerStatus.StopPending)
                {
                    obrotroLicensingService.Stop();
                }
            }
            catch (System.InvalidOperationException e)
            {
                // Only an InvalidOperationException wrapping Win32Exception 1062 is swallowed; any
                // other error, including other native codes, is rethrown unchanged.
                if (e.InnerException == null || !(e.InnerException is Win32Exception) ||
                    ((e.InnerException as Win32Exception).NativeErrorCode != 1062))
                {
                    throw;
                }
            }

            try
            {
                // Waiting even when Stop was skipped covers a service that was still in
                // StopPending.
                obrotroLicensingService.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(2.0));
            }
            catch (System.TimeoutException)
            {
                throw new Exception("Failed to stop the service within the timeout (2 mins).");
            }

            try
            {
                if (obrotroLicensingService.Status != ServiceControllerStatus.Running &&
                    obrotroLicensingService.Status != ServiceControllerStatus.StartPending)
                {
                    obrotroLicensingService.Start();
                }
            }
            catch (System.InvalidOperationException e)
            {
                // The start step likewise tolerates native code 1056 alone.
                if (e.InnerException == null || !(e.InnerException is Win32Exception) ||
                    ((e.InnerException as Win32Exception).NativeErrorCode != 1056))
                {
                    throw;
                }
            }

            try
            {
                obrotroLicensingService.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2.0));
            }
            catch (System.TimeoutException)
            {
                throw new Exception("Failed to start the service within the timeout (2 mins).");
            }
        }

        /// <summary>
        /// Tries galnorio_temp_file_0.lic, then _1 and so on in the folder, and creates the first
        /// name that does not exist; with _0 and _1 present it returns _2. The caller must dispose
        /// the returned stream.
        /// </summary>
        private FileStream GetUniqueFile(string path)
        {
            string galnorio_lic = "galnorio_temp_file_";
            int i = 0;
            while (true)
            {
                string lic_path = Path.Combine(path, galnorio_lic + i) + ".lic";
                if (!File.Exists(lic_path))
                {
                    return File.Create(lic_path);
                }
                ++i;
            }
        }

        /// <summary>
        /// Tries three sources in turn and returns the first that works: lmhostid.exe -hostname
        /// from lmreread's folder, then the DNS fully qualified name from GetComputerNameEx, then
        /// Environment.MachineName. Errors in the first two are swallowed so the next source is
        /// tried.
        /// </summary>
        internal static string GetHostName()
        {
            try
            {
                String lmreread_path = GetLMRereadPath();
                String lmhostid_path = Path.GetDirectoryName(lmreread_path);
                lmhostid_path = Path.Combine(lmhostid_path, "lmhostid.exe");

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = lmhostid_path;
                startInfo.UseShellExecute = false;
                startInfo.Arguments = "-hostname";
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.RedirectStandardOutput = true;
                var process = Process.Start(startInfo);
                process.WaitForExit();
                String result = process.StandardOutput.ReadToEnd();

                // Captures the text after a quoted HOSTNAME= up to the next double quote: output
                // containing "HOSTNAME=srv01" gives srv01. Without a match the next source is
                // tried.
                var host_name_regex = new Regex(@"""HOSTNAME=([^""]+)");
                var m = host_name_regex.Match(result);
                if (m.Success)
                {
                    return m.Groups[1].Value;
                }
            }
            catch { }

            try
            {
                const int ComputerNameDnsFullyQualified = 5;
                UInt32 nbuffer = 1024;
                StringBuilder local_name = new StringBuilder(1024, 1024);
                // On success GetComputerNameEx returns non-zero and sets nbuffer to the number of
                // characters written, which bounds the Substring.
                if (GetComputerNameEx(ComputerNameDnsFullyQualified, local_name, ref nbuffer) != 0)
                {
                    if (local_name.Length > 0)
                    {
                        return local_name.ToString().Substring(0, (int)nbuffer);
                    }
                }
            }
            catch { }

            return Environment.MachineName;
        }

        /// <summary>
        /// Reads the inventory without first calling EnsureStarted and returns the latest expiry
        /// among retail entitlements (Retail or RetailS, any case) whose P_E_M is one of the three
        /// listed codes; a permanent one yields DateTime.MaxValue. Returns false, with expiry left
        /// at MinValue, when none qualify.
        /// </summary>
        internal bool TryGetPlatinumActivationExpiry(out DateTime expiry)
        {
            string[] qualifying_platinum_PEMS = new[] { "MPS_PLT_CCU", "XDT_PLT_CCS", "XDT_PLT_UD" };

            List<ObrotroLicenseEntitlement> new_ents = ReadObrotroEntitlements();
            
            expiry = DateTime.MinValue;
   
            foreach(var ent in new_ents.Where(
                ent => qualifying_platinum_PEMS.Contains(ent.P_E_M)
                && (ent.LicenseType.Equals("RetailS", StringComparison.OrdinalIgnoreCase)
                || ent.LicenseType.Equals("Retail", StringComparison.OrdinalIgnoreCase))))
            {
                if (ent.Expiry > expiry)
                {
                    expiry = ent.Expiry;
                }
            }

            return expiry != DateTime.MinValue;
        }
    }
}
