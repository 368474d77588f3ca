/*
 * Maps each CONFIG_WIZARD_OPTION to the ordered list of wizard pages the configuration wizard
 * walks through for that task. GetConfigPagePath covers the task options. GetConfigDefaultPagePath
 * gives a starting path for three options. GetExistingConfigDefaultPagePath gives a starting path
 * that always begins with WelcomePage(true, true). Every call constructs new page objects, so two
 * callers never share page instances or any state those pages hold. Most multi-page paths end with
 * SystemCheck followed by Progress. An option a switch does not handle yields an empty list, or
 * only the welcome page in the third method.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common;
using ZenraDex.Pages;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace ZenraDex.Classes
{
    /// <summary>
    /// Has no fields, so its methods keep no state between calls and can be called in any order.
    /// </summary>
    public static class Paths
    {
        #region GetPath

        /// <summary>
        /// The list order is the page order handed to the wizard, so reordering entries changes the
        /// flow for that task. Options stacked on one case share an identical path.
        /// </summary>
        public static List<WizardPageBase> GetConfigPagePath(CONFIG_WIZARD_OPTION option)
        {
            // Returned only when option matches none of the cases below, giving an empty path.
            List<WizardPageBase> ret = new List<WizardPageBase>();
            switch (option)
            {
                // Web server setup is a single page with no check or progress step after it.
                case CONFIG_WIZARD_OPTION.WEB_SERVER:
                    return
                        new List<WizardPageBase>
                            {
                                new WebServerPage()
                            };
                // FULL and NEWDB_LICENSE produce the same four pages: a new database, the license,
                // then the SystemCheck and Progress pair.
                case CONFIG_WIZARD_OPTION.FULL:
                case CONFIG_WIZARD_OPTION.NEWDB_LICENSE:
                    return
                        new List<WizardPageBase>
                            {
                                new DbNewPage(),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // These two options stop after DbNewPage. Unlike the FULL path, they add no
                // license, check or progress page.
                case CONFIG_WIZARD_OPTION.NEWDB:
                case CONFIG_WIZARD_OPTION.NEWDB_CONNECTION:
                    return
                        new List<WizardPageBase>
                            {
                                new DbNewPage()
                            };
                // Starts with ImpersonationPage(false). The EDIT_CREDENTIALS path further down
                // passes true instead, and the argument is the only difference between those two
                // uses of the page.
                case CONFIG_WIZARD_OPTION.WEB_LICENSE:
                case CONFIG_WIZARD_OPTION.WEB_CONNECTION:
                    return
                        new List<WizardPageBase>
                            {
                                new ImpersonationPage(false),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // The license-only path is LicensePage followed by the usual check and progress
                // steps.
                case CONFIG_WIZARD_OPTION.LICENSE:
                case CONFIG_WIZARD_OPTION.EDIT_LICENSE:
                    return
                        new List<WizardPageBase>
                            {
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // Connection editing puts ClientConnectionPage in place of the license page, ahead
                // of the check and progress steps.
                case CONFIG_WIZARD_OPTION.EDIT_CONNECTION:
                    return
                        new List<WizardPageBase>
                            {
                                new ClientConnectionPage(),                                  
                                new SystemCheck(),
                                new Progress()
                            };
                // The same single ExistingConfigurationPage that GetExistingConfigDefaultPagePath
                // appends after its welcome page for WEB_SERVER.
                case CONFIG_WIZARD_OPTION.UPDATE_MODE_RERUN:
                    return
                        new List<WizardPageBase>
                            {
                                new ExistingConfigurationPage()
                            };
                // EDIT_CONFIGURATION and EDIT_CONNECTION_DB both open EditConfigurationPage on its
                // own.
                case CONFIG_WIZARD_OPTION.EDIT_CONFIGURATION:
                case CONFIG_WIZARD_OPTION.EDIT_CONNECTION_DB:
                    return
                        new List<WizardPageBase>
                            {
                                new EditConfigurationPage()
                            };
                case CONFIG_WIZARD_OPTION.EDIT_WEBSITE:
                    return
                        new List<WizardPageBase>
                            {
                                new WebsiteNewPage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // The existing-instance page comes before the new-instance page, and both come
                // before the check and progress steps.
                case CONFIG_WIZARD_OPTION.NEWDB_NEWINSTANCE:
                    return
                        new List<WizardPageBase>
                            {
                                new SiteInstanceExistingPage(),
                                new SiteInstanceNewPage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // WebsiteExistingPage gets true here. The ASM_OLDWEB, OLDDB_OLDWEB_OLDMONITOR and
                // OLDWEB_OLDMONITOR paths pass false.
                case CONFIG_WIZARD_OPTION.NEWDB_NEWWEB:
                    return
                        new List<WizardPageBase>
                            {
                                new WebsiteExistingPage(true),
                                new WebsiteNewPage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // The website page comes before the database page here. ASM_OLDWEB below reverses
                // this, putting DbNewPage ahead of WebsiteExistingPage(false).
                case CONFIG_WIZARD_OPTION.ASM_NEWWEB:
                    return
                        new List<WizardPageBase>
                            {
                                new WebsiteNewPage(),
                                new DbNewPage(),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                case CONFIG_WIZARD_OPTION.ASM_OLDWEB:
                    return
                        new List<WizardPageBase>
                            {
                                new DbNewPage(),
                                new WebsiteExistingPage(false),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // Gives the same single-page result as NEWDB but is handled as its own case.
                case CONFIG_WIZARD_OPTION.NEWDB_OLDWEB_OLDMONITOR:
                    return
                        new List<WizardPageBase>
                            {
                                new DbNewPage()
                            };
                // Matches the OLDWEB_OLDMONITOR path below, with ImpersonationPage(false) placed
                // in front.
                case CONFIG_WIZARD_OPTION.OLDDB_OLDWEB_OLDMONITOR:
                    return
                        new List<WizardPageBase>
                            {
                                new ImpersonationPage(false),
                                new WebsiteExistingPage(false),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                case CONFIG_WIZARD_OPTION.OLDWEB_OLDMONITOR:
                    return
                        new List<WizardPageBase>
                            {
                                new WebsiteExistingPage(false),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // DbFindPage appears only in this path.
                case CONFIG_WIZARD_OPTION.NEWDB_NEWCONNECTION:
                    return
                        new List<WizardPageBase>
                            {
                                new DbFindPage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // DbExistingPage comes first, then ImpersonationPage(true), then the check and
                // progress steps. EDIT_CREDENTIALS shares this path.
                case CONFIG_WIZARD_OPTION.OLDDB_NEWCONNECTION:
                case CONFIG_WIZARD_OPTION.EDIT_CREDENTIALS:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage(),
                                new ImpersonationPage(true),                                
                                new SystemCheck(),
                                new Progress()
                            };
                case CONFIG_WIZARD_OPTION.UPGRADE_CONFIGURATION:
                    return new List<WizardPageBase>
                               {
                                   new UpgradeConfigurationPage()
                               };
                // Differs from UPGRADE_LICENSE below only in that this DbExistingPage keeps
                // IsUpgrade at whatever the page's default is.
                case CONFIG_WIZARD_OPTION.UPGRADE_LICENSE_DB:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage(),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // The DbExistingPage is kept in a local variable so IsUpgrade can be set to true
                // before it is added. Otherwise the four pages match UPGRADE_LICENSE_DB.
                case CONFIG_WIZARD_OPTION.UPGRADE_LICENSE:
                    {
                        List<WizardPageBase> list = new List<WizardPageBase>();
                        DbExistingPage page = new DbExistingPage();
                        page.IsUpgrade = true;
                        list.Add(page);
                        list.Add(new LicensePage());

                        list.Add(new SystemCheck());
                        list.Add(new Progress());
                        return list;
                    }
                // Only the check and progress steps, with no database or license page in front of
                // them.
                case CONFIG_WIZARD_OPTION.WEB_UPGRADE_LICENSE:
                    return
                        new List<WizardPageBase>
                            {
                                new SystemCheck(),
                                new Progress()
                            };
                // The text passed to DbExistingPage differs per task. ACTIVATE, ADVANCED_LICENSING
                // and INSPECT_LICENSE use the same page with their own text.
                case CONFIG_WIZARD_OPTION.UPGRADE_LICENSE_WITHDB:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage("Select the database of the license to upgrade."),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                case CONFIG_WIZARD_OPTION.DIAGNOSTICS:
                    return
                        new List<WizardPageBase>
                            {
                                new DiagnosticsPage()
                            };
                case CONFIG_WIZARD_OPTION.MANAGE_LICENSES:
                    return
                        new List<WizardPageBase>
                            {
                                new LicenseManagementPage()
                            };
                case CONFIG_WIZARD_OPTION.ACTIVATE:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage("Select the database of the license to activate."),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // ADVANCED_LICENSING and INSPECT_LICENSE end on their own license page, with no
                // SystemCheck or Progress step.
                case CONFIG_WIZARD_OPTION.ADVANCED_LICENSING:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage("Select the database for advanced licensing."),
                                new LicenseAdvancedPage()
                            };
                case CONFIG_WIZARD_OPTION.INSPECT_LICENSE:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage("Select a database to inspect its license."),
                                new LicenseInspectPage()
                            };
                // LICENSE_TRANSFER is a single page. The export and import variants below each
                // pair a details page with an action page, and none of the three adds check or
                // progress steps.
                case CONFIG_WIZARD_OPTION.LICENSE_TRANSFER:
                    return new List<WizardPageBase>
                               {
                                   new LicenseTransferPage()
                               };
                case CONFIG_WIZARD_OPTION.LICENSE_TRANSFER_EXPORT:
                    return new List<WizardPageBase>
                               {
                                   new LicenseTransferDetailsPage(),
                                   new LicenseExportPage()
                               };
                case CONFIG_WIZARD_OPTION.LICENSE_TRANSFER_IMPORT:
                    return new List<WizardPageBase>
                               {
                                   new LicenseTransferImportDetailsPage(),
                                   new LicenseImportPage()
                               };
                // Unlike the transfer paths above, this path ends with the check and progress
                // steps.
                case CONFIG_WIZARD_OPTION.REIMPORT_DELETED_LICENCE:
                    return new List<WizardPageBase>
                               {
                                   new LicenseImportReallocatePage(),
                                   new SystemCheck(),
                                   new Progress()
                               };
            }

            // Reached for any option without a case, and returns the empty list created at the
            // start.
            return ret;
        }

        /// <summary>
        /// Handles only WEB_SERVER, UPGRADE_LICENSE and MANAGE_LICENSES. Every other option yields
        /// an empty list.
        /// </summary>
        public static List<WizardPageBase> GetConfigDefaultPagePath(CONFIG_WIZARD_OPTION option)
        {
            List<WizardPageBase> ret = new List<WizardPageBase>();
            switch (option)
            {
                // Same as the WEB_SERVER task path, with WelcomePage(false, false) shown first.
                case CONFIG_WIZARD_OPTION.WEB_SERVER:
                    return
                        new List<WizardPageBase>
                            {
                                new WelcomePage(false, false),
                                new WebServerPage()
                            };
                // Same four pages as the UPGRADE_LICENSE task path, except that IsUpgrade is not
                // set on DbExistingPage here.
                case CONFIG_WIZARD_OPTION.UPGRADE_LICENSE:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage(),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
                // MANAGE_LICENSES gives database selection, license, check and progress here.
                // GetConfigPagePath and GetExistingConfigDefaultPagePath give
                // LicenseManagementPage for the same option.
                case CONFIG_WIZARD_OPTION.MANAGE_LICENSES:
                    return
                        new List<WizardPageBase>
                            {
                                new DbExistingPage("Select the database of the license to activate."),
                                new LicensePage(),
                                new SystemCheck(),
                                new Progress()
                            };
            }

            return ret;
        }

        /// <summary>
        /// The list always holds WelcomePage(true, true) first. The switch appends task pages after
        /// it, and an unlisted option returns that one page alone.
        /// </summary>
        public static List<WizardPageBase> GetExistingConfigDefaultPagePath(CONFIG_WIZARD_OPTION option)
        {
            List<WizardPageBase> ret = new List<WizardPageBase>
                                       {
                                           new WelcomePage(true, true)
                                       };
            switch (option)
            {
                case CONFIG_WIZARD_OPTION.WEB_SERVER:
                    // WEB_SERVER yields two pages: WelcomePage(true, true), then
                    // ExistingConfigurationPage.
                    ret.Add(new ExistingConfigurationPage());
                    break;
                case CONFIG_WIZARD_OPTION.UPGRADE_LICENSE:
                    // Appends the four upgrade pages, again without setting IsUpgrade, for a
                    // five-page path.
                    ret.Add(new DbExistingPage());
                    ret.Add(new LicensePage());
                    ret.Add(new SystemCheck());
                    ret.Add(new Progress());
                    break;
                case CONFIG_WIZARD_OPTION.MANAGE_LICENSES:
                    // MANAGE_LICENSES yields the welcome page followed by LicenseManagementPage.
                    ret.Add(new LicenseManagementPage());

                    break;
            }

            return ret;
        }

        #endregion
    }  
}
