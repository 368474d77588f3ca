/*
 * Finds or creates report customisation profiles on the report customisation service.
 * GetCustomisation reads the profiles and returns the first whose name and module identifier both
 * match. When none does, it creates a default profile on the server, so a miss leads to a create
 * call rather than a null result from the lookup itself.
 */
using System;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.WebFacades
{
    public class CustomisationFacade : BaseFacade
    {
        public static ReportCustomisation GetDefaultCustomisation(string identifier)
        {
            return GetCustomisation(identifier, "Default Profile");
        }

        public static ReportCustomisation GetCustomisation(string module_id, string name)
        {
            // The list is filtered here, on the client, by name and module id, and each lookup
            // fetches it again.
            ReportCustomisation[] customisations = ReadReportCustomisation(new int[] { });
            foreach (ReportCustomisation c in customisations)
            {
                // Stored names are the profile name, a space and the module id.
                // GetDefaultCustomisation("M1") looks for "Default Profile M1" with
                // RuleModuleIdentifier "M1", which is exactly the name CreateDefaultCustomisation
                // assigns, so later lookups find a profile created here.
                if ((c.Name == name + " " + module_id) && (module_id == c.RuleModuleIdentifier))
                {
                    return c;
                }
            }
            // None exists, we make one
            ReportCustomisation result = new ReportCustomisation();
            
            // create a new default customisation
            result = CreateDefaultCustomisation(module_id);

            return result;
        }

        public static ReportCustomisation CreateReportCustomisation(ReportCustomisation customisation)
        {
            try
            {
                return WebServiceFactory.ASMReportCustomisation.Create(BaseFacade.Token, customisation);
            }
            catch (Exception)
            {
                throw;
            }
            return null;
        }

        public static ReportCustomisation CreateDefaultCustomisation(string module_id)
        {
            ReportCustomisation customisation = new ReportCustomisation();
            customisation.RuleModuleIdentifier = module_id;
            customisation.Name = "Default Profile " + module_id;
            customisation.Description = "Default Profile";
            // An empty array rather than null is sent, so the new profile starts with no rule
            // customisations.
            customisation.RuleCustomisations = new RuleCustomisation[0];

            // The object returned by the service replaces the local one, so the caller gets the
            // server's copy, including the Id that ReportFacade passes to the extractor.
            customisation = CreateReportCustomisation(customisation);
            return customisation;
        }

        public static ReportCustomisation[] ReadReportCustomisation(int[] ids)
        {
            try
            {
                return WebServiceFactory.ASMReportCustomisation.Read(BaseFacade.Token, ids);
            }
            catch (Exception)
            {
                throw;
            }
            return null;
        }
    }
}
