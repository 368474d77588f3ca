/*
 * Provides the client's licensing service calls and a plain holder for platform license flags.
 * GetPlatformLicensing copies license info from the platform service into a PlatformLicensing, and
 * the other methods wrap WebServiceFactory.ASMLicensing. The GUI calls start an asynchronous Begin
 * call and keep a modal ServiceCallForm open, which receives the completion callback. The matching
 * End call then collects the result. A cancel is rethrown as ServiceCallForm.CancelledException, a
 * recoverable timeout repeats the call, and other errors are reported and replaced by a fallback
 * value.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

using  BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WebServices.Security;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Facades
{
    /// <summary>
    /// Starts as a trial with no enterprise license, no platinum modules and a default date, until
    /// GetPlatformLicensing fills it in.
    /// </summary>
    public class PlatformLicensing
    {
        public PlatformLicensing()
        {
            this.IsTrial = true;
        }

        public System.DateTime SubscriptionAdvantageDate { get; set; }

        /// <summary>
        /// This value is derived, not stored: it mirrors IsEnterpriseLicensed, so the only way to
        /// change it is to set that flag.
        /// </summary>
        public bool AllowsForwardPath
        {
            get
            {
                return this.IsEnterpriseLicensed;
            }
        }

        public bool IsEnterpriseLicensed { get; set; }

        public bool IsTrial { get; set; }

        public string[] PlatinumModules { get; set; }
    }

	public class LicensingFacade : BaseFacade
	{
		public static PlatformLicensing GetPlatformLicensing()
        {
            var license = new PlatformLicensing();

            // Without the read privilege no service call is made, and the caller gets the
            // constructor defaults, which describe a trial.
            if (RoleFacade.CheckRolePermission(new string[] { UIPrivileges.Platform_Read }))
            {
                try
                {
                    Platform platform = WebServiceFactory.ASMPlatform.ReadLicenseInfo(BaseFacade.UserProfile.Session);
                    license.SubscriptionAdvantageDate = platform.SubscriptionAdvantageDate;
                    license.IsEnterpriseLicensed = platform.EnterpriseLicensed;
                    license.PlatinumModules = platform.PlatinumEntitlements;
                    license.IsTrial = platform.TrialLicense;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    {
                        return GetPlatformLicensing();
                    }
                    // After logging, control falls through and the caller still gets a license
                    // object. A failure inside ReadLicenseInfo leaves all the defaults in place.
                    WebServiceFactory.handle_service_exception("LicensingFacade.GetPlatformLicensing", e);
                }
            }

            return license;
        }

        public static bool HasEntitlement(string module)
        {
            try
            {
                return WebServiceFactory.ASMLicensing.HasEntitlement(BaseFacade.UserProfile.Session, module);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    return HasEntitlement(module);
                }
                WebServiceFactory.handle_service_exception("ASMLicensing.ReadEntitlements", e);
                // Unlike most methods here, a non-timeout failure is rethrown after logging, so
                // callers must catch it.
                throw;
            }
        }

		/// <summary>
		/// Returns null when Read gives an empty string. That happens when the permission check
		/// fails or a reported error occurred.
		/// </summary>
		public static DataSet ReadLicensingDetails(Form parent)
		{
			DataSet read_results = null;
			string read_results_xml = Read(parent);
			if(read_results_xml.Length == 0)
				return read_results;
			// The XML text is wrapped in a memory stream and a reader so DataSet.ReadXml can load
			// it. Both are disposed after the load.
			using(MemoryStream read_results_mem = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(read_results_xml)))
				using(StreamReader read_results_reader = new StreamReader(read_results_mem))
				{
					read_results = new DataSet();
					read_results.ReadXml(read_results_reader);
				}
			return read_results;
		}

		public static string Read(Form parent)
		{
			string read_results = string.Empty;
			using(ServiceCallForm scf = new ServiceCallForm("Reading Licenses", false))
			{
				if(RoleFacade.CheckRolePermission(new string[] {UIPrivileges.Licensing_Read, UIPrivileges.Licensing_Administer}))
				{
					try
					{
						IAsyncResult result = WebServiceFactory.ASMLicensing.BeginRead(BaseFacade.UserProfile.Session, new AsyncCallback(scf.ServiceFinished), null);
						// The modal progress form stays up while the call runs. EndRead then
						// collects the XML, and it blocks if the call is still pending.
						scf.ShowDialog(parent, result);
						read_results = WebServiceFactory.ASMLicensing.EndRead(result);
					}
					catch(ServiceCallForm.CancelledException)
					{
						// Cancellation has to reach the caller, so it is rethrown before the
						// general catch can treat it as an ordinary error.
						throw;
					}
					catch(Exception se)
					{
						if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
						{
							return Read(parent);
						}
						string err_str = "There were errors when trying to read the license usage";
						LicensingFacade_ErrorHandler(se, err_str);
					}
				}
			}
			return read_results;
		}

		/// <summary>
		/// last_hash is sent with the request and replaced by the value that EndReadUses returns. A
		/// caller that reuses the variable therefore sends the hash from its previous call.
		/// </summary>
		public static Use[] ReadUses(Form parent, ref string last_hash)
		{
			Use[] read_uses = new Use[0];
			using(ServiceCallForm scf = new ServiceCallForm("Reading Licenses", false))
			{
				if(RoleFacade.CheckRolePermission(new string[] {UIPrivileges.Licensing_Read, UIPrivileges.Licensing_Administer}))
				{
					try
					{
						IAsyncResult result = WebServiceFactory.ASMLicensing.BeginReadUses(BaseFacade.UserProfile.Session, last_hash, new AsyncCallback(scf.ServiceFinished), null);
						// A null parent skips the progress dialog, and EndReadUses then waits for
						// the call to finish by itself.
						if (parent != null)
						{
							scf.ShowDialog(parent, result);
						}
						read_uses = WebServiceFactory.ASMLicensing.EndReadUses(result, out last_hash);
						return read_uses;
					}
					catch(ServiceCallForm.CancelledException)
					{
						throw;
					}
					catch(Exception se)
					{
						if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
						{
							return ReadUses(parent, ref last_hash);
						}
						string err_str = "There were errors when trying to apply the licenses";
						LicensingFacade_ErrorHandler(se, err_str);
					}
				}
			}
			// Reached when the permission check fails or a non-timeout error was reported. The
			// caller then gets an empty array.
			return read_uses;
		}

		public static Use[] UseWithGui(Form parent, Use[] uses_in)
		{
			using(ServiceCallForm scf = new ServiceCallForm("Applying Licenses", false))
			{
				try
				{
					IAsyncResult result = WebServiceFactory.ASMLicensing.BeginUse(BaseFacade.UserProfile.Session, uses_in, new AsyncCallback(scf.ServiceFinished), null);
					scf.ShowDialog(parent, result);
					return WebServiceFactory.ASMLicensing.EndUse(result);
				}
				catch(ServiceCallForm.CancelledException)
				{
					throw;
				}
				catch(Exception se)
				{
					if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
					{
						return UseWithGui(parent, uses_in);
					}
					string err_str = "There were errors when trying to apply the licenses";
					LicensingFacade_ErrorHandler(se, err_str);
				}
				// Null, rather than an empty array, tells the caller that a failure was reported.
				return null;
			}
		}

		private static void LicensingFacade_ErrorHandler(Exception se, string err_str)
		{
			string subsource = "BriveTor.ASM.Facades.LicensingFacade.cs";
			BaseFacade.HandleError(subsource, err_str, se);
		}

		public static void RationalUnlock(Form parent)
		{
			using (ServiceCallForm scf = new ServiceCallForm("Applying Licenses", false))
			{
				try
				{
					IAsyncResult result = WebServiceFactory.ASMLicensing.BeginRationalUnlock(BaseFacade.UserProfile.Session, new AsyncCallback(scf.ServiceFinished), null);
					scf.ShowDialog(parent, result);
					WebServiceFactory.ASMLicensing.EndRationalUnlock(result);
				}
				catch (ServiceCallForm.CancelledException)
				{
					throw;
				}
				catch (Exception se)
				{
					if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
					{
						RationalUnlock(parent);
						return;
					}
					string err_str = "There were errors when trying to do rational unlock";
					LicensingFacade_ErrorHandler(se, err_str);
				}
			}
		}

		/// <summary>
		/// There is no retry here. Any failure is passed to unwrap_and_log_exception, and the
		/// exception it returns is thrown.
		/// </summary>
		public static LicenseEntitlement[] AllEntitlements()
		{
			try
			{
				return WebServiceFactory.ASMLicensing.ReadEntitlements(BaseFacade.UserProfile.Session);
			}
			catch(Exception se)
			{
				throw WebServiceFactory.unwrap_and_log_exception("ASMLicensing.ReadEntitlements", se);
			}
		}
	}
}
