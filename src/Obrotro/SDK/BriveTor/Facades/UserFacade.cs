/*
 * Runs per-user server calls for a Server, passing its LogonToken to services taken from its
 * ServiceFactory. Each method catches SoapException, hands it to
 * XMLExceptionWrapper.unwrap_and_throw and then rethrows it. GetExecutionProfiles asks
 * PlatformFacade whether the production manager is enabled. Only in that case does it read a user
 * setting holding an XML list of execution profiles, deserialize it and drop names ending in "*".
 * An empty result falls back to ExecutionProfilesEditor defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebServices;
using TaskManager.Tasks;

namespace Obrotro.SDK.BriveTor.Facades
{
    internal class UserFacade
    {
        public UserFacade(Server server)
        {
            this.server = server;
        }

        public Server server
        {
            get;
            set;
        }

        internal VMConfiguration[] GetVMConfigurations()
        {
            try
            {
                return this.server.ServiceFactory.VMConfigurationService.RetrieveUserVMConfigurations(this.server.LogonToken);            
            }
            catch (SoapException se)
            {
                XMLExceptionWrapper.unwrap_and_throw(se);
                // Rethrows the original exception if the unwrap call returns instead of throwing.
                throw;
            }
        }

        internal List<VMExecutionProfile> GetExecutionProfiles()
        {
            try
            {
                bool isprodmgr = new PlatformFacade(server).IsProductionManagerEnabled;

                List<VMExecutionProfile> executionProfiles = new List<VMExecutionProfile>();
                if (isprodmgr)
                {
                    var settings = server.ServiceFactory.UserService.ReadSettings(server.LogonToken, new string[] { PreferenceKeys.PREFKEY_IMPORTNONMSIEXECUTIONPROFILES });
                    string preferenceProfiles = string.Empty;

                    // Only one key is requested, so only the first setting returned is used.
                    if (settings.Any())
                    {
                        preferenceProfiles = settings[0].Value;
                    }

                    if (!String.IsNullOrEmpty(preferenceProfiles)) //read content found in the preferences first
                    {
                        XmlSerializer serializer = new XmlSerializer(executionProfiles.GetType());
                        using (StringReader reader = new StringReader(preferenceProfiles))
                        {
                            executionProfiles = (List<VMExecutionProfile>)serializer.Deserialize(reader);
                        }

                        ////Hide profiles ending in "*"
                        for (int i = 0; i < executionProfiles.Count; i++)
                        {
                            if (executionProfiles[i].Name.EndsWith("*", StringComparison.Ordinal))
                            {
                                // Decrementing i re-checks the slot that the next item shifts
                                // into: for A*, B*, C, index 0 removes A*, then removes B*,
                                // leaving C.
                                executionProfiles.RemoveAt(i--);
                            }
                        }                        
                    }
                }

                // Defaults also apply when the feature is off, when the setting is empty, or when
                // every stored profile was hidden.
                if (executionProfiles == null || executionProfiles.Count == 0) //otherwise load the defaults
                {
                    executionProfiles = ExecutionProfilesEditor.GetDefaultExecutionProfiles(isprodmgr);
                }

                return executionProfiles;
            }
            catch (SoapException se)
            {
                XMLExceptionWrapper.unwrap_and_throw(se);
                throw;
            }
        }
    }
}
