/*
 * Checks, inside its own short database transaction, whether the token may call the method that
 * constructed this helper, naming that method from the caller's stack frame. If the
 * stored-procedure check refuses, AccessDenied is thrown and the transaction rolled back, so
 * construction fails and the caller never runs its work.
 */
using System;
using BriveTor.ASM.Common.BusinessLogic;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common.Exceptions;
using System.Reflection;
using System.Diagnostics;
using BriveTor.ASM.DataLayer.StoredProcedure;
namespace BriveTor.ASM.BusinessLogic.Service
{
	internal class PermissionsServiceHelper:TokenServiceHelper
	{
		public PermissionsServiceHelper(string token):base(token)
		{
			// Frame 1 is this constructor's direct caller, so the helper must be built inside the
			// service method itself, or a different method gets authorised.
			StackFrame frame = new StackFrame(1);
			base.BeginTran(TransactionLengthEnum.Long);
			try
			{
				// authorise the current logged in identity for the service call
				authorise_identity_for_service_call(base.Transaction, token, frame.GetMethod());
				base.CommitTran();
			}
			catch(Exception)
			{
				base.RollbackTran();
				throw;
			}
		}
		private void authorise_identity_for_service_call(Transaction tran, string token, MethodBase calling_method_type)
		{
			// For example, "BriveTor.ASM.BusinessLogic.Service.SolutionAdmin::GetSolution".
			string serviceName = calling_method_type.DeclaringType.FullName + "::" + calling_method_type.Name;
			bool can_access_service = BriveTor.ASM.DataLayer.StoredProcedure.Facade.WebService.CanCallService(tran.DBL_Transaction, token, serviceName);
			if (!can_access_service)
			{
				throw new AccessDenied("Access denied for service call: " + serviceName);
			}
		}
	}
}
