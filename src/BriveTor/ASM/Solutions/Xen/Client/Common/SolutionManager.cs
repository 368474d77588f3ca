/*
 * Works with the solutions of one template. It loads all of them through XenUpgradeUtilities with
 * a SolutionDataRetriever, deletes a solution along with its platforms, and writes a config back.
 * A write stores a Solution record plus two settings that hold the current platforms and the
 * target platform as serialized text. Exceptions in delete and update are caught and shown in
 * ErrorForm rather than rethrown, so callers get no failure signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.WizardFramework.Controls;
using BriveTor.ASM.Solutions.Xen.Client.Common;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class SolutionManager
    {
        public SolutionManager(ISolutionTemplate solutionTemplate  ){
            _solutionTemplate = solutionTemplate;
        }

        internal List<SolutionConfig> GetSolutionConfigs()
        {
            // Rereads on every call and replaces the cached list with the new result.
            _solutionConfigs = ASM.Solutions.XenUpgrade.Common.XenUpgradeUtilities.ReadAllSolutions(new ASM.Solutions.Xen.Client.Common.SolutionDataRetriever(_solutionTemplate.AnalysisDataPovider), _solutionTemplate);
            return _solutionConfigs;
        }

        public void DeleteSolution(SolutionConfig data)
        {
            try
            {
                // The platforms are deleted before the solution. If one deletion throws, the
                // remaining platforms and the solution itself stay in place and the error is
                // shown.
                data.CurrentPlatforms.ToList().ForEach(p=>{
                    PlatformManager.DeletePlatform(p.Identifier);
                });
                ASM.Common.Facades.Facades.SolutionFacade.DeleteSolution(data.Identifier);
            }
            catch (Exception ex)
            {
                ErrorForm.Show( ex.Message, "");
            }
        }

        public static void  UpdateSolution(SolutionConfig data)
        {
            try
            {
                Solution s = new Solution();
                s.Description = data.Description;
                s.Name = data.Name;
                s.Identifier = data.Identifier;
                // The stored numeric Id is looked up by identifier because the update call takes a
                // Solution carrying it, so the solution must already exist.
                s.Id = ASM.Common.Facades.Facades.SolutionFacade.GetSolution(data.Identifier).Id;
                ASM.Common.Facades.Facades.SolutionFacade.UpdateSolution(s);

                List<SolutionSetting> ss = new List<SolutionSetting>();
                string serialised = Serialise(data.CurrentPlatforms);
                // All current platforms go into one XML setting, and the target platform is stored
                // separately through its own Serialise method.
                ss.Add(new SolutionSetting() { Name = "Platform.Serialized", Value = serialised });
                ss.Add(new SolutionSetting() { Name = "TargetPlatform.Serialized", Value = data.TargetPlatform.Serialise() });
                // The settings are written after the solution record has been updated, so a
                // failure here leaves the record changed but the settings not.
                ASM.Common.Facades.Facades.SolutionFacade.CreateSolutionSettings(data.Identifier, ss.ToArray());

            }
            catch (Exception ex)
            {
                ErrorForm.Show(ex.Message, "");
            }

        }

        /// <summary>
        /// Serializes the whole platform list with XmlSerializer into a string; any serializer
        /// exception passes up to the caller's catch.
        /// </summary>
        private static string Serialise(List<SolutionPlatform> currentPlatforms)
        {
            string serialised = null;
            XmlSerializer serializer = new XmlSerializer(typeof(List<SolutionPlatform>));
            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(textWriter))
                {
                    serializer.Serialize(writer, currentPlatforms);
                    serialised = textWriter.ToString();
                }
            }
            return serialised;
        }

        /// <summary>
        /// Supplies the analysis data provider and selects which solutions GetSolutionConfigs
        /// reads.
        /// </summary>
        ISolutionTemplate _solutionTemplate;

        /// <summary>
        /// Holds the list from the latest GetSolutionConfigs call.
        /// </summary>
        List<SolutionConfig> _solutionConfigs;
    }
}
