/*
 * Holds the inputs of an effort calculator and moves them to and from a flat dictionary of
 * strings. Each input has a key in Settings, and all keys share one dotted prefix. Build looks up
 * each key and parses its text into the matching int or double property; ToSettings writes each
 * property back as text under the same key. Default supplies a full set of starting values, and
 * SettingsName lists all 29 keys so callers can see which entries a dictionary must hold before
 * calling Build. Adding an input means adding a key and a property, plus a line in each of Build,
 * ToSettings, Default and SettingsName.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.Reporting
{
    /// <summary>
    /// Key names for the dictionary that Build reads and ToSettings writes. The class has no access
    /// modifier, so it is internal to the assembly, and outside code sees the keys only through
    /// EffortCalculatorVariables.SettingsName.
    /// </summary>
    class Settings
    {
        public static readonly string ClientNameSetting                 = @"BriveTor.ASM.EffortCalculator.ClientName";
        public static readonly string PortfolioAppsCountSetting         = @"BriveTor.ASM.EffortCalculator.PortfolioAppsCount";
        public static readonly string CurrencySetting                   = @"BriveTor.ASM.EffortCalculator.Currency";
        public static readonly string WorkingDayPerMonthSetting         = @"BriveTor.ASM.EffortCalculator.WorkingDayPerMonth";
        public static readonly string WorkingHoursPerDaySetting         = @"BriveTor.ASM.EffortCalculator.WorkingHoursPerDay";
        public static readonly string PercentMSISetting                 = @"BriveTor.ASM.EffortCalculator.PercentMSI";
        public static readonly string LicenseCostSetting                = @"BriveTor.ASM.EffortCalculator.LicenseCost";
        public static readonly string TimeSmokeTestingSetting           = @"BriveTor.ASM.EffortCalculator.TimeSmokeTesting";
        public static readonly string PercentAppsWithIssuesSetting      = @"BriveTor.ASM.EffortCalculator.PercentAppsWithIssues";
        public static readonly string PercentAppsExceptionsSetting      = @"BriveTor.ASM.EffortCalculator.PercentAppsExceptions";
        public static readonly string TimeToIdentityAndFixSetting       = @"BriveTor.ASM.EffortCalculator.TimeToIdentityAndFix";
        public static readonly string TimeStagingSetting                = @"BriveTor.ASM.EffortCalculator.TimeStaging";
        public static readonly string SizeRemediationTeamSetting        = @"BriveTor.ASM.EffortCalculator.SizeRemediationTeam";
        public static readonly string SizeTestingStagingTeamSetting     = @"BriveTor.ASM.EffortCalculator.SizeTestingStagingTeam";
        public static readonly string CostRemediatorPerDaySetting       = @"BriveTor.ASM.EffortCalculator.CostRemediatorPerDay";
        public static readonly string CostTesterStagerPerDaySetting     = @"BriveTor.ASM.EffortCalculator.CostTesterStagerPerDay";
        public static readonly string CostProjectManagerPerDaySetting   = @"BriveTor.ASM.EffortCalculator.CostProjectManagerPerDay";

        /// <summary>
        /// The testing and remediation times map to int properties, so their stored text must be a
        /// whole number.
        /// </summary>
        public static readonly string TimeTestingSimpleSetting          = @"BriveTor.ASM.EffortCalculator.TimeTestingSimple";
        public static readonly string TimeTestingNormalSetting          = @"BriveTor.ASM.EffortCalculator.TimeTestingNormal";
        public static readonly string TimeTestingComplexSetting         = @"BriveTor.ASM.EffortCalculator.TimeTestingComplex";

        /// <summary>
        /// Nine keys, one for each pairing of Easy, Medium or Hard with Simple, Normal or Complex.
        /// </summary>
        public static readonly string TimeRemediationEasySimpleSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationEasySimple";
        public static readonly string TimeRemediationEasyNormalSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationEasyNormal";
        public static readonly string TimeRemediationEasyComplexSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationEasyComplex";
        public static readonly string TimeRemediationMediumSimpleSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationMediumSimple";
        public static readonly string TimeRemediationMediumNormalSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationMediumNormal";
        public static readonly string TimeRemediationMediumComplexSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationMediumComplex";
        public static readonly string TimeRemediationHardSimpleSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationHardSimple";
        public static readonly string TimeRemediationHardNormalSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationHardNormal";
        public static readonly string TimeRemediationHardComplexSetting = @"BriveTor.ASM.EffortCalculator.TimeRemediationHardComplex";
    }

    /// <summary>
    /// Plain container with public setters and no validation: any number may be set to zero or a
    /// negative value, and ClientName and Currency may be null.
    /// </summary>
    public class EffortCalculatorVariables
    {
        /// <summary>
        /// Every key in Settings must be present. The indexer throws KeyNotFoundException for a
        /// missing key, and int.Parse or double.Parse throw FormatException or OverflowException
        /// for bad text. Any of these, or a null dictionary, stops the build at that line, and the
        /// partly filled object is discarded rather than returned.
        /// </summary>
        public static EffortCalculatorVariables Build(IDictionary<string,string> settings)
        {
            var temp = new EffortCalculatorVariables();
            try
            {
                temp.ClientName = settings[Settings.ClientNameSetting];
                // int.Parse accepts only whole numbers, so stored text of 2.5 fails here, while
                // the same text would parse for a double property such as WorkingDayPerMonth.
                temp.PortfolioAppsCount = int.Parse(settings[Settings.PortfolioAppsCountSetting]);
                temp.Currency = settings[Settings.CurrencySetting];
                // Parsing without a format provider uses the current culture, and ToSettings also
                // formats with the current culture; text written under one culture, such as 7,5
                // with a comma decimal, may fail or read as a different number under another.
                temp.WorkingDayPerMonth = double.Parse(settings[Settings.WorkingDayPerMonthSetting]);
                temp.WorkingHoursPerDay = double.Parse(settings[Settings.WorkingHoursPerDaySetting]);
                temp.TimeSmokeTesting = double.Parse(settings[Settings.TimeSmokeTestingSetting]);
                temp.PercentAppsExceptions = int.Parse(settings[Settings.PercentAppsExceptionsSetting]);
                temp.PercentAppsWithIssues = int.Parse(settings[Settings.PercentAppsWithIssuesSetting]);
                temp.TimeToIdentityAndFix = double.Parse(settings[Settings.TimeToIdentityAndFixSetting]);
                temp.PercentMSI = int.Parse(settings[Settings.PercentMSISetting]);
                temp.LicenseCost = int.Parse(settings[Settings.LicenseCostSetting]);
                temp.TimeStaging = double.Parse(settings[Settings.TimeStagingSetting]);
                temp.SizeRemediationTeam = int.Parse(settings[Settings.SizeRemediationTeamSetting]);
                temp.SizeTestingStagingTeam = int.Parse(settings[Settings.SizeTestingStagingTeamSetting]);
                temp.CostRemediatorPerDay = int.Parse(settings[Settings.CostRemediatorPerDaySetting]);
                temp.CostTesterStagerPerDay = int.Parse(settings[Settings.CostTesterStagerPerDaySetting]);
                temp.CostProjectManagerPerDay = int.Parse(settings[Settings.CostProjectManagerPerDaySetting]);

                // Each key is looked up by name, so the order of these reads does not matter, and
                // it differs from the order in SettingsName.
                temp.TimeRemediationEasySimple = int.Parse(settings[Settings.TimeRemediationEasySimpleSetting]);
                temp.TimeRemediationEasyNormal = int.Parse(settings[Settings.TimeRemediationEasyNormalSetting]);
                temp.TimeRemediationEasyComplex = int.Parse(settings[Settings.TimeRemediationEasyComplexSetting]);
                temp.TimeRemediationMediumSimple = int.Parse(settings[Settings.TimeRemediationMediumSimpleSetting]);
                temp.TimeRemediationMediumNormal = int.Parse(settings[Settings.TimeRemediationMediumNormalSetting]);
                temp.TimeRemediationMediumComplex = int.Parse(settings[Settings.TimeRemediationMediumComplexSetting]);
                temp.TimeRemediationHardSimple = int.Parse(settings[Settings.TimeRemediationHardSimpleSetting]);
                temp.TimeRemediationHardNormal = int.Parse(settings[Settings.TimeRemediationHardNormalSetting]);
                temp.TimeRemediationHardComplex = int.Parse(settings[Settings.TimeRemediationHardComplexSetting]);

                temp.TimeTestingSimple = int.Parse(settings[Settings.TimeTestingSimpleSetting]);
                temp.TimeTestingNormal = int.Parse(settings[Settings.TimeTestingNormalSetting]);
                temp.TimeTestingComplex = int.Parse(settings[Settings.TimeTestingComplexSetting]);
            }
            catch (Exception e)
            {
                // The caller receives a new plain Exception carrying only this fixed text; the
                // original exception's message goes to Logger.Error, and its type and stack are
                // not passed on.
                var message = "There was an error building effort calculator variables";
                Logger.Error("%s due to %s", message, e.Message);
                throw new Exception(message + "See event log.");
            }
            return temp;
        }

        /// <summary>
        /// Returns a new dictionary on every call and writes all 29 keys, so passing the result
        /// back into Build never fails for a missing key. A null ClientName or Currency is stored
        /// as a null value, and Build assigns it back unchanged.
        /// </summary>
        public IDictionary<string,string> ToSettings()
        {
            var temp = new Dictionary<string,string>();
            temp[Settings.ClientNameSetting] = ClientName;
            temp[Settings.PortfolioAppsCountSetting] = PortfolioAppsCount.ToString();
            temp[Settings.CurrencySetting] = Currency;
            // A whole double such as 20 is written as 20 with no decimal part, and double.Parse in
            // Build reads it back as 20.
            temp[Settings.WorkingDayPerMonthSetting] = WorkingDayPerMonth.ToString();
            temp[Settings.WorkingHoursPerDaySetting] = WorkingHoursPerDay.ToString();
            temp[Settings.TimeSmokeTestingSetting] = TimeSmokeTesting.ToString();
            temp[Settings.PercentAppsExceptionsSetting] = PercentAppsExceptions.ToString();
            temp[Settings.PercentAppsWithIssuesSetting] = PercentAppsWithIssues.ToString();
            temp[Settings.TimeToIdentityAndFixSetting] = TimeToIdentityAndFix.ToString();
            temp[Settings.PercentMSISetting] = PercentMSI.ToString();
            temp[Settings.LicenseCostSetting] = LicenseCost.ToString();
            temp[Settings.TimeStagingSetting] = TimeStaging.ToString();
            temp[Settings.SizeRemediationTeamSetting] = SizeRemediationTeam.ToString();
            temp[Settings.SizeTestingStagingTeamSetting] = SizeTestingStagingTeam.ToString();
            temp[Settings.CostRemediatorPerDaySetting] = CostRemediatorPerDay.ToString();
            temp[Settings.CostTesterStagerPerDaySetting] = CostTesterStagerPerDay.ToString();
            temp[Settings.CostProjectManagerPerDaySetting] = CostProjectManagerPerDay.ToString();


            temp[Settings.TimeRemediationEasySimpleSetting] = TimeRemediationEasySimple.ToString();
            temp[Settings.TimeRemediationEasyNormalSetting] = TimeRemediationEasyNormal.ToString();
            temp[Settings.TimeRemediationEasyComplexSetting] = TimeRemediationEasyComplex.ToString();
            temp[Settings.TimeRemediationMediumSimpleSetting] = TimeRemediationMediumSimple.ToString();
            temp[Settings.TimeRemediationMediumNormalSetting] = TimeRemediationMediumNormal.ToString();
            temp[Settings.TimeRemediationMediumComplexSetting] = TimeRemediationMediumComplex.ToString();
            temp[Settings.TimeRemediationHardSimpleSetting] = TimeRemediationHardSimple.ToString();
            temp[Settings.TimeRemediationHardNormalSetting] = TimeRemediationHardNormal.ToString();
            temp[Settings.TimeRemediationHardComplexSetting] = TimeRemediationHardComplex.ToString();

            temp[Settings.TimeTestingSimpleSetting] = TimeTestingSimple.ToString();
            temp[Settings.TimeTestingNormalSetting] = TimeTestingNormal.ToString();
            temp[Settings.TimeTestingComplexSetting] = TimeTestingComplex.ToString();
            return temp;
        }

        /// <summary>
        /// Returns a new instance on each call, so callers can change it without affecting later
        /// calls. The values form a complete set that ToSettings can write out and Build can read
        /// back.
        /// </summary>
        public static EffortCalculatorVariables Default()
        {
            // The remediation times rise with both difficulty and complexity: Easy gives 1, 2 and
            // 4, Medium gives 2, 6 and 8, and Hard gives 4, 8 and 24 for Simple, Normal and
            // Complex.
            var temp = new EffortCalculatorVariables
                {
                    ClientName = "Obrotro Customer" ,
                    PortfolioAppsCount = 1,
                    Currency = "USD",
                    WorkingDayPerMonth = 20,
                    WorkingHoursPerDay = 8, 
                    TimeSmokeTesting = 4, 
                    PercentAppsExceptions = 10,
                    PercentAppsWithIssues = 35, 
                    TimeToIdentityAndFix = 24, 
                    PercentMSI = 60, 
                    LicenseCost = 0,
                    TimeStaging = 1, 
                    SizeRemediationTeam = 3, 
                    SizeTestingStagingTeam = 5,
                    CostRemediatorPerDay = 400,
                    CostTesterStagerPerDay = 200,
                    CostProjectManagerPerDay = 600,
                    
                    TimeRemediationEasySimple = 1,
                    TimeRemediationEasyNormal = 2,
                    TimeRemediationEasyComplex = 4,
                    TimeRemediationMediumSimple = 2,
                    TimeRemediationMediumNormal = 6,
                    TimeRemediationMediumComplex = 8,
                    TimeRemediationHardSimple = 4,
                    TimeRemediationHardNormal = 8,
                    TimeRemediationHardComplex = 24,

                    TimeTestingSimple = 1, 
                    TimeTestingNormal = 2,
                    TimeTestingComplex = 4
                };
            return temp;
        }

        /// <summary>
        /// These properties are declared in roughly the reverse of the order Build fills them. Only
        /// the key names in Build and ToSettings tie a property to its dictionary entry, so
        /// declaration order has no effect.
        /// </summary>
        public int TimeTestingComplex { get; set; }
        public int TimeTestingNormal { get; set; }
        public int TimeTestingSimple { get; set; }
        public int TimeRemediationHardComplex { get; set; }
        public int TimeRemediationHardNormal { get; set; }
        public int TimeRemediationHardSimple { get; set; }
        public int TimeRemediationMediumComplex { get; set; }
        public int TimeRemediationMediumNormal { get; set; }
        public int TimeRemediationMediumSimple { get; set; }
        public int TimeRemediationEasyComplex { get; set; }
        public int TimeRemediationEasyNormal { get; set; }
        public int TimeRemediationEasySimple { get; set; }
        public int CostProjectManagerPerDay { get; set; }
        public int CostTesterStagerPerDay { get; set; }
        public int CostRemediatorPerDay { get; set; }
        public int SizeTestingStagingTeam { get; set; }
        public int SizeRemediationTeam { get; set; }
        /// <summary>
        /// WorkingDayPerMonth, WorkingHoursPerDay, TimeSmokeTesting, TimeToIdentityAndFix and
        /// TimeStaging are the only double inputs, and every other number is an int. The
        /// percentages are whole numbers with no range check, so a value of 150 is accepted.
        /// </summary>
        public double TimeStaging { get; set; }
        public int LicenseCost { get; set; }
        public int PercentMSI { get; set; }
        public double TimeToIdentityAndFix { get; set; }
        public int PercentAppsWithIssues { get; set; }
        public int PercentAppsExceptions { get; set; }
        public double TimeSmokeTesting { get; set; }
        public double WorkingHoursPerDay { get; set;  }
        public double WorkingDayPerMonth { get; set; }
        public string Currency { get; set; }
        public int PortfolioAppsCount { get; set; }
        public string ClientName { get; set; }

        /// <summary>
        /// Builds a new array on every read, so a caller that changes the returned array does not
        /// change later results. The array holds the same 29 keys that Build reads and ToSettings
        /// writes.
        /// </summary>
        public static string[] SettingsName
        {
            get
            {
                return new string[] {   Settings.ClientNameSetting,
                                        Settings.PortfolioAppsCountSetting,
                                        Settings.CurrencySetting, 
                                        Settings.WorkingDayPerMonthSetting, 
                                        Settings.WorkingHoursPerDaySetting, 
                                        Settings.PercentMSISetting, 
                                        Settings.LicenseCostSetting, 
                                        Settings.TimeSmokeTestingSetting, 
                                        Settings.PercentAppsWithIssuesSetting, 
                                        Settings.PercentAppsExceptionsSetting, 
                                        Settings.TimeToIdentityAndFixSetting, 
                                        Settings.TimeStagingSetting, 
                                        Settings.SizeRemediationTeamSetting, 
                                        Settings.SizeTestingStagingTeamSetting,
                                        Settings.CostRemediatorPerDaySetting,
                                        Settings.CostTesterStagerPerDaySetting,
                                        Settings.CostProjectManagerPerDaySetting, 
                                        
                                        Settings.TimeTestingSimpleSetting, 
                                        Settings.TimeTestingNormalSetting,
                                        Settings.TimeTestingComplexSetting,
                                        Settings.TimeRemediationEasySimpleSetting, 
                                        Settings.TimeRemediationEasyNormalSetting, 
                                        Settings.TimeRemediationEasyComplexSetting, 
                                        Settings.TimeRemediationMediumSimpleSetting, 
                                        Settings.TimeRemediationMediumNormalSetting,
                                        Settings.TimeRemediationMediumComplexSetting, 
                                        Settings.TimeRemediationHardSimpleSetting, 
                                        Settings.TimeRemediationHardNormalSetting,
                                        Settings.TimeRemediationHardComplexSetting 
                                        
                                    };
            }
        }
    }
}
