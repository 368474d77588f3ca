/*
 * Gives callers static, one-call access to the two web-service stored procedures, running each
 * inside the transaction the caller passes in.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.StoredProcedure.Objects;

namespace BriveTor.ASM.DataLayer.StoredProcedure.Facade
{
	public class WebService
	{

		public static bool CanCallService(Transaction tran, string Token, string ServiceName)
		{
			// The full name is spelled out because WebService here would resolve to this facade
			// class, not to the procedure class of the same name.
			BriveTor.ASM.DataLayer.StoredProcedure.Objects.WebService.CanCallService sp = new BriveTor.ASM.DataLayer.StoredProcedure.Objects.WebService.CanCallService();
			sp.ServiceName = ServiceName;
			sp.Token = Token;
			sp.Execute(tran);
			return sp.Result;
		}
		public static int GetSessionUserID(Transaction tran, string Token)
		{
			BriveTor.ASM.DataLayer.StoredProcedure.Objects.WebService.GetSessionUserID sp = new BriveTor.ASM.DataLayer.StoredProcedure.Objects.WebService.GetSessionUserID();
			sp.Token = Token;
			sp.Execute(tran);
			return sp.UserID;
		}
	}
}
