/*
 * Wraps reporting-related calls on the server's web services. Each method takes the server's
 * service factory and logon token, makes one remote call and returns its result. SOAP faults are
 * passed to XMLExceptionWrapper.unwrap_and_throw, so callers see the unwrapped exception. The
 * asynchronous RAG request reports its outcome through a callback instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obrotro.SDK.BriveTor.Properties;
using Global = Obrotro.SDK.BriveTor.Properties;
using BriveTor.ASM.Common.WebServices;
using Rule = BriveTor.ASM.Common.WebServices.Rule;

namespace Obrotro.SDK.BriveTor.Facades
{
    internal class ReportingFacade
    {
        /// <summary>
        /// Holds the server whose ServiceFactory and LogonToken every call reads at call time, so
        /// assigning a different server redirects all later calls.
        /// </summary>
        public ReportingFacade(Server server)
        {
            this.server = server;
        }

        public Server server { get; set; }

        public void GetReportingConfig(out RuleModule[] modules, out RuleGroup[] groups, out Rule[] rules, out ReportCustomisation[] customisations, out global::BriveTor.ASM.Common.WebServices.Attribute[] attributes)
        {
            // The outputs start as empty arrays, and the service call below then assigns them
            // through its own out arguments.
            modules = new RuleModule[0];
            groups = new RuleGroup[0];
            rules = new Rule[0];
            customisations = new ReportCustomisation[0];
            attributes = new global::BriveTor.ASM.Common.WebServices.Attribute[0];

            try
            {
                // Passed by ref as null; whatever version the service writes back is not used
                // here.
                string schema_version = null;
                modules = server.ServiceFactory.RuleModuleService.ReadModulesGroupsRulesCustomisations(server.LogonToken, ref schema_version, out groups, out rules, out customisations, out attributes);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(ex);
                // Reached only if unwrap_and_throw returns without throwing, in which case the
                // original SoapException is rethrown unchanged.
                throw;
            }
        }

        internal ActionInfoPack GetActionPack(string rule_module, bool skip_appsXrules)
        {
            try
            {
                return server.ServiceFactory.ActionService.ReadActionInfoPack(server.LogonToken, rule_module, skip_appsXrules);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal int Analyze(int[] rule_module_ids, int[] app_ids)
        {
            try
            {
                // Returns the service's integer result unchanged; the three trailing arguments are
                // fixed at false, null and false for every call.
                return server.ServiceFactory.ReportingService.GenerateReport(server.LogonToken, rule_module_ids, app_ids, false, null, false);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal DataSet ReadApplicationDetailDataSet(string module_identifier, ICollection<long> app_ids, ICollection<long> selected_app_ids, int? image_id, int? pre_image_id)
        {
            // Both id collections are turned into int arrays outside the try, so an error raised
            // while converting them is not routed through the SOAP unwrapping.
            int[] application_ids = app_ids.Select(id => (int)id).ToArray();
            try
            {
                return server.ServiceFactory.ReportingService.ReadApplicationDetailDataSet(server.LogonToken, application_ids, selected_app_ids.Select(id => (int)id).ToArray(), module_identifier, null, image_id, pre_image_id);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(ex);
                throw;
            }
        }

        internal void GetApplicationRagsAsync(int rule_module_id, long[] app_ids, int? imageId, int? preImageId, Action<ApplicationRagsPerModule[], Exception> callback)
        {
            // Runs when the Begin call completes. If End yields the RAG array, the callback gets
            // (res, null); if End throws, the callback gets (null, ex) and nothing is thrown to
            // whoever started the request.
            AsyncCallback cb = (ar) =>
            {
                ApplicationRagsPerModule[] res;
                try
                {
                    res = server.ServiceFactory.ReportingService.EndGetApplicationRagsPerModuleFromRepository(ar);
                }
                catch (Exception ex)
                {
                    System.Web.Services.Protocols.SoapException soapex = ex as System.Web.Services.Protocols.SoapException;
                    if (soapex != null)
                    {
                        // For SOAP faults, whatever unwrap_and_throw throws replaces ex, so the
                        // callback receives the unwrapped exception; if it returns normally, the
                        // original fault is reported.
                        try
                        {
                            global::BriveTor.ASM.Common.Exceptions.XMLExceptionWrapper.unwrap_and_throw(soapex);
                        }
                        catch (Exception ex2)
                        {
                            ex = ex2;
                        }
                    }
                    callback(null, ex);
                    return;
                }
                callback(res, null);
            };

            int[] converted_ids = app_ids.Select(id => (int)id).ToArray();
            // Returns as soon as the request is started; no state object is passed, so the result
            // arrives only through cb.
            server.ServiceFactory.ReportingService.BeginGetApplicationRagsPerModuleFromRepository(server.LogonToken, rule_module_id, converted_ids, imageId, preImageId, cb, null);
        }
    }
}
