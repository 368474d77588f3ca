/*
 * Loads the effort calculator settings for one module from its stored setting/value rows and turns
 * them into a typed settings object. GetEffortCalculatorSettings runs the lookup on the
 * Transaction property, so Transaction must be assigned first. It then builds a dictionary of the
 * rows and passes it to BindEffortCalculatorSettings, which parses each named entry into a
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForwardPathSharedOutput;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;

using EffortCalculatorSettings = ForwardPathSharedOutput.EffortCalculatorSettings;

namespace BriveTor.ASM.BusinessLogic
{
    public class ForwardPathHost : IForwardPathHost
    {
        /// <summary>
        /// Supplies the database context for GetEffortCalculatorSettings and must be set before
        /// that call.
        /// </summary>
        public BriveTor.ASM.Common.BusinessLogic.Transaction Transaction { get; set; }

        /// <summary>
        /// Gets the Migration Effort Calculator settings for the given module.
        /// </summary>
        /// <param name="moduleIdentifier">The module identifier.</param>
        /// <returns></returns>
        public EffortCalculatorSettings GetEffortCalculatorSettings(string moduleIdentifier)
        {
            // Starts from a default-constructed object, so a module with no setting rows gets this
            // unbound object back instead of an error.
            var settings = new EffortCalculatorSettings();
            var result = asm_rule_module_setting.GetModuleSettings(Transaction, moduleIdentifier);
            if (result.Rows.Count > 0)
            {
                // Setting names are matched case-insensitively, so two rows whose names differ
                // only by case make ToDictionary throw an ArgumentException; a DBNull in either
                // column fails the string cast.
                IDictionary<string, string> settingsDictionary = result.Rows.Cast<System.Data.DataRow>()
                    .Select(
                        row => 
                            new KeyValuePair<string, string>((string)row["setting"], (string)row["value"]))
                    .ToDictionary(e => e.Key, e => e.Value, StringComparer.OrdinalIgnoreCase);
                BindEffortCalculatorSettings(settings, settingsDictionary);
            }
            return settings;
        }

        /// <summary>
        /// Every key read here is required: a missing key throws KeyNotFoundException and a
        /// non-numeric value throws FormatException, so one bad row fails the whole load with no
        /// partial result. The dictionary keys differ from the property names, for example
        /// "PortfolioAppsCount" feeds AppsInPortfolio, so renaming a setting row means changing the
        /// key string here.
        /// </summary>
        private void BindEffortCalculatorSettings(EffortCalculatorSettings result, IDictionary<string, string> settings)
        {
            result.CustomerName = settings["ClientName"];
            result.AppsInPortfolio = int.Parse(settings["PortfolioAppsCount"]);
            result.Currency = settings["Currency"];
            result.WorkingDaysInMonth = int.Parse(settings["WorkingDayPerMonth"]);
            result.WorkingHoursInDay = int.Parse(settings["WorkingHoursPerDay"]);
            result.SmokeTestingHours = int.Parse(settings["TimeSmokeTesting"]);
            result.AppsWithIssuesPercent = int.Parse(settings["PercentAppsWithIssues"]);
            result.AppsExceptionsPercent = int.Parse(settings["PercentAppsExceptions"]);
            result.IdentifyAndFixHours = int.Parse(settings["TimeToIdentityAndFix"]);
            result.MsiPercent = int.Parse(settings["PercentMSI"]);
            result.LicenseCost = int.Parse(settings["LicenseCost"]);
            // This is the only setting parsed as a double, so it accepts a fractional value such
            // as "1.5"; all the others must be whole numbers for int.Parse.
            result.AppStagingHours = double.Parse(settings["TimeStaging"]);
            result.RemediationTeamSize = int.Parse(settings["SizeRemediationTeam"]);
            result.TestingStagingTeamSize = int.Parse(settings["SizeTestingStagingTeam"]);
            result.RemediatorCostPerDay = int.Parse(settings["CostRemediatorPerDay"]);
            result.TesterStagerCostPerDay = int.Parse(settings["CostTesterStagerPerDay"]);
            result.ProjectManagerCostPerDay = int.Parse(settings["CostProjectManagerPerDay"]);
            result.SimpleAppTestingHours = int.Parse(settings["TimeTestingSimple"]);
            result.NormalAppTestingHours = int.Parse(settings["TimeTestingNormal"]);
            result.ComplexAppTestingHours = int.Parse(settings["TimeTestingComplex"]);
            result.SimpleAppEasyRemediationHours = int.Parse(settings["TimeRemediationEasySimple"]);
            result.NormalAppEasyRemediationHours = int.Parse(settings["TimeRemediationEasyNormal"]);
            result.ComplexAppEasyRemediationHours = int.Parse(settings["TimeRemediationEasyComplex"]);
            result.SimpleAppMediumRemediationHours = int.Parse(settings["TimeRemediationMediumSimple"]);
            result.NormalAppMediumRemediationHours = int.Parse(settings["TimeRemediationMediumNormal"]);
            result.ComplexAppMediumRemediationHours = int.Parse(settings["TimeRemediationMediumComplex"]);
            result.SimpleAppHardRemediationHours = int.Parse(settings["TimeRemediationHardSimple"]);
            result.NormalAppHardRemediationHours = int.Parse(settings["TimeRemediationHardNormal"]);
            result.ComplexAppHardRemediationHours = int.Parse(settings["TimeRemediationHardComplex"]);
        }
    }
}
