/*
 * Describes two stored procedures as classes built on StoredProcedureBase. Each class names its
 * procedure in the constructor and keeps its parameters in fields exposed as properties.
 * BindParams declares those parameters, and Marshal and Unmarshal copy the fields to and from them
 * by position.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.StoredProcedure.Objects
{
    class WebService
    {
		/// <summary>
		/// Token and ServiceName are input parameters, and Result is bound as the Boolean output
		/// parameter.
		/// </summary>
		public class CanCallService : StoredProcedureBase<CanCallService>
		{
			public CanCallService()
				: base("webservice_cancallservice")
		{}
		private string _token;
private string _servicename;
private bool _result;
#region Parameter Properties

		public string Token
		{
			get{return _token;}
			set{_token = value;}
		}
		public string ServiceName
		{
			get{return _servicename;}
			set{_servicename = value;}
		}
		public bool Result
		{
			get{return _result;}
			set{_result = value;}
		}

#endregion

public override void BindParams(Transaction tran)
{
EntityBase.BindParam(tran, "@token",System.Data.DbType.String,0, System.Data.ParameterDirection.Input);
EntityBase.BindParam(tran, "@servicename",System.Data.DbType.String,0, System.Data.ParameterDirection.Input);
EntityBase.BindParam(tran, "@result",System.Data.DbType.Boolean,0, System.Data.ParameterDirection.Output);
}

protected override void Marshal(Transaction aTran)
{
// Positions 0, 1 and 2 follow the order in which BindParams binds the parameters. When adding a
// parameter, keep both lists in step.
Marshal(aTran, 0, _token);
Marshal(aTran, 1, _servicename);
Marshal(aTran, 2, _result);
}

protected override void Unmarshal(Transaction aTran)
{
Unmarshal(aTran, ref _token, 0);
Unmarshal(aTran, ref _servicename, 1);
Unmarshal(aTran, ref _result, 2);
}
}
public class GetSessionUserID : StoredProcedureBase<GetSessionUserID>
	{
		public GetSessionUserID()
			: base("webservice_getsessionuserid")
		{}
private string _token;
private int _userid;
#region Parameter Properties

		public string Token
		{
			get{return _token;}
			set{_token = value;}
		}
		public int UserID
		{
			get{return _userid;}
			set{_userid = value;}
		}

#endregion

public override void BindParams(Transaction tran)
{
EntityBase.BindParam(tran, "@token",System.Data.DbType.String,0, System.Data.ParameterDirection.Input);
EntityBase.BindParam(tran, "@userid",System.Data.DbType.Int32,0, System.Data.ParameterDirection.Output);
}

protected override void Marshal(Transaction aTran)
{
Marshal(aTran, 0, _token);
Marshal(aTran, 1, _userid);
}

protected override void Unmarshal(Transaction aTran)
{
Unmarshal(aTran, ref _token, 0);
// UserID takes the value read from position 1, which is the @userid output bound second in
// BindParams.
Unmarshal(aTran, ref _userid, 1);
}
}
}
}
