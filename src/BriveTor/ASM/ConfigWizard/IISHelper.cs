/*
 * Drives IIS setup for one website by choosing a tool family from a numeric OS version and then
 * running external tools: cscript with VBS scripts, appcmd.exe, and aspnet_regiis.exe.
 * CreateIISWebSite is the entry point. It first calls DeleteIISWebsite, then creates the site,
 * optional virtual directory and app pool, then applies pool settings and ASP/ASP.NET
 * registration. Every step goes through ExecuteScript or ExecuteAppCmd, which start a hidden
 * process and wait for it. Each step writes a line through Logging into a log file under TEMP. The
 * website directory is the only instance state, and it is read when the site is created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BriveTor.ASM.ConfigWizard
{
    public class IISHelper
    {
        /// <summary>
        /// Physical folder for the site content. CreateIISWebSite uses it as the site path, or as
        /// the virtual directory path when a vdir is created, and as the [PHYSICALPATH] tag value
        /// for the resource-script branch.
        /// </summary>
        private string _lanroniawebsitedirectory = @"C:\Inetpub\wwwroot\LanroNia";

        /// <summary>
        /// Set this before calling CreateIISWebSite; the value is stored as given, with no check
        /// that the folder exists.
        /// </summary>
        public string WebsiteDirectory
        {
            set { _lanroniawebsitedirectory = value; }
            get { return _lanroniawebsitedirectory; }
        }

        // Checks whether the IIS registry keys exist
        public bool IsIISInstalled()
        {
            // OpenSubKey returns null when the key is absent, which is the first way this method
            // can return false.
            RegistryKey iisregkey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp");
            int? majVersion = null;

            if (iisregkey != null)
            {
                // The "as int?" conversion yields null when the value is missing or is not stored
                // as a 32-bit integer, so only an integer MajorVersion counts as installed.
                majVersion = iisregkey.GetValue("MajorVersion") as int?;

                if (majVersion.HasValue)
                {
                    Logging.AppendToLogFile("IsIISInstalled() returned TRUE");
                    return true;
                }
                else
                {
                    Logging.AppendToLogFile("IsIISInstalled() returned FALSE");
                    return false;
                }
                
            }
            else
            {
                Logging.AppendToLogFile("IsIISInstalled() returned FALSE"); 
                return false;
            }
        }

        // Gets the Root Folder of the IIS Installation
        public string GetIISRootFolder()
        {
            // Returns the PathWWWRoot value, or an empty string when the InetStp key is missing.
            // If the key exists but the value does not, the cast yields null.
            RegistryKey iisregkey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp");

            if (iisregkey != null)
            {
                Logging.AppendToLogFile("GetIISRootFolder() returned " + iisregkey.GetValue("PathWWWRoot"));
                return (string)iisregkey.GetValue("PathWWWRoot");
            }
            else
            {
                return "";
            }
        }

        // Gets the version of the OS
        public int GetOSVersion()
        {
            OperatingSystem OSInfo = System.Environment.OSVersion;
            
            string OSResult;

            // Builds a three-or-more-digit code from the major version and a two-digit minor
            // version. For example, version 6.1 gives "6" + "01" = "601", and version 5.2 gives
            // "502". CreateIISWebSite and DeleteIISWebsite branch on this number.
            OSResult = OSInfo.Version.Major.ToString("0") + OSInfo.Version.Minor.ToString("00");

            Logging.AppendToLogFile("GetOSVersion() returned " + OSResult);
            return Int32.Parse(OSResult);
        }
        /// <summary>
        /// Decides bitness from the presence of a registry key rather than from process flags.
        /// CreateIISWebSite and RunASPNETRegistration use the result to pick 32-bit pool settings
        /// and the framework folder.
        /// </summary>
        private bool Is64BitOS()
        {
            RegistryKey reg64key = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node");

            // Wow6432Node only exists on 64bit OSes.

            if (reg64key != null)
            {
                Logging.AppendToLogFile("Is64BitOS() returned TRUE");
                return true;
            }
            else
            {
                Logging.AppendToLogFile("Is64BitOS() returned FALSE");
                return false;
            }
        }

        // Gets the environment variable COMPUTERNAME
        public string GetComputerName()
        {
            string computername;

            computername = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
            return computername;
        }

        /// <summary>
        /// Runs iisext.vbs from the system32 folder through cscript, passing the extension display
        /// name quoted because it contains spaces.
        /// </summary>
        public bool EnableASP()
        {
            string SystemRootPath = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            Logging.AppendToLogFile("About to Enable WebServiceExtension ASP using EnableASP()");
 
            string strPath = SystemRootPath + @"\system32\iisext.vbs";
            return ExecuteScript(strPath, "/EnApp \"Active Server Pages\"");
        }
        /// <summary>
        /// Same pattern as EnableASP, but for the 32-bit ASP.NET 2.0 extension name.
        /// CreateIISWebSite calls both only in its 502 branch.
        /// </summary>
        public bool EnableASPNet()
        {
            string SystemRootPath = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            Logging.AppendToLogFile("About to Enable WebServiceExtension ASP.NET using EnableASPNet()");

            string strPath = SystemRootPath + @"\system32\iisext.vbs";
            return ExecuteScript(strPath, "/EnApp \"ASP.NET v2.0.50727 (32-bit)\"");
        }

        public bool RunASPNETRegistration(int osversion)
        {
            Process proc = new Process();
            string SystemRootPath = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            string FilePath;

            // Path selection: on a 64-bit OS with version 502 the 32-bit Framework folder is used,
            // any other 64-bit version uses Framework64, and a 32-bit OS always uses Framework.
            if (Is64BitOS() == true)            
            {
                if (osversion == 502)
                {
                    FilePath = SystemRootPath + @"\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe";
                }
                else
                {
                    FilePath = SystemRootPath + @"\Microsoft.NET\Framework64\v2.0.50727\aspnet_regiis.exe";
                }
            }
            else
            {
                FilePath = SystemRootPath + @"\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe";
            }

            try
            {
                proc.StartInfo.FileName = FilePath;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Output is redirected but not read here. The "-i" argument is passed to
                // aspnet_regiis, and success means only that the process started and exited
                // without an exception.
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.Arguments = "-i";
                proc.Start();
                proc.WaitForExit();
                Logging.AppendToLogFile("RunASPNETRegistration() Success - " + FilePath);
                return true;
            }
            catch (Exception ex)
            {
                Logging.AppendToLogFile("RunASPNETRegistration() FAILED - " + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Runs appcmd.exe from system32\inetsrv with the given argument string. A null argument
        /// starts appcmd with no arguments, and any exception from starting or waiting is logged
        /// and turned into false.
        /// </summary>
        public bool ExecuteAppCmd(string strArguments)
        {
            Process proc = new Process();
            string SystemRootPath = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            string strPath = SystemRootPath + @"\system32\inetsrv\appcmd.exe";
            try
            {
                proc.StartInfo.FileName = strPath;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.RedirectStandardOutput = true;

                if (strArguments != null)
                {
                    proc.StartInfo.Arguments = strArguments;
                }

                proc.Start();
                proc.WaitForExit();
                // The exit code is not inspected, so a command that appcmd rejects still logs
                // success and returns true.
                Logging.AppendToLogFile("ExecuteAppCmd() Success - "  + strPath + " " + strArguments);
                return true;
            }
            catch (Exception ex)
            {
                Logging.AppendToLogFile("ExecuteAppCmd() FAILED - " + ex.Message + " - AppCmdPath: " + strPath + " Arguments: " + strArguments);
                return false;
            }
        }

        // Executes a script using cscript
        public bool ExecuteScript(string strFilepath, string arguments)
        {
            Process proc = new Process();
            string SystemRootPath = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            string strPath = SystemRootPath + @"\system32\cscript.exe";
            bool Result;
            try
            {
                proc.StartInfo.FileName = strPath;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.RedirectStandardOutput = true;

                if (arguments != null)
                {
                    // The script path is wrapped in quotes so paths with spaces reach cscript as
                    // one argument, and the caller's arguments follow unquoted.
                    proc.StartInfo.Arguments = "\"" + strFilepath + "\" " + arguments;
                }
                else
                {
                    proc.StartInfo.Arguments = "\"" + strFilepath + "\"";
                }

                Result = false;

                // CScript sometimes weirdly returns false, even if execution is successful.                

                Result = proc.Start();

                // Read output
                while (!proc.StandardOutput.EndOfStream)
                {
                   Logging.AppendToLogFile("Command Output:      " + proc.StandardOutput.ReadLine());
                }

                proc.WaitForExit();

                Logging.AppendToLogFile("ExecuteScript () Result : " + Result.ToString());
                Logging.AppendToLogFile("ExecuteScript() Success - " + strPath + " " + strFilepath + " " + arguments);
                // Returns true whenever the process started and its output was read without an
                // exception. Neither the Start result nor the script's exit code changes the
                // return value.
                return true;
            }
            catch (Exception ex)
            {
                Logging.AppendToLogFile("ExecuteScript() FAILED - " + ex.Message + " - CScriptPath: " + strPath + " ScriptPath: " + strFilepath + " Arguments: " + arguments);
                return false;
            }
        }

        // Writes a string to a file
        public bool WriteToFile(string strFilename, string strText)
        {
            try
            {
                // Open the file using a stream writer and write the the text to it.
                using (StreamWriter sw = File.CreateText(strFilename))
                {
                    sw.Write(strText);
                    sw.Close();
                }

                Logging.AppendToLogFile("WriteToFile() Success - " + strFilename);
                return true;
            }
            catch (Exception ex)
            {
                Logging.AppendToLogFile("WriteToFile() Failed - " + ex.Message);
                return false;
            }
        }

        // Takes a filename, tagname and value. Reads a file in the filename opens it and looks for tagname. Replaces it with value.
        // Saves the document to temp and returns the temp filename
        public string ReplaceTag(string strFilename, string strTagname, string strValue)
        {
            string strTemp = System.Environment.GetEnvironmentVariable("TEMP");
            // Output name is TEMP plus the source file's base name, a timestamp and the original
            // extension. For example, "C:\s\CreateApp.vbs" becomes something like
            // "%TEMP%\CreateApp" + "01022024031500" + ".vbs". Repeated calls within the same
            // second produce the same name.
            string strResultFilename = strTemp + @"\" + Path.GetFileNameWithoutExtension(strFilename) + DateTime.Now.ToString("ddMMyyyyhhmmss") + Path.GetExtension(strFilename);
            
            string LineResult;
            string strData;

            strData = "";

            // The read is outside any try block, so a missing or unreadable source file throws to
            // the caller instead of returning a path.
            using (StreamReader r = new StreamReader(strFilename))
            {
                while ((LineResult = r.ReadLine()) != null)
                {
                    // When either the tag or the value is null, each line is copied unchanged,
                    // which is how callers run a script without substitution.
                    if (strTagname != null && strValue != null)
                    {
                        if (LineResult.Contains(strTagname))
                        {
                            // Replace changes every occurrence of the tag on the line, not only
                            // the first.
                            LineResult = LineResult.Replace(strTagname, strValue);
                        }
                    }

                    // Each line, including the last, is re-terminated with Environment.NewLine, so
                    // the copy always ends with a line break whatever the source did.
                    strData = strData + LineResult + System.Environment.NewLine;
                }
            }

            // A failed write is only logged; the temp path is still returned and will then be
            // handed to ExecuteScript.
            if (WriteToFile(strResultFilename, strData) == false)
            {
                Logging.AppendToLogFile("ReplaceTag() Failed");
            }

            return strResultFilename;
        }

        // Extracts a file from resources and saves it to a specified directory
        static public void SaveResource(string resourcename, string outputfilename)
        {
            Assembly proc;
            StreamReader reader;

            StreamWriter writer = new StreamWriter(outputfilename);

            proc = Assembly.GetExecutingAssembly();

            reader = new StreamReader(proc.GetManifestResourceStream(resourcename));
            string lineResult = "";

            if (reader != null)
            {
                while (!reader.EndOfStream)
                {
                    lineResult = reader.ReadLine();
                    writer.WriteLine(lineResult);
                }
                reader.Close();
                writer.Close();
            }

        }

        /// <summary>
        /// The resource name doubles as the file name in TEMP. The extracted copy is then
        /// tag-replaced into a second, timestamped temp file, and that second file is the one
        /// executed.
        /// </summary>
        public bool RunTaggedResourceScript(string resourcename, string strTagname, string strValue)
        {
            string strTemp = System.Environment.GetEnvironmentVariable("TEMP");
            string scriptfilepath = System.IO.Path.Combine(strTemp, resourcename);

            SaveResource(resourcename, scriptfilepath);

            // This check guards against SaveResource having produced no file; an exception inside
            // SaveResource propagates instead.
            if (File.Exists(scriptfilepath))
            {
                string strScriptpath = ReplaceTag(scriptfilepath, strTagname, strValue);
                return ExecuteScript(strScriptpath, null);
            }
            else
            {
                Logging.AppendToLogFile("RunTaggedResourceScript() Failed because " + scriptfilepath + " does not exist.");
                return false;
            }
            
        }

        /// <summary>
        /// Looks for the script in a "scripts" folder next to the executable, substitutes the tag
        /// into a temp copy, and runs that copy with no extra arguments.
        /// </summary>
        public bool RunLocalTaggedScript(string strFilename, string strTagname, string strValue)
        {
            string strAppPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\scripts\" + strFilename;

            if (File.Exists(strAppPath))
            {
                string strScriptPath = ReplaceTag(strAppPath, strTagname, strValue);
                return ExecuteScript(strScriptPath, null);
            }
            else
            {
                Logging.AppendToLogFile("RunLocalTaggedScript() Failed because " + strAppPath + " does not exist.");
                return false;
            }
        }
        /// <summary>
        /// Same location rule as RunLocalTaggedScript, but the script runs in place with the given
        /// arguments and no temp copy is made.
        /// </summary>
        public bool RunLocalScript(string strFilename, string strArguments)
        {
            string strAppPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\scripts\" + strFilename;

            if (File.Exists(strAppPath))
            {
                return ExecuteScript(strAppPath, strArguments);
            }
            else
            {
                Logging.AppendToLogFile("RunLocalScript() Failed because " + strAppPath + " does not exist.");
                return false;
            }
        }

        // Windows 2003 - IISWEB VBS Functions
        private bool Win2003DeleteSite(string strSitename)
        {
            Logging.AppendToLogFile("About to delete website using Win2003DeleteSite() - Sitename: " + strSitename);
            
            string SystemRootPath = System.Environment.GetEnvironmentVariable("SystemRoot");

            string strPath = SystemRootPath + @"\system32\iisweb.vbs";
            // The site name is quoted so names with spaces survive as a single iisweb.vbs
            // argument.
            return ExecuteScript(strPath, "/delete \"" + strSitename + "\"");
        }
        private bool Win2003AddSite(string strSitename, string strPort, string strSitepath)
        {
            Logging.AppendToLogFile("About to add website using Win2003AddSite() - Sitename: " + strSitename + " Port: " + strPort + " SitePath: " + strSitepath);

            string SystemRootPath = System.Environment.GetEnvironmentVariable("SystemRoot");

            string strPath = SystemRootPath + @"\system32\iisweb.vbs";
            // The site path is quoted, but the site name and port are passed unquoted, so a name
            // containing spaces splits into several arguments.
            return ExecuteScript(strPath, "/create \"" + strSitepath + "\" " + strSitename + " /b " + strPort);
        }

        private bool Win2003AddVDir(string strSitename, string strVdirname, string strSitepath)
        {
            Logging.AppendToLogFile("About to add virtual directory using Win2003AddVDir() - Sitename: " + strSitename + " VirtualDirName: " + strVdirname + " SitePath: " + strSitepath);

            string SystemRootPath = System.Environment.GetEnvironmentVariable("SystemRoot");

            string strPath = SystemRootPath + @"\system32\iisvdir.vbs";
            return ExecuteScript(strPath, "/create " + strSitename + " " + strVdirname + " \"" + strSitepath + "\"");
        }

        private bool Win2003Enable32bit()
        {
            Logging.AppendToLogFile("About to Enable32BitAppOnWin64 using Win2003Enable32bit()");
            
            // The script location is derived from the web root by going up one level into
            // AdminScripts. If GetIISRootFolder returns an empty string, this becomes a relative
            // path.
            string strPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            return ExecuteScript(strPath, "set W3SVC/AppPools/Enable32BitAppOnWin64 1");
        }

        // Vista/Win7 - APPCMD Functions
        private bool VistaDeleteSite(string strSitename)
        {
            Logging.AppendToLogFile("About to delete website using VistaDeleteSite() - Sitename: " + strSitename);
            // The leading space in each appcmd argument string is part of the command line passed
            // to appcmd; the site name is unquoted here.
            string strArguments = " delete site " + strSitename;
            return ExecuteAppCmd(strArguments);
        }
        private bool VistaAddSite(string strSitename, string strPort, string strSitepath)
        {
            Logging.AppendToLogFile("About to add website using VistaAddSite() - Sitename: " + strSitename + " Port: " + strPort + " SitePath: " + strSitepath);
            
            string strArguments = " add site /name:"+ strSitename + " /physicalPath:" + strSitepath + " /bindings:http://" + GetComputerName() + ":" + strPort;
            return ExecuteAppCmd(strArguments);
        }

        private bool VistaAddVDir(string strSitename, string strVdirname, string strSitepath)
        {
            Logging.AppendToLogFile("About to add virtual directory using VistaAddVDir() - Sitename: " + strSitename + " VirtualDirName: " + strVdirname + " SitePath: " + strSitepath);

            // The vdir is added as an application whose URL path is "/" plus the vdir name under
            // the quoted site name.
            string strArguments = " add app /site.name:\"" + strSitename + "\" /path:/" + strVdirname + " /physicalpath:\"" + strSitepath + "\"";
            return ExecuteAppCmd(strArguments);
        }
        private bool VistaAddAppPool(string strAppPoolname)
        {
            Logging.AppendToLogFile("About to add application pool using VistaAddAppPool() - AppPoolName: " + strAppPoolname);
            
            // New pools are created for runtime v4.0 in Integrated mode. CreateIISWebSite later
            // calls VistaSetPipelineMode, and that later call leaves the pool in Classic mode.
            string strArguments = string.Format(" add apppool /name:{0} /managedRuntimeVersion:\"v4.0\" /managedPipelineMode:\"Integrated\"", strAppPoolname);
            return ExecuteAppCmd(strArguments);
        }
        private bool VistaSetSiteAppPool(string strSitename, string strAppPoolName)
        {
            Logging.AppendToLogFile("About to set site application pool using VistaSetAppPool() - AppPoolName: " + strAppPoolName + " Sitename: " + strSitename);

            // Targets the site's root application, formed as "<site>/", and assigns it the given
            // pool.
            string strArguments = " set app \"" + strSitename + @"/"" /applicationPool:" + strAppPoolName;
            return ExecuteAppCmd(strArguments);
        }
        private bool VistaSetVDirAppPool(string strSitename, string strVDirname, string strAppPoolName)
        {
            Logging.AppendToLogFile("About to set virtual directory application pool using VistaSetVDirAppPool() - AppPoolName: " + strAppPoolName + " Sitename: " + strSitename + " VDirname: " + strVDirname);

            // Targets the application "<site>/<vdir>", matching the path VistaAddVDir created.
            string strArguments = " set app /app.name: " + strSitename + @"/" + strVDirname + " /applicationPool:" + strAppPoolName;
            return ExecuteAppCmd(strArguments);
        }
        private bool VistaEnable32bit(string strAppPoolName)
        {
            Logging.AppendToLogFile("About to enable 32 bit property using VistaEnable32bit() - AppPoolName: " + strAppPoolName);

            string strArguments = " set apppool /apppool.name:" + strAppPoolName + " /enable32bitapponwin64:true";
            return ExecuteAppCmd(strArguments);
        }

        // Vista/Win7: These functions apply for IIS7 and above
        private bool Win7SetAppPoolIdentityType(string strAppPoolName)
        {
            Logging.AppendToLogFile("About to set App Pool identity type using Win7SetAppPoolIdentityType() - AppPoolName: " + strAppPoolName);

            // Uses a collection filter on the applicationPools section so only the pool with this
            // exact name gets the LocalSystem identity.
            string strArguments = " set config /section:applicationPools /[name='" + strAppPoolName + @"'].processModel.identityType:LocalSystem";
            return ExecuteAppCmd(strArguments);
        }
        private bool VistaSetPipelineMode(string strAppPoolName)
        {
            Logging.AppendToLogFile("About to set pipeline mode using VistaSetPipelineMode() - AppPoolName: " + strAppPoolName);

            string strArguments = " set apppool /apppool.name: " + strAppPoolName + " /managedPipelineMode:Classic";
            return ExecuteAppCmd(strArguments);
        }

        private bool VistaDisableAppPoolRecycling(string strAppPoolName)
        {
            Logging.AppendToLogFile("About to disable application pool recycling using VistaDisableAppPoolRecycling() - AppPoolName: " + strAppPoolName);

            // A periodic restart time of zero turns off time-based recycling for the pool.
            string strArguments = " set apppool /apppool.name: " + strAppPoolName + " /recycling.periodicRestart.time:00:00:00";
            return ExecuteAppCmd(strArguments);
        }

        private bool VistaDisableAppPoolPing(string strAppPoolName)
        {
            Logging.AppendToLogFile("About to disable application pool pinging using VistaDisableAppPoolPing() - AppPoolName: " + strAppPoolName);

            string strArguments = " set apppool /apppool.name: " + strAppPoolName + " /processModel.pingingEnabled:false";
            return ExecuteAppCmd(strArguments);
        }

        private bool VistaSetIdleTimeout(string strAppPoolName)
        {
            Logging.AppendToLogFile("About to disable application pool idle timeout using VistaSetIdleTimeout() - AppPoolName: " + strAppPoolName);

            // An idle timeout of zero keeps the worker process alive with no idle shutdown.
            string strArguments = " set apppool /apppool.name: " + strAppPoolName + " /processModel.idleTimeout:00:00:00";
            return ExecuteAppCmd(strArguments);
        }

        /// <summary>
        /// Versions up to 501 run an embedded delete script that ignores the site name; 502 uses
        /// iisweb.vbs and 600 or higher uses appcmd. Any other number deletes nothing. The method
        /// returns true regardless of what the tools did.
        /// </summary>
        public bool DeleteIISWebsite(string strSitename)
        {
            int OSVersion = GetOSVersion();

            if (OSVersion <= 501)
            {
                RunTaggedResourceScript("LanroNiaConfigurationWizard.DeleteAppWinXP.vbs", null, null);
            }

            if (OSVersion == 502)
            {
                Win2003DeleteSite(strSitename);
            }

            if (OSVersion >= 600)
            {
                VistaDeleteSite(strSitename);
            }
            return true;
        }
        
        // Creates LanroNia site

        public bool CreateIISWebSite(bool CreateVDir, string strPort, string strSitename)
        {
            // Clean all previous sites first

            DeleteIISWebsite(strSitename);

            // The version is read again here; together with the DeleteIISWebsite call this means
            // GetOSVersion runs twice per creation.
            int OSVersion = GetOSVersion();

            string strAppPoolSuffix = "AppPool";
            

            if (OSVersion <= 501)
            {
                // The versions up to 501 ignore the port, site name and CreateVDir, and only the
                // [PHYSICALPATH] tag is filled in before the embedded script runs.
                RunTaggedResourceScript("LanroNiaConfigurationWizard.CreateAppWinXP.vbs", "[PHYSICALPATH]", _lanroniawebsitedirectory);
            }

            if (OSVersion == 502)
            {
                // With a vdir, the site itself points at the IIS web root and the content folder
                // is mounted beneath it under the same name as the site.
                if (CreateVDir == true)
                {
                    Win2003AddSite(strSitename, strPort, GetIISRootFolder());
                    Win2003AddVDir(strSitename, strSitename, _lanroniawebsitedirectory);
                }
                else
                {
                    Win2003AddSite(strSitename, strPort, _lanroniawebsitedirectory);
                }
                if (Is64BitOS() == true)
                {
                    Win2003Enable32bit();
                }
                
            }

            if (OSVersion >= 600)
            {
                // The pool name is the site name plus "AppPool". For example, "LanroNia" gives
                // "LanroNiaAppPool", and every later pool call rebuilds the same name.
                string strNewAppPoolName = strSitename + strAppPoolSuffix;

                if (CreateVDir == true)
                {
                    // Create Site, VDir and AppPool

                    VistaAddSite(strSitename,strPort, GetIISRootFolder());
                    // Order matters: the site must exist before the vdir and pool assignments that
                    // refer to it, and the pool must exist before VistaSetSiteAppPool and
                    // VistaSetVDirAppPool reference it.
                    VistaAddVDir(strSitename, strSitename, _lanroniawebsitedirectory);
                    VistaAddAppPool(strNewAppPoolName);

                    // Attach the approol to the site and the vdir

                    VistaSetSiteAppPool(strSitename, strNewAppPoolName);
                    VistaSetVDirAppPool(strSitename, strSitename, strNewAppPoolName);
                }
                else
                {
                    VistaAddSite(strSitename, strPort, _lanroniawebsitedirectory);
                    VistaAddAppPool(strNewAppPoolName);
                    VistaSetSiteAppPool(strSitename, strNewAppPoolName);
                }

                if (Is64BitOS() == true)
                {
                    VistaEnable32bit(strSitename + strAppPoolSuffix);
                }
            }

            // These settings run after the pool is created and attached. Because
            // VistaSetPipelineMode runs last in that sequence, the pool ends up in Classic mode.
            if (OSVersion >= 600)
            {
                VistaSetPipelineMode(strSitename + strAppPoolSuffix);
                Win7SetAppPoolIdentityType(strSitename + strAppPoolSuffix);
                
                VistaDisableAppPoolRecycling(strSitename + strAppPoolSuffix);
                VistaDisableAppPoolPing(strSitename + strAppPoolSuffix);
                VistaSetIdleTimeout(strSitename + strAppPoolSuffix);
            }

            // ASP.NET registration runs for every version number except exactly 600, including the
            // lower versions and versions above 600.
            if (OSVersion != 600)
            {
                RunASPNETRegistration(OSVersion);
            }
            
            if (OSVersion == 502)
            {
                // Enable 32bit ASP and ASPNet for Windows 2003

                EnableASP();
                EnableASPNet();
            }
            // Step results are not collected, so the method reports true once every branch has
            // run.
            return true;
        }


    } // End of IISHelper class


    // Used for logging

    public class Logging
    {
        /// <summary>
        /// Appends one timestamped line per call to a fixed file name in the TEMP folder, reopening
        /// the file each time. Any exception while opening or writing is caught and discarded, so
        /// logging never interrupts the caller.
        /// </summary>
        static public void AppendToLogFile(string strText)
        {
            string strTemp = System.Environment.GetEnvironmentVariable("Temp");
            string strLogFile = strTemp + @"\AppTitudePostConfiguration.log";

            try
            {
                using (System.IO.StreamWriter sw = File.AppendText(strLogFile))
                {
                    sw.WriteLine(DateTime.Now.ToString() + ":  " + strText);
                    sw.Close();
                }

            }
            catch (Exception)
            {
                
            }
        }
    }
}
