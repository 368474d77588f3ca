/*
 * Lets the scripting host read and change settings kept in the user profile singleton, and save an
 * application report. The web timeout and the report save delay are stored as strings, written
 * back with a default when blank, then parsed. Report saving wraps the single application id and
 * module in arrays and hands them to ReportHelper along with the profile's session, temp location
 * and the web service base URL.
 */
using System;
using System.Collections.Generic;
using BriveTor.LanroNia.Scripting;
using TaskManager.Tasks;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.Client.Reporting;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Automation
{
    class ScriptingCallback : MarshalByRefObject, ILanroNiaFunctions
    {
        #region IASMFunctions Members

        public int GetWebTimeoutSetting()
        {
            String wt = BriveTor.ASM.Profiles.UserProfile.Instance.GetUserSetting("WebBrowserTimeout");
            if (wt.Trim() == "") 
            {
                // A blank setting is written back as "10", so later reads and the user's settings
                // both see it.
                wt = "10";
                UserProfile.Instance.SetUserSetting("WebBrowserTimeout", wt);
            }

            // Int32.Parse throws on a non-numeric stored value.
            return Int32.Parse(wt);
        }

        public void SaveApplicationReport(int app_sid, string outputfilename, string resolution, string module)
        {
            // The setting counts minutes, so a stored "10" gives a ten-minute timeout.
            SaveApplicationReport(app_sid, outputfilename, resolution, module, TimeSpan.FromMinutes(GetWebTimeoutSetting()));
        }

		public void SaveApplicationReport(int app_sid, string outputfilename, string resolution, string module, TimeSpan timeout)
		{
            
            // Slashes become underscores, so "a/b.pdf" is saved as "a_b.pdf".
            string filename = outputfilename.Replace("/", "_");


            string wt = UserProfile.Instance.GetUserSetting("ReportSaveDelay");
            if (wt.Trim() == "")
            {
                wt = "3000";
                UserProfile.Instance.SetUserSetting("ReportSaveDelay", wt);
            }
            int delay;
            // A stored value that is not numeric falls back to 3000 ms for this call only, and the
            // setting is not rewritten.
            if (!Int32.TryParse(wt, out delay))
            {
                delay = 3000;
            }

            ReportHelper.SaveApplicationReport(UserProfile.Instance.Session, WebServiceFactory.WebServicesBaseUrl, UserProfile.Instance.FilesTempLocation, new int[] { app_sid }, null, null, filename, resolution, new string[] { module }, timeout, TimeSpan.FromMilliseconds(delay));

		}

		public List<VMExecutionProfile> GetExecutionProfiles()
		{
			return BriveTor.ASM.Profiles.UserProfile.Instance.PersistentData.ExecutionProfiles;
		}

        public Boolean IsProductionManagerEnabled()
        {
            return UserProfile.Instance.IsProductionManagerEnabled();
        }
        #endregion

    }
}
