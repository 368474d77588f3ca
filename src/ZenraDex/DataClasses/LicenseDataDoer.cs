/*
 * Carries out the licensing step of a wizard. Run picks one of four paths from the configured
 * licensing action and reports progress through UpdateLicenseEvent. The license-file and automatic
 * paths first load the database and server settings from the IIS site's web.config. They then
 * record which entitlements the license server already grants and store the server's remoting XML
 * and an encrypted client id in the product settings tables. After adding a license file or
 * activating, they compare entitlements with that snapshot, assign newly covered installed
 * applications, and reset IIS. ReadOnlyClientId lets the license client decode the client id kept
 * in the database without ever writing it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;
using Transaction = BriveTor.ASM.DataLayer.BaseLayer.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;
using ASM = BriveTor.ASM;

namespace ZenraDex.DataClasses
{
    /// <summary>
    /// Holds the configuration passed in at construction and exposes the outcome through State,
    /// Message and EntitlementsNotAutoLicensed once Run has finished.
    /// </summary>
    public sealed class LicenseDataDoer : IDataDoer
    {
        /// <summary>
        /// Raised synchronously with a progress text at each stage; every raise checks for null
        /// first, so running with no subscriber is allowed.
        /// </summary>
        public event UpdateEventHandler UpdateLicenseEvent;
        /// <summary>
        /// The Message is used to pass back information about the
        /// progress of the DataDoer.
        /// </summary>
        public String Message { get; set; }
        /// <summary>
        /// The details of the message which was returned.
        /// </summary>
        public String MessageDetails { get; set; }

        /// <summary>
        /// State of the datadoer.
        /// </summary>
        public STATE State { get; set; }

        /// <summary>
        /// To get the total number of tasks in this title page.
        /// </summary>
        public int NumberOfTasks
        {
            get
            {
                // The count equals the progress events raised on a path that completes without
                // error. The file and automatic paths each raise "Activating the license",
                // "Auto-unlocking the applications" and "Refreshing the reporting repository",
                // while the evaluation and already-licensed paths raise one message each.
                switch (_cfg.License.Action)
                {
                    case ASM.Common.LicenseConfig.LicensingAction.GetAutomatically:
                        return 3;
                    case ASM.Common.LicenseConfig.LicensingAction.LicenseFile:
                        return 3;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// License selects the path and supplies the server endpoints; Database identifies the SQL
        /// Server database the settings are read from and written to.
        /// </summary>
        private ConfigurationData _cfg;
        public LicenseDataDoer(ConfigurationData cfg)
        {
            _cfg = cfg;
            // Stays NotRun until Run completes; an exception from Run leaves it unchanged.
            State = STATE.NotRun;

        }
        /// <summary>
        /// Performs no checks and always returns true; it only clears Message so text from an
        /// earlier attempt is not shown again.
        /// </summary>
        public bool ValidateData()
        {
            //clean up old exceptions/warnings
            Message = null;
            return true;
        }

        public void Run()
        {
            // Cleared first so that a path never reaching AutoLicenseApplications leaves null
            // rather than a list from an earlier run; only that method assigns a new list.
            EntitlementsNotAutoLicensed = null;

            switch (_cfg.License.Action)
            {
                case ASM.Common.LicenseConfig.LicensingAction.AlreadyLicensed:
                    // Nothing to do.
                    if (UpdateLicenseEvent != null)
                        UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs("Licensing complete"));
                    break;
                case ASM.Common.LicenseConfig.LicensingAction.Evaluation:
                    AddEvaluationFile();
                    break;
                case ASM.Common.LicenseConfig.LicensingAction.LicenseFile:
                    AddLicenseFile();
                    break;
                case ASM.Common.LicenseConfig.LicensingAction.GetAutomatically:
                    ActivateAgainstPlatinum();
                    break;
                default:
                    // Any action value outside the four handled ones stops the run here, before
                    // State changes.
                    throw new ApplicationException("Unexpected action specified");
            }
            // Reached only when the chosen path returned normally; exceptions from any path
            // propagate to the caller.
            State = STATE.Success;
        }

        /// <summary>
        /// Automatic activation path: snapshot the current entitlements, activate through the
        /// license server, then auto-license against the snapshot and reset IIS.
        /// </summary>
        private void ActivateAgainstPlatinum()
        {
            if (UpdateLicenseEvent != null)
                UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs("Activating the license"));

            // Init the DBConfigurations
            InitDB();

            DBConfiguration dbcfg = new DBConfiguration(_cfg.Database);

            // Get the list of unexpired entitlements, if any. The license controls 
            // are not active at this point.
            ASM.Licensing.Client.LicenseEntitlement[] unexpired_entitlements_before_putting_files ={};
            string encrypted_client_id = null;
            // Any failure while reading the stored settings or querying the server is ignored. The
            // snapshot then stays empty, and encrypted_client_id keeps whatever was read, possibly
            // null. An empty snapshot makes every entitlement with a nonzero limit count as new in
            // AutoLicenseApplications.
            try
            {
                string remoting_xml;
                GetDBLicensingInfo(_cfg.Database, out remoting_xml, out encrypted_client_id);

                // The wrapper only keeps the text; decoding happens when the license client calls
                // Read on it.
                ReadOnlyClientId client_id = new ReadOnlyClientId(encrypted_client_id);
                var client = new ASM.Licensing.Client.LicenseClient(_cfg.License.LicenseServerName, _cfg.License.LicenseServerPort, client_id, false);
                unexpired_entitlements_before_putting_files = client.UnexpiredEntitlements();
            }
            catch {}

            // Passes the id read above, which may be null when nothing was stored or the read
            // failed; the overload hands it on to GetClientId.
            ActivateAgainstPlatinum(encrypted_client_id);

            try
            {
                // Auto-license any apps that have become licensed.
                // This might throw DBRequiresUpgradeException, see below.
                AutoLicenseApplications(unexpired_entitlements_before_putting_files);
            }
            catch (DBRequiresUpgradeException) {
                // Make sure the wizard updates the text of the last page.
                if (UpdateLicenseEvent != null) UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs(""));
            }

            // Perform an IISReset
            int major_version, minor_version;
            // Runs the reset only when IIS is detected on the machine.
            if (ASM.SystemCheck.IIS.IsIISInstalled(out major_version, out minor_version))
                ASM.SystemCheck.IIS.PerformIISReset();
        }

        /// <summary>
        /// Performs the activation in two transactions. The first stores the remoting XML and
        /// commits on its own, so that setting stays saved even if the second transaction fails.
        /// </summary>
        private void ActivateAgainstPlatinum(string encrypted_client_id)
        {
            DBConfiguration dbcfg = new DBConfiguration(_cfg.Database);

            // Because the LanroNia product might have been 
            // installed before the update to this product type we might not 
            // find the new table. 
            //
            // However... DON'T CATCH this possible error because we should not 
            // continue if this is not the case.
            using (var tr = new Transaction(dbcfg))
            {
                tr.BeginTran(true);
                StoreRemotingConfig(tr);
                tr.CommitTran();
            }

            using (var tr = new Transaction(dbcfg))
            {
                tr.BeginTran(false);
                ASM.Common.BusinessLogic.LicenseManagerClient client = ASM_TestLicenseGui.LicenseManager.Connect(dbcfg,
                    _cfg.License.LicenseServerName, _cfg.License.LicenseServerPort.ToString());

                ASM.Licensing.Server.ClientId client_id;
                string my_encrypted_client_id = null;
                try
                {
                    // Returns the ClientId to use and, through the out argument, an encrypted id
                    // to persist. When that comes back null, nothing is stored and the existing
                    // setting is kept.
                    client_id = ASM_TestLicenseGui.LicenseManager.GetClientId(client, encrypted_client_id, false, out my_encrypted_client_id);
                    if (my_encrypted_client_id != null) StoreProductSetting(tr, "LicenseServerClientId", my_encrypted_client_id);
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                    // A CryptographicException is reported as the database belonging to another
                    // license server, naming the database and instance; the second transaction is
                    // then not committed.
                    throw new ApplicationException(string.Format("The database '{0}' on '{1}' has already been assigned to a different license server.",
                        dbcfg.ASMDatabase, dbcfg.ServerInstance));
                }           

                // Activation uses the separately configured Platinum server name and port, while
                // the connection above uses the license server endpoint.
                client.ActivateForPlatinumLicense(client_id, _cfg.License.PlatinumServerName, _cfg.License.PlatinumServerPort);

                // Writes the remoting XML again inside the same transaction as the client id, so
                // both settings commit together.
                StoreRemotingConfig(tr);

                tr.CommitTran();
            }
        }

        /// <summary>
        /// Adds a license file to the license server and writes the 
        /// server name and port number into the database.
        /// </summary>
        private void AddLicenseFile(ASM.Licensing.Server.FileData license_file, bool evaluation_file, string encrypted_client_id)
        {
            // Follows the same two-transaction sequence as the activation overload but ends by
            // uploading a single file; evaluation_file is passed straight through to the server
            // call.
            DBConfiguration dbcfg = new DBConfiguration(_cfg.Database);

            // Because the LanroNia product might have been 
            // installed before the update to this product type we might not 
            // find the new table. 
            //
            // However... DON'T CATCH this possible error because we should not 
            // continue if this is not the case.
            using (var tr = new Transaction(dbcfg))
            {
                tr.BeginTran(true);
                StoreRemotingConfig(tr);
                tr.CommitTran();
            }

            using (var tr = new Transaction(dbcfg))
            {
                tr.BeginTran(false);
                ASM.Common.BusinessLogic.LicenseManagerClient client = ASM_TestLicenseGui.LicenseManager.Connect(dbcfg,
                    _cfg.License.LicenseServerName, _cfg.License.LicenseServerPort.ToString());

                ASM.Licensing.Server.ClientId client_id;
                string my_encrypted_client_id = null;
                try
                {
                    client_id = ASM_TestLicenseGui.LicenseManager.GetClientId(client, encrypted_client_id, false, out my_encrypted_client_id);
                    if (my_encrypted_client_id != null) StoreProductSetting(tr, "LicenseServerClientId", my_encrypted_client_id);
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                    throw new ApplicationException(string.Format("The database '{0}' on '{1}' has already been assigned to a different license server.",
                        dbcfg.ASMDatabase, dbcfg.ServerInstance));
                }                

                // The server call takes an array, so the single file is wrapped in a one-element
                // array.
                ASM.Licensing.Server.FileData[] license_file_array = new ASM.Licensing.Server.FileData[] { license_file };
                client.AddObrotroLicenseFiles(license_file_array, evaluation_file, client_id);

                StoreRemotingConfig(tr);

                tr.CommitTran();
            }
        }

        /// <summary>
        /// Builds the remoting configuration from the template and saves it under the
        /// LicenseServerRemotingXml setting, replacing any earlier value.
        /// </summary>
        private void StoreRemotingConfig(Transaction tr)
        {
            // string.Format fills the {0} and {1} placeholders, so the template must contain no
            // other braces.
            string remoting_xml = @"<?xml version='1.0' encoding='UTF-16' ?>
<configuration>
<system.runtime.remoting>
<application name='ASM_LicenseServer'>
<client url='tcp://{0}:{1}'>
    <!--<wellknown type='BriveTor.ASM.Licensing.Server.ILicenseServer, ASM_LicenseServerInterfaces'
                url='tcp://{0}:{1}/ASM_LicenseServer.soap' />-->
</client>
</application>
</system.runtime.remoting>
</configuration>
";
            remoting_xml = string.Format(remoting_xml, _cfg.License.LicenseServerName, _cfg.License.LicenseServerPort.ToString());
            StoreProductSetting(tr, "LicenseServerRemotingXml", remoting_xml);
        }

        /// <summary>
        /// Replaces one product setting inside the caller's transaction; nothing is committed here.
        /// </summary>
        private void StoreProductSetting(Transaction tr, string name, string value)
        {
            // There's no guarantee to be a unique row in the setting table in lanroNia.
            var cmd = tr.CreateCommand();

            // Create the setting and retrieve the id.
            cmd.CommandText =
@"declare @setting_id int
select @setting_id = [setting_id] from [dbo].[prod_setting] where [setting] = @setting_name

if @setting_id is NULL INSERT INTO [dbo].[prod_setting] ([setting]) VALUES (@setting_name)
select @setting_id = [setting_id] from [dbo].[prod_setting] where [setting] = @setting_name

declare @product_id int
select @product_id = [product_id] from [dbo].[prod_product] where [name] = N'lanroNia'


delete pps from [dbo].[prod_product_setting] pps
inner join [dbo].[prod_setting] ps on pps.[setting_id] = ps.[setting_id]
where ps.[setting] = @setting_name

insert into [dbo].[prod_product_setting] ([product_id], [setting_id], [value]) VALUES(@product_id, @setting_id, @setting_value)";
            // Values go in as parameters, so setting names and XML containing quotes reach the
            // script unchanged.
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@setting_value", value));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@setting_name", name));
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// License-file path: read the file, snapshot the entitlements, upload the file, then
        /// auto-license and reset IIS, mirroring the automatic path.
        /// </summary>
        private void AddLicenseFile()
        {
            if (UpdateLicenseEvent != null)
                UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs("Activating the license"));

            byte[] license_file_data;
            try
            {
                // Reads the whole file into memory before any database work, so a missing or
                // unreadable file stops the run before anything is stored.
                license_file_data = System.IO.File.ReadAllBytes(_cfg.License.LicenseFilename);
            }
            catch (Exception e)
            {
                // Rewraps any read error with the configured path and the original message; the
                // inner exception is not attached.
                throw new ApplicationException(string.Format("Failed to read the license file {0} due to error: {1}", _cfg.License.LicenseFilename, e.Message));
            }

            ASM.Licensing.Server.FileData license_file = new ASM.Licensing.Server.FileData();
            // Only the file name without directories is sent; a path such as C:\lic\site.lic
            // yields site.lic.
            license_file.Name = System.IO.Path.GetFileName(_cfg.License.LicenseFilename);
            license_file.Data = license_file_data;

            // Init the DBConfigurations
            InitDB();

            DBConfiguration dbcfg = new DBConfiguration(_cfg.Database);

            // Get the list of unexpired entitlements, if any. The license controls 
            // are not active at this point.
            ASM.Licensing.Client.LicenseEntitlement[] unexpired_entitlements_before_putting_files = {};
            string encrypted_client_id = null;
            // As in the automatic path, failures here are ignored and leave an empty snapshot.
            try
            {
                string remoting_xml;
                GetDBLicensingInfo(_cfg.Database, out remoting_xml, out encrypted_client_id);

                ReadOnlyClientId client_id = new ReadOnlyClientId(encrypted_client_id);
                var client = new ASM.Licensing.Client.LicenseClient(_cfg.License.LicenseServerName, _cfg.License.LicenseServerPort, client_id, false);
                unexpired_entitlements_before_putting_files = client.UnexpiredEntitlements();
            }
            catch {}

            // false marks the file as not being an evaluation license.
            AddLicenseFile(license_file, false, encrypted_client_id);


            try
            {
                // Auto-license any apps that have become licensed.
                // This might throw DBRequiresUpgradeException, see below.
                AutoLicenseApplications(unexpired_entitlements_before_putting_files);
            }
            catch (DBRequiresUpgradeException)
            {
                // Make sure the wizard updates the text of the last page.
                if (UpdateLicenseEvent != null) UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs(""));
            }

            // Perform an IISReset
            int major_version, minor_version;
            if (ASM.SystemCheck.IIS.IsIISInstalled(out major_version, out minor_version))
                ASM.SystemCheck.IIS.PerformIISReset();
        }

        /// <summary>
        /// Assigns installed applications to entitlements that are new, or whose usage limit is
        /// higher than in the snapshot, all in one short transaction. It also records modules whose
        /// free capacity is too small.
        /// </summary>
        private void AutoLicenseApplications(IEnumerable<ASM.Licensing.Client.LicenseEntitlement> unexpired_entitlements_before_addition)
        {
            if (UpdateLicenseEvent != null) UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs("Auto-unlocking the applications"));
            // A new list on each call, so after Run it lists only the modules skipped in this
            // pass.
            EntitlementsNotAutoLicensed = new List<string>();
            try
            {
                DBConfiguration dbcfg = new DBConfiguration(_cfg.Database);

                using (ServiceHelper helper = new ServiceHelper(dbcfg))
                {
                    helper.BeginShortTran();

                    // Get the applications that are installed.
                    List<ApplicationId> installed_apps = ASM.BusinessLogic.Application.GetAllApplicationsWithStickyId(helper.Transaction);

                    // Uses will be made complete by GetAllAppsWithStickyId, but
                    // the result of that is unused. Also, ACM doesn't need a "complete"
                    // ApplicationId to make a decision on whether an App
                    // should be auto-licensed.
                    ApplicationId.MakeComplete(helper.Transaction, installed_apps);

                    // Filled by DetermineApplicationLicenseStates and keyed by module name, since
                    // it is looked up with ent.Module below.
                    var processed_apps = new Dictionary<string, Dictionary<StickyApplicationId, Use>>();
                    var all_uses = Synchronisation.GetUses(helper.Transaction);
                    ASM.BusinessLogic.ProcessAplications.DetermineApplicationLicenseStates(all_uses, installed_apps, processed_apps);

                    var autolicense_uses = new List<Use>();

                    // Add Uses for entitlements that have become valid since before the license was added.
                    var client_id = new ASM.BusinessLogic.LicenseClientFactory().GetLicenseClient(helper.Transaction);

                    // The finally disposes the license client even when the entitlement queries
                    // throw.
                    try
                    {
                        //
                        // If the software has never been used with a retail license (e.g. an Evaluation license),
                        // then do NOT auto-license anything.
                        if (client_id.HasHadRetailEntitlements())
                        {
                            // Filter example: an entitlement for module M with limit 10 passes if
                            // M is absent from the snapshot or had limit 5 there. A snapshot limit
                            // of 10 excludes it, and an entitlement with limit 0 is always
                            // skipped.
                            foreach (var ent in
                                client_id.UnexpiredEntitlements().Where(
                                    ent => (ent.UsageLimit != 0 &&
                                    (unexpired_entitlements_before_addition.FirstOrDefault(pre_ent2 => pre_ent2.Module == ent.Module) == null ||
                                     unexpired_entitlements_before_addition.FirstOrDefault(pre_ent2 => pre_ent2.Module == ent.Module).UsageLimit < ent.UsageLimit))))
                            {
                                var apps_to_license = installed_apps;
                                Dictionary<StickyApplicationId, Use> apps_for_module = null;
                                // When the module has no processed entry, apps_for_module stays
                                // null and is passed on as null.
                                processed_apps.TryGetValue(ent.Module, out apps_for_module);
                                apps_to_license = ASM.BusinessLogic.ProcessAplications.GetApplicationsForLicensing(helper.Transaction, apps_for_module, installed_apps, ent, true);

                                // An empty candidate list neither records the module nor creates
                                // uses.
                                if (apps_to_license.Any())
                                {
                                    // Free capacity is limit minus current usage, floored at zero.
                                    // With limit 10 and 8 used, 2 seats are free: 3 candidates put
                                    // the module in EntitlementsNotAutoLicensed and none are
                                    // licensed, while 2 candidates are all licensed. With 7 used
                                    // of 5, the floor gives 0.
                                    if (apps_to_license.Count > Math.Max(0, ent.UsageLimit - ent.CurrentUsage))
                                    {
                                        EntitlementsNotAutoLicensed.Add(ent.Module);
                                    }
                                    else
                                    {
                                        foreach (ApplicationId app in apps_to_license)
                                        {
                                            // Each use links an application's sticky id to the
                                            // entitlement's module; uses are collected and written
                                            // in one call after all entitlements are checked.
                                            Use use = new Use
                                            {
                                                AppSID = (int)app.GetSticky(),
                                                ProductIdentifier = ent.Module
                                            };

                                            autolicense_uses.Add(use);
                                        }
                                    }
                                }
                            }
                        } // If client has had retail entitlements
                    }
                    finally
                    {
                        if (client_id != null) { client_id.Dispose(); }
                    }

                    // Skipped when nothing qualified, so the licensing call never receives an
                    // empty list.
                    if (autolicense_uses.Any())
                    {
                        ASM.BusinessLogic.Licensing.Use(helper.Transaction, autolicense_uses);
                    }

                    // Refresh the reports tables with the new license state.
                    if (UpdateLicenseEvent != null) UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs("Refreshing the reporting repository"));
                    // Reports are refreshed only for the sticky ids that received uses, acting as
                    // the user named Administrator.
                    if (autolicense_uses.Any())
                    {
                        var affected_applications = autolicense_uses.Select(use => use.AppSID).ToList();
                        var adminUser = new ASM.BusinessLogic.AuthenticatedUser().GetUser(helper.Transaction, "Administrator");
                        BriveTor.ASM.BusinessLogic.ReportingRepositoryAdmin reportingAdmin = new ASM.BusinessLogic.ReportingRepositoryAdmin(helper.Transaction, adminUser);
                        reportingAdmin.RefreshDueToApplicationChange(affected_applications, 
                            ASM.BusinessLogic.ReportingRepositoryAdmin.ReportQueries.ALL_QUERIES);
                    }
                    // Commits the uses and the report refresh together.
                    helper.CommitTran();
                }
            }
            catch (DBRequiresUpgradeException)
            {
                // Rethrown unchanged so the callers' catch for this type still matches; they then
                // raise an empty progress message.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is wrapped. Callers do not catch it, so it leaves Run before
                // State is set to Success.
                throw new Exception("Failed to auto-license applications. This is not a critical error.", e);
            }
        }

        /// <summary>
        /// Builds a ServerConfiguration from the appSettings of web.config in the given site folder
        /// and installs it as the process-wide singleton.
        /// </summary>
        private static void InitialiseServerConfiguration(string website_dir)
        {
            // Collects appSettings keys and values; a repeated key keeps its last value because
            // the indexer assignment overwrites.
            System.Collections.Specialized.NameValueCollection dummy_collection = new System.Collections.Specialized.NameValueCollection();

            // Load the web config
            string web_app_config = System.IO.Path.Combine(website_dir, "web.config");
            var xml_doc = new System.Xml.XmlDocument();
            xml_doc.Load(web_app_config);

            var xmlnsManager = new System.Xml.XmlNamespaceManager(xml_doc.NameTable);
            // Maps prefix x to the root element's namespace, so the XPath query matches whether or
            // not web.config declares a default namespace.
            xmlnsManager.AddNamespace("x", xml_doc.DocumentElement.NamespaceURI);

            // add web.config appSettings
            foreach (System.Xml.XmlElement node in xml_doc.SelectNodes("/x:configuration/x:appSettings/x:add", xmlnsManager))
                dummy_collection[node.GetAttribute("key")] = node.GetAttribute("value");
            {
                var server_config = new ASM.Common.ServerConfig(dummy_collection);

                {
                    var server_configuration = new ServerConfiguration(server_config);

                    Singleton<ServerConfiguration>.SetInstance(server_configuration);
                }
            }
        }

        /// <summary>
        /// This method installs the evaluation 
        /// to the license manager and updates the 
        /// database accordingly.
        /// </summary>
        private void AddEvaluationFile()
        {
            // Evaluation path: store the remoting XML, refuse if the database already has
            // entitlements, then upload the built-in trial file with the evaluation flag. No
            // snapshot, auto-licensing or IIS reset follows.
            if (UpdateLicenseEvent != null)
                UpdateLicenseEvent(this, new ASM.Common.WizardFramework.Classes.UpdateEventArgs("Activating the evaluation license"));

            // Init the DBConfigurations
            InitDB();

            DBConfiguration dbcfg = new DBConfiguration(_cfg.Database);

            using (var tr = new Transaction(dbcfg))
            {
                tr.BeginTran(false);
                StoreRemotingConfig(tr);
                tr.CommitTran();
            }

            string encrypted_client_id = null;
            using (var tr = new Transaction(dbcfg))
            {
                tr.BeginTran(false);

                string remoting_xml;
                // Reads through its own connection, not through tr, and sees the remoting setting
                // committed by the previous transaction.
                GetDBLicensingInfo(_cfg.Database, out remoting_xml, out encrypted_client_id);

                // With no stored client id, the entitlement check is skipped.
                if (!string.IsNullOrEmpty(encrypted_client_id))
                {
                    ReadOnlyClientId client_id = new ReadOnlyClientId(encrypted_client_id);
                    var client = new ASM.Licensing.Client.LicenseClient(_cfg.License.LicenseServerName, _cfg.License.LicenseServerPort, client_id, false);
                    // Any entitlement returned by AllEntitlements blocks the evaluation license
                    // and leaves the transaction uncommitted.
                    if (client.AllEntitlements().Length > 0) { throw new ApplicationException("This database is already licensed, and cannot use an evaluation license."); }
                }

                tr.CommitTran();
            }

            // Passes the id read above, or null when none was stored.
            AddLicenseFile(GetEvaluationLicense(), true, encrypted_client_id);
        }
        #region public static methods

        /// <summary>
        /// Initializes Database Configurations from the web.config in the 
        /// RegistrySetting.HTTP_IIS_APPLICATION_PATH
        /// </summary>
        public static void InitDB()
        {
            // The IIS application folder from the registry supplies both the database list and the
            // server settings.
            string iis_path = BriveTor.ASM.Common.Registry.LoadSetting(ASM.Common.Registry.RegistrySetting.HTTP_IIS_APPLICATION_PATH);
            var configuration = BriveTor.ASM.Common.WebConfig.WebConfig.LoadWebConfiguration(iis_path);
            var webconfig = BriveTor.ASM.Common.WebConfig.LanroNiaDatabasesConfiguration.LoadFromWebConfig(configuration);
            var dbConfigs = new BriveTor.ASM.Common.DBConfigurations(false);
            dbConfigs.Init(webconfig);
            // Replaces the process-wide DBConfigurations instance; InitDB runs before any
            // DBConfiguration is built on the run paths and in GetSADate.
            Singleton<BriveTor.ASM.Common.DBConfigurations>.SetInstance(dbConfigs);

            InitialiseServerConfiguration(iis_path);
        }
        /// <summary>
        /// Reads both licensing settings on a new connection outside any transaction. ExecuteScalar
        /// gives the first column of the first row, or null when there is none, and the as-cast
        /// turns a database NULL into null too, so either out value may be null.
        /// </summary>
        public static void GetDBLicensingInfo(DatabaseConfig db_doer, out string remoting_xml, out string client_id)
        {
            System.Data.SqlClient.SqlConnectionStringBuilder connection = db_doer.GetSQLConnectionStringBuilder();
            using (var conn = new System.Data.SqlClient.SqlConnection(connection.ConnectionString))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText =
@"select value from prod_product_setting pps
inner join prod_setting ps on pps.setting_id = ps.setting_id
where setting = N'LicenseServerRemotingXml'";
                remoting_xml = cmd.ExecuteScalar() as string;

                cmd.CommandText =
    @"select value from prod_product_setting pps
inner join prod_setting ps on pps.setting_id = ps.setting_id
where setting = N'LicenseServerClientId'";
                client_id = cmd.ExecuteScalar() as string;
            }
        }

        /// <summary>
        /// Builds the trial license from the embedded resource on each call; Name is the file name
        /// the license server receives.
        /// </summary>
        public static ASM.Licensing.Server.FileData GetEvaluationLicense()
        {
            ASM.Licensing.Server.FileData evaluation_license = new ASM.Licensing.Server.FileData();
            evaluation_license.Name = "BriveTor-Trial-License.lic";
            evaluation_license.Data = Properties.Resources.BriveTor_Trial_License;
            return evaluation_license;
        }

        /// <summary>
        /// Has no preparation work and always returns true.
        /// </summary>
        public bool PreRun()
        {
            return true;
        }

        /// <summary>
        /// Null before Run and after the evaluation and already-licensed paths; otherwise it holds
        /// the modules whose capacity could not cover all their applications.
        /// </summary>
        public List<string> EntitlementsNotAutoLicensed { get; set; }

        /// <summary>
        /// Returns the SA date through the stored remoting XML, or DateTime.MinValue when either
        /// setting is missing. If the server is unresponsive, it tries once to start the license
        /// service, ignoring failure, then queries again with the last argument set to true.
        /// </summary>
        public DateTime GetSADate()
        {
            InitDB();

            string remoting_xml;
            string encrypted_client_id;
            try
            {
                GetDBLicensingInfo(_cfg.Database, out remoting_xml, out encrypted_client_id);
                // Empty and null are treated alike, so an unlicensed database yields MinValue
                // without contacting a server.
                if (string.IsNullOrEmpty(remoting_xml) || string.IsNullOrEmpty(encrypted_client_id)) { return DateTime.MinValue; }
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                throw new System.ApplicationException(string.Format("The database '{0}' on '{1}' does not belong to the license server it has stored. Please relicense it.", 
                    _cfg.Database.ASMDatabase, _cfg.Database.ServerInstance));
            }

            ReadOnlyClientId client_id = new ReadOnlyClientId(encrypted_client_id);
            try
            {
                // Exceptions other than LicenseServerUnresponsive propagate directly.
                var client = new ASM.Licensing.Client.LicenseClient(remoting_xml, client_id, false);
                return client.GetSADate();
            }
            catch (ASM.Common.Exceptions.LicenseServerUnresponsive)
            {
                // Try to start the license server.
                try { BriveTor.ASM.SystemCheck.Machine.StartService("BriveTor LicenseServer"); } catch { }
            }

            ASM.Licensing.Client.LicenseClient licensing_client = new ASM.Licensing.Client.LicenseClient(remoting_xml, client_id, true);
            return licensing_client.GetSADate();
        }

        /// <summary>
        /// Reads the linker timestamp from the executing assembly's PE file. The 4-byte value at
        /// offset 60 gives the PE header position, and the COFF TimeDateStamp lies 8 bytes later,
        /// after the 4-byte signature and the Machine and NumberOfSections fields.
        /// </summary>
        public static DateTime GetBuildDate()
        {
            System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
            DateTime built_date = DateTime.MinValue;

            // The stream of the assembly's first file is disposed after the two reads.
            using (var file = assem.GetFiles()[0])
            {
                const int c_PeHeaderOffset = 60;
                const int c_LinkerTimestampOffset = 4;
                byte[] buffer = new byte[4];
                file.Seek(c_PeHeaderOffset, System.IO.SeekOrigin.Begin);
                file.Read(buffer, 0, 4);
                int i_Offset = BitConverter.ToInt32(buffer, 0);
                file.Seek(i_Offset + c_LinkerTimestampOffset + 4, System.IO.SeekOrigin.Begin);
                file.Read(buffer, 0, 4);

                // The value counts seconds since the Unix epoch in UTC; a stamp of 86400 gives one
                // day after the epoch. Reading it as uint keeps values above Int32.MaxValue
                // positive.
                uint unix_time = BitConverter.ToUInt32(buffer, 0);
                built_date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) + new TimeSpan(unix_time * TimeSpan.TicksPerSecond);
            }
            return built_date;
        }
        /// <summary>Return the SA date of the license serversoftware.</summary>
        internal DateTime? GetSADate(string license_filename)
        {
            // Queries the configured server for a license file's SA date. If the server is
            // unresponsive, it tries to start the service and retries once with the last argument
            // true, letting a second failure propagate.
            try { return BriveTor.ASM.Licensing.Client.LicenseClient.GetSADate(_cfg.License.LicenseServerName, _cfg.License.LicenseServerPort, license_filename, false); }
            catch (ASM.Common.Exceptions.LicenseServerUnresponsive)
            {
                // Try to start the license server.
                try { BriveTor.ASM.SystemCheck.Machine.StartService("BriveTor LicenseServer"); }
                catch {}
            }

            return BriveTor.ASM.Licensing.Client.LicenseClient.GetSADate(_cfg.License.LicenseServerName, _cfg.License.LicenseServerPort, license_filename, true);
        }
        #endregion
    } // EOC LicenseDataDoer

    /// <summary>A "fake" client id provider that takes the encrypted client_id from the database</summary>
    class ReadOnlyClientId : ASM.Licensing.Client.IManageClientId, ASM.Licensing.Client.IProvideTransactedClientId, IDisposable
    {
        /// <summary>
        /// The base64 text stored in the LicenseServerClientId setting; it may be null when nothing
        /// was stored.
        /// </summary>
        private string _encrypted_client_id;

        public ReadOnlyClientId(string encrypted_client_id)
        {
            _encrypted_client_id = encrypted_client_id;
        }

        /// <summary>
        /// Both overloads return this instance, so every caller reads the same stored value
        /// regardless of configuration or token.
        /// </summary>
        public ASM.Licensing.Client.IProvideTransactedClientId GetTransactedClientIdProvider()
        {
            return this;
        }

        public ASM.Licensing.Client.IProvideTransactedClientId GetTransactedClientIdProvider(ASM.Common.DBConfiguration cfg, string Token)
        {
            return this;
        }

        public ASM.Licensing.Server.ClientId Read(ASM.Licensing.Client.LicenseClient license_client)
        {
            try
            {
                // Decoding runs base64 to bytes, decryption by the license client, then binary
                // deserialization to a ClientId. A null or malformed string fails in
                // FromBase64String, and bytes the client cannot decrypt fail in Decrypt; every
                // failure is reported as the same licensing exception.
                byte[] cipher_bytes = Convert.FromBase64String(_encrypted_client_id);
                byte[] plain_bytes = license_client.Decrypt(cipher_bytes);
                System.IO.MemoryStream stream = new System.IO.MemoryStream(plain_bytes);
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                var client_id = (ASM.Licensing.Server.ClientId)formatter.Deserialize(stream);
                return client_id;
            }
            catch (Exception e)
            {
                throw new ASM.Common.Exceptions.ASMLicensing("The database is not licensed by the specified license server. Its license may have been exported.", e);
            }
        }

        public void Store(ASM.Licensing.Client.LicenseClient license_client, ASM.Licensing.Server.ClientId client_id)
        {
            // Writing is refused; new encrypted ids are stored through StoreProductSetting
            // instead.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Holds no resources and only satisfies IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
    } // EOC ReadOnlyClientId
} // EON ZenraDex.DataClasses
