/*
 * Wraps the fingerprint web service calls. Each public static method passes the current user's
 * session from BaseFacade.UserProfile to WebServiceFactory.ASMFingerprint and keeps exceptions
 * away from its caller. If the exception counts as a timeout and FacadeCommon.Login succeeds, the
 * method calls itself again with the same arguments. Other failures go through
 * FingerprintFacade_ErrorHandler, and the method returns a fallback value (an empty array or
 * false). The two override-flag methods handle only the timeout case.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Facades
{
	/// <summary>
	/// Summary description for FingerprintFacade.
	/// </summary>
	public class FingerprintFacade : BaseFacade
	{
		/// <summary>
		/// Returns the server's full list. After a reported failure the caller gets an empty array,
		/// not null, so it can iterate without a null check.
		/// </summary>
		public static Fingerprint[] GetAllFingerprints()
		{
			try
			{
				return WebServiceFactory.ASMFingerprint.ReadAllFingerprints(BaseFacade.UserProfile.Session);
			}
			catch(Exception se)
			{
				// The retry happens only when the exception is a timeout and re-login succeeds.
				// The recursive call then uses the new session, and another timeout recurses
				// again.
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					return GetAllFingerprints();
				}
				string err_str = "There were errors retrieving fingerprints";
				FingerprintFacade_ErrorHandler(se, err_str);
			}
			return new Fingerprint[0];
		}

		/// <summary>
		/// Gives every report from this class the same source name before passing it to
		/// BaseFacade.HandleError.
		/// </summary>
		private static void FingerprintFacade_ErrorHandler(Exception se,string err_str)
		{
			string subsource = "BriveTor.ASM.Facades.FingerprintFacade.cs";
			BaseFacade.HandleError(subsource, err_str, se);
		}

		public static Fingerprint[] GetUnresolvedFingerprints()
		{
			try
			{
				return WebServiceFactory.ASMFingerprint.ReadUnresolvedFingerprints(BaseFacade.UserProfile.Session);
			}
			catch(Exception se)
			{
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					return GetUnresolvedFingerprints();
				}
				string err_str = "There were errors retrieving unresolved fingerprints";
				FingerprintFacade_ErrorHandler(se, err_str);
			}
			return new Fingerprint[0];
		}

		public static Fingerprint[] GetPossibleFingerprints(Fingerprint matched_fingerprint)
		{
			try
			{
				return WebServiceFactory.ASMFingerprint.ReadPossibleFingerprints(BaseFacade.UserProfile.Session, matched_fingerprint);
			}
			catch(Exception se)
			{
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					return GetPossibleFingerprints(matched_fingerprint);
				}
				string err_str = "There were errors retrieving possible fingerprints";
				FingerprintFacade_ErrorHandler(se, err_str);
			}
			return new Fingerprint[0];
		}

		public static void ResolveFingerprint(int unresolved_id, int existing_id)
		{
			try
			{
				WebServiceFactory.ASMFingerprint.ResolveFingerprint(BaseFacade.UserProfile.Session, unresolved_id, existing_id);
			}
			catch(Exception se)
			{
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					// The return after the retry keeps the first attempt's failure from falling
					// through to the error handler below.
					ResolveFingerprint(unresolved_id, existing_id);
					return;
				}
				string err_str = "There were errors resolving possible fingerprints";
				FingerprintFacade_ErrorHandler(se, err_str);
			}
		}

		public static bool DeleteFingerprints(int[] fingerprint_ids)
		{
			try
			{
				return WebServiceFactory.ASMFingerprint.Delete(BaseFacade.UserProfile.Session, fingerprint_ids);
			}
			catch(Exception se)
			{
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					return DeleteFingerprints(fingerprint_ids);
				}
				string err_str = "There were errors deleting fingerprints";
				FingerprintFacade_ErrorHandler(se, err_str);
			}
			// False covers both a reported failure and a false result from the service, so callers
			// cannot tell the two apart.
			return false;
		}

		public static void NewApplications(int[] fingerprint_ids)
		{
			try
			{
				WebServiceFactory.ASMFingerprint.NewApplications(BaseFacade.UserProfile.Session, fingerprint_ids);
			}
			catch(Exception se)
			{
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					NewApplications(fingerprint_ids);
					return;
				}
				string err_str = "There were errors making fingerprints into new applications";
				FingerprintFacade_ErrorHandler(se, err_str);
			}
		}

		public static void SetFingerprintoverrideEnabled(bool bEnabled)
		{
			try
			{
				WebServiceFactory.ASMFingerprint.SetFingerprintOverrideEnabled(BaseFacade.UserProfile.Session, bEnabled);
			}
			catch(Exception se)
			{
				// Only the timeout case is handled here. Any other exception is swallowed with no
				// report, and after a retry the method simply ends.
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					SetFingerprintoverrideEnabled(bEnabled);
				}
			}
		}
		public static bool FingerprintOverrideEnabled()
		{
			// This default is returned when the call fails without a recoverable timeout, so the
			// override is treated as disabled.
			bool bRtn = false;
			try
			{
				return WebServiceFactory.ASMFingerprint.GetFingerprintOverrideEnabled(BaseFacade.UserProfile.Session);
			}
			catch(Exception se)
			{
				if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
				{
					return FingerprintOverrideEnabled();
				}
			}
			return bRtn;
		}
	}
}
