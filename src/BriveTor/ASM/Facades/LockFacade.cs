/*
 * Manages server-side locks through WebServiceFactory.ASMLock while a modal progress form is
 * shown. ReleaseLocks first calls ReadStillLocked to get the locks the server reports as still
 * active. It then sends their ids in a second asynchronous call to release them. Both steps
 * support an optional cancel that raises ServiceCallForm.CancelledException. Both also retry after
 * a recoverable timeout and report any other failure through Lock_ErrorHandler.
 */
using System;
using System.Windows.Forms;

using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Facades
{
	/// <summary>
	/// Summary description for LockFacade.
	/// </summary>
	public class LockFacade : BaseFacade
	{
		private static void Lock_ErrorHandler(Exception se)
		{
			string subsource = "BriveTor.ASM.Facades.LockFacade.cs";
			string err_str = "There was an error while managing the locks";
			HandleError(subsource, err_str, se);
		}

		public static Lock[] ReadStillLocked(Form progress_parent, bool allow_cancel)
		{
			using(ServiceCallForm scf = new ServiceCallForm("Reading outstanding locks", allow_cancel))
			{
				try
				{
					// Every filter is null except still_active, so the query is narrowed only to
					// active locks.
					IAsyncResult result = WebServiceFactory.ASMLock.BeginReadWithFilter(
						BaseFacade.UserProfile.Session,
						null,	// machine_name
						null,	// pid
						null,	// module
						null,	// timestamp
						true,	// still_active
						new AsyncCallback(scf.ServiceFinished), null);
					scf.ShowDialog(progress_parent, result);
					// Checked after the dialog closes. On cancel it calls CancelAsync(null) on the
					// application service and throws, and the catch below passes the exception on
					// unchanged.
					if(allow_cancel && scf.DialogResult == DialogResult.Cancel)
					{
						WebServiceFactory.ASMApplication.CancelAsync(null);
						throw new ServiceCallForm.CancelledException();
					}
					return WebServiceFactory.ASMLock.EndReadWithFilter(result);
				}
				catch(ServiceCallForm.CancelledException)
				{
					throw;
				}
				catch(Exception se)
				{
					if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
					{
						return ReadStillLocked(progress_parent, allow_cancel);
					}
					Lock_ErrorHandler(se);
				}
				// Null marks a reported failure, which ReleaseLocks turns into false.
				return null;
			}
		}

		public static bool ReleaseLocks(Form progress_parent, bool allow_cancel)
		{
			Lock[] locks_to_release = ReadStillLocked(progress_parent, allow_cancel);
			if(locks_to_release == null)
				return false;
			using(ServiceCallForm scf = new ServiceCallForm("Releasing locks", allow_cancel))
			{
				try
				{
					// Copies each lock's Id in order. An empty lock list still sends a release
					// request, with no ids.
					int[] lock_ids_to_release = new int[locks_to_release.Length];
					for(int i = 0; i < locks_to_release.Length; i++)
						lock_ids_to_release[i] = locks_to_release[i].Id;
					IAsyncResult result = WebServiceFactory.ASMLock.BeginRelease(BaseFacade.UserProfile.Session, lock_ids_to_release, new AsyncCallback(scf.ServiceFinished), null);
					scf.ShowDialog(progress_parent, result);
					if(allow_cancel && scf.DialogResult == DialogResult.Cancel)
					{
						WebServiceFactory.ASMApplication.CancelAsync(null);
						throw new ServiceCallForm.CancelledException();
					}
					WebServiceFactory.ASMLock.EndRelease(result);
				}
				catch(ServiceCallForm.CancelledException)
				{
					throw;
				}
				catch(Exception se)
				{
					if(FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
					{
						// The retry restarts the whole operation, so the lock list is read again
						// before anything is released.
						return ReleaseLocks(progress_parent, allow_cancel);
					}
					Lock_ErrorHandler(se);
					return false;
				}
				return true;
			}
		}
	}
}
