/*
 * Defines a solution client for the XenDesktop 7 Adoption template on top of the shared Xen client
 * base. The constructor sets the template's name, id, description and analysis data provider.
 * Enable computes licensing once and caches it. The other overrides supply the single report
 * entry, the configuration wizards and a solution manager bound to this client.
 */
namespace BriveTor.ASM.Solutions.XenMigration.Client
{
    using System.Collections.Generic;

    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.Extensions;
    using BriveTor.ASM.Common.Reporting;
    using BriveTor.ASM.Solutions.Xen.Client.Common;
    using BriveTor.ASM.Solutions.Xen.Client.Common.Configuration;
    using BriveTor.ASM.Solutions.XenUpgrade.Common;

    public class XenMigrationClient : XenClientCommon
        {
            public XenMigrationClient()
                : base()
            {
                this.Name = "XenDesktop 7 Adoption";
                this.Id = "82FFC917-916A-4F48-95FB-314FCBE3BC84";
                this.Description = "Select this template if you are moving from an environment that is not XenApp or XenDesktop to a one that is.";
                this.AnalysisDataPovider = new XenMigrationAnalysisDataProvider();
            }
            
            public override bool Enable
            {
                get
                {
                    // A null _enable means licensing has not been checked yet; once it is set,
                    // later reads skip the licence lookups.
                    if (this._enable != null)
                    {
                        return (bool)this._enable;
                    }

                    // All three modules must be licensed; && stops at the first unlicensed one, so
                    // later modules are not queried.
                    _enable = this.Data.IsModuleLicensed(BriveTor.ASM.Solutions.Xen.Client.Common.Configuration.RuleModule.XenMigration)
                        && this.Data.IsModuleLicensed(BriveTor.ASM.Solutions.Xen.Client.Common.Configuration.RuleModule.XenUpgrade)
                        && this.Data.IsModuleLicensed(BriveTor.ASM.Solutions.Xen.Client.Common.Configuration.RuleModule.XenAppAdoption);

                    return (bool)this._enable; 
                }
            }
            
            public override List<CoreReportData> GetReportsData(ISolution solution)
            {
                var reports = new List<CoreReportData>();

                // Exactly one report is returned, keyed to the calling solution's Identifier.
                reports.Add(new CoreReportData(ReportType.XenMigrationADOPTIONReport, solution.Identifier, "XenDesktop Adoption Report", "XenMigrationReport"));

                return reports;
            }

            protected override ConfigurationWizard GetConfigurationWizard(ConfigurationWizardMode mode, SolutionConfig solutionConfig)
            {
                XenMigrationConfigurationWizard wizard = new XenMigrationConfigurationWizard(this, solutionConfig, mode);

                return wizard;
            }

			/// <summary>
			/// Unlike the protected overload, this one also passes the platform to the wizard.
			/// </summary>
			public override ConfigurationWizard GetConfigurationWizard(ConfigurationWizardMode mode, SolutionConfig solutionConfig, SolutionPlatform solutionPlatform)
			{
				return new BriveTor.ASM.Solutions.Xen.Client.Common.Configuration.XenMigrationConfigurationWizard(this, solutionConfig, solutionPlatform, mode);
			}

            protected override void InitSolutionManager()
            {
                // The manager receives this client, so it can reach the client's members.
                this._solutionManager = new SolutionManager(this);
            }
        }
    }   
