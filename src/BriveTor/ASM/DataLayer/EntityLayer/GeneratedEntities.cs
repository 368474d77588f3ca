/*
 * Maps rows of four database tables to serializable objects, one class per table, each built on
 * the same Entity<T> base. A static constructor stores the base-class namespace and the numeric
 * ids of the SQL scripts. Every property setter reports its column name through SetProp.
 * ObjectFactory, BindParams, Marshal and Unmarshal all rely on one fixed column order, so that
 * order must stay the same across all four. RetrieveAll looks up its query text through SqlScripts
 * and hands execution to ExecuteAndConstructArray. Hash computes a single checksum string over the
 * whole table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer {
	/***
	 *	CLASS: msi_msidigitalcertificate
	 */
	[Serializable] public class msi_msidigitalcertificate : Entity<msi_msidigitalcertificate> {	
		/// <summary>
		/// Runs once, before the first instance of this class is created or one of its own static
		/// members is used. It must run before RetrieveAll, which passes Namespace and
		/// RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript.
		/// </summary>
		static msi_msidigitalcertificate()	{
			Namespace = SqlScripts.BriveTorNamespace;
			
			CreateSQL       = 14745857;
			RetrieveSQL     = 14746113;
			RetrieveAllSQL  = 14746369;
			RetrieveByValAndSQL = 14746370;
			RetrieveByValOrSQL  = 14746371;
			UpdateSQL       = 14746625;
			DeleteSQL       = 14746881;
		}

		/// <summary>
		/// Maps the base class's generic key onto this table's id column. The setter goes through
		/// the msidigitalcertificate_id property, so SetProp is still called.
		/// </summary>
		public override int key_id { 
			get { return msidigitalcertificate_id; }
			set { msidigitalcertificate_id = value; }
		}

		private int m_msidigitalcertificate_id;
		[SqlField] public int msidigitalcertificate_id {
			get { return m_msidigitalcertificate_id; }
			// The string passed to SetProp is the property name itself. If the property is
			// renamed, this literal must be renamed too.
			set { m_msidigitalcertificate_id = value; SetProp("msidigitalcertificate_id"); }
		}

		private int m_application_id;
		[SqlField] public int application_id {
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id"); }
		}

		private string m_digitalcertificate;
		[SqlField] public string digitalcertificate {
			get { return m_digitalcertificate; }
			set { m_digitalcertificate = value; SetProp("digitalcertificate"); }
		}

		private byte[] m_certdata;
		[SqlField] public byte[] certdata {
			get { return m_certdata; }
			set { m_certdata = value; SetProp("certdata"); }
		}



		/// <summary>
		/// Runs one aggregate query over the whole table on the transaction's command and returns
		/// the result as text. It relies on aTran.CreateCommand() to prepare aTran.Cmd before
		/// CommandText is set.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// BINARY_CHECKSUM(*) gives one int per row. Casting it to BIGINT before scaling by
			// 0x10000 keeps a large checksum from overflowing: 2,000,000,000 × 65,536 is far
			// beyond the int range. AVG then makes the result independent of row order. WITH
			// (nolock) lets the read include uncommitted rows.
			string sql = 
@"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msidigitalcertificate] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields SQL NULL, which arrives here as DBNull.Value. In that
			// case the literal text "null" is returned instead of throwing on the string cast.
			if(result == DBNull.Value) return "null";
			return (string)result;
		}

		/// <summary>
		/// aValues must hold the columns in the order id, application_id, digitalcertificate,
		/// certdata. The two int columns are unboxed directly, so a DBNull in either of them would
		/// throw InvalidCastException. The text and binary columns turn DBNull into null.
		/// </summary>
		protected static msi_msidigitalcertificate ObjectFactory(object[] aValues) {
			return new msi_msidigitalcertificate() {
				msidigitalcertificate_id = (int)aValues[0],
				application_id = (int)aValues[1],
				digitalcertificate = aValues[2] == DBNull.Value ? null : (string)aValues[2],
				certdata = aValues[3] == DBNull.Value ? null : (byte[])aValues[3]};
		}

		/// <summary>
		/// Declares the parameters in the same order as the column indexes used by Marshal and
		/// Unmarshal. The int parameters pass size 0. The string parameter is capped at 512, and
		/// the binary one passes Int32.MaxValue.
		/// </summary>
		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@msidigitalcertificate_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@digitalcertificate", DbType.String, 512);
			BindParam(aTran, "@certdata", DbType.Binary, Int32.MaxValue);

		}

		protected override void Marshal(Transaction aTran) {
			base.Marshal(aTran, 0, msidigitalcertificate_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, digitalcertificate);
			base.Marshal(aTran, 3, certdata);
		}

		/// <summary>
		/// Writes straight into the backing fields by ref, so SetProp is not called for values
		/// loaded this way.
		/// </summary>
		protected override void Unmarshal(Transaction aTran) {
			base.Unmarshal(aTran, ref m_msidigitalcertificate_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_digitalcertificate, 2);
			base.Unmarshal(aTran, ref m_certdata, 3);
		
		}

		/// <summary>
		/// Each call replaces aTran.Cmd with a new command from the provider factory, so any
		/// command held there before is dropped from the transaction object.
		/// </summary>
		public static msi_msidigitalcertificate[] RetrieveAll(Transaction aTran) {
		  aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		  aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
		  aTran.Cmd.CommandType = CommandType.Text;
		  return ExecuteAndConstructArray(aTran);
		}

	}
}
namespace BriveTor.ASM.DataLayer.EntityLayer {
	/***
	 *	CLASS: msi_msidigitalsignature
	 */
	[Serializable] public class msi_msidigitalsignature : Entity<msi_msidigitalsignature> {	
		/// <summary>
		/// Same layout as the class above, but with this table's own script ids. Because
		/// Entity&lt;msi_msidigitalsignature&gt; is a separate closed generic type, static fields
		/// declared in Entity&lt;T&gt; hold separate values for each entity class.
		/// </summary>
		static msi_msidigitalsignature()	{
			Namespace = SqlScripts.BriveTorNamespace;
			
			CreateSQL       = 14811393;
			RetrieveSQL     = 14811649;
			RetrieveAllSQL  = 14811905;
			RetrieveByValAndSQL = 14811906;
			RetrieveByValOrSQL  = 14811907;
			UpdateSQL       = 14812161;
			DeleteSQL       = 14812417;
		}

		/// <summary>
		/// Routes the base key through msidigitalsignature_id, which calls SetProp.
		/// </summary>
		public override int key_id { 
			get { return msidigitalsignature_id; }
			set { msidigitalsignature_id = value; }
		}

		private int m_msidigitalsignature_id;
		[SqlField] public int msidigitalsignature_id {
			get { return m_msidigitalsignature_id; }
			set { m_msidigitalsignature_id = value; SetProp("msidigitalsignature_id"); }
		}

		private int m_application_id;
		[SqlField] public int application_id {
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id"); }
		}

		private string m_table;
		[SqlField] public string table {
			get { return m_table; }
			set { m_table = value; SetProp("table"); }
		}

		private string m_signobject;
		[SqlField] public string signobject {
			get { return m_signobject; }
			set { m_signobject = value; SetProp("signobject"); }
		}

		private string m_digitalcertificate_;
		[SqlField] public string digitalcertificate_ {
			get { return m_digitalcertificate_; }
			set { m_digitalcertificate_ = value; SetProp("digitalcertificate_"); }
		}

		private byte[] m_hash;
		[SqlField] public byte[] hash {
			get { return m_hash; }
			set { m_hash = value; SetProp("hash"); }
		}



		/// <summary>
		/// Same checksum query as the other classes, aimed at this table. An empty table returns
		/// "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = 
@"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msidigitalsignature] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			if(result == DBNull.Value) return "null";
			return (string)result;
		}

		/// <summary>
		/// Expects six values in the order id, application_id, table, signobject,
		/// digitalcertificate_, hash. Only the two int columns must be non-null.
		/// </summary>
		protected static msi_msidigitalsignature ObjectFactory(object[] aValues) {
			return new msi_msidigitalsignature() {
				msidigitalsignature_id = (int)aValues[0],
				application_id = (int)aValues[1],
				table = aValues[2] == DBNull.Value ? null : (string)aValues[2],
				signobject = aValues[3] == DBNull.Value ? null : (string)aValues[3],
				digitalcertificate_ = aValues[4] == DBNull.Value ? null : (string)aValues[4],
				hash = aValues[5] == DBNull.Value ? null : (byte[])aValues[5]};
		}

		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@msidigitalsignature_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			// All three string parameters share the 512 size. Values longer than that are bounded
			// by this declared size.
			BindParam(aTran, "@table", DbType.String, 512);
			BindParam(aTran, "@signobject", DbType.String, 512);
			BindParam(aTran, "@digitalcertificate_", DbType.String, 512);
			BindParam(aTran, "@hash", DbType.Binary, Int32.MaxValue);

		}

		/// <summary>
		/// Slots 0 to 5 follow the order of BindParams. Adding a column means updating BindParams,
		/// ObjectFactory, Marshal and Unmarshal together.
		/// </summary>
		protected override void Marshal(Transaction aTran) {
			base.Marshal(aTran, 0, msidigitalsignature_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, table);
			base.Marshal(aTran, 3, signobject);
			base.Marshal(aTran, 4, digitalcertificate_);
			base.Marshal(aTran, 5, hash);
		}

		/// <summary>
		/// Loads the fields by ref without going through the setters, so no change is recorded
		/// through SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran) {
			base.Unmarshal(aTran, ref m_msidigitalsignature_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_table, 2);
			base.Unmarshal(aTran, ref m_signobject, 3);
			base.Unmarshal(aTran, ref m_digitalcertificate_, 4);
			base.Unmarshal(aTran, ref m_hash, 5);
		
		}

		/// <summary>
		/// Builds a new command and resolves the query through this class's own Namespace and
		/// RetrieveAllSQL values.
		/// </summary>
		public static msi_msidigitalsignature[] RetrieveAll(Transaction aTran) {
		  aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		  aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
		  aTran.Cmd.CommandType = CommandType.Text;
		  return ExecuteAndConstructArray(aTran);
		}

	}
}
namespace BriveTor.ASM.DataLayer.EntityLayer {
	/***
	 *	CLASS: msi_msifilehash
	 */
	[Serializable] public class msi_msifilehash : Entity<msi_msifilehash> {	
		/// <summary>
		/// Same layout, with this table's script ids. Here five of the eight columns are nullable
		/// ints.
		/// </summary>
		static msi_msifilehash()	{
			Namespace = SqlScripts.BriveTorNamespace;
			
			CreateSQL       = 14876929;
			RetrieveSQL     = 14877185;
			RetrieveAllSQL  = 14877441;
			RetrieveByValAndSQL = 14877442;
			RetrieveByValOrSQL  = 14877443;
			UpdateSQL       = 14877697;
			DeleteSQL       = 14877953;
		}

		public override int key_id { 
			get { return msifilehash_id; }
			set { msifilehash_id = value; }
		}

		private int m_msifilehash_id;
		[SqlField] public int msifilehash_id {
			get { return m_msifilehash_id; }
			set { m_msifilehash_id = value; SetProp("msifilehash_id"); }
		}

		private int m_application_id;
		[SqlField] public int application_id {
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id"); }
		}

		private string m_file_;
		[SqlField] public string file_ {
			get { return m_file_; }
			set { m_file_ = value; SetProp("file_"); }
		}

		/// <summary>
		/// Starts as null rather than 0, so an unset option stays distinguishable from zero. The
		/// four hashpart fields below follow the same rule.
		/// </summary>
		private Nullable<int> m_options = null;
		[SqlField] public Nullable<int> options {
			get { return m_options; }
			set { m_options = value; SetProp("options"); }
		}

		private Nullable<int> m_hashpart1 = null;
		[SqlField] public Nullable<int> hashpart1 {
			get { return m_hashpart1; }
			set { m_hashpart1 = value; SetProp("hashpart1"); }
		}

		private Nullable<int> m_hashpart2 = null;
		[SqlField] public Nullable<int> hashpart2 {
			get { return m_hashpart2; }
			set { m_hashpart2 = value; SetProp("hashpart2"); }
		}

		private Nullable<int> m_hashpart3 = null;
		[SqlField] public Nullable<int> hashpart3 {
			get { return m_hashpart3; }
			set { m_hashpart3 = value; SetProp("hashpart3"); }
		}

		private Nullable<int> m_hashpart4 = null;
		[SqlField] public Nullable<int> hashpart4 {
			get { return m_hashpart4; }
			set { m_hashpart4 = value; SetProp("hashpart4"); }
		}



		/// <summary>
		/// Same checksum query against this table.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = 
@"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msifilehash] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			if(result == DBNull.Value) return "null";
			return (string)result;
		}

		protected static msi_msifilehash ObjectFactory(object[] aValues) {
			// Each nullable column unboxes a boxed int into int?, and DBNull becomes null. The
			// value must arrive as a boxed int: a boxed long, for example, would fail the cast.
			return new msi_msifilehash() {
				msifilehash_id = (int)aValues[0],
				application_id = (int)aValues[1],
				file_ = aValues[2] == DBNull.Value ? null : (string)aValues[2],
                options = aValues[3] != DBNull.Value ? (int?)aValues[3] : null,
                hashpart1 = aValues[4] != DBNull.Value ? (int?)aValues[4] : null,
                hashpart2 = aValues[5] != DBNull.Value ? (int?)aValues[5] : null,
                hashpart3 = aValues[6] != DBNull.Value ? (int?)aValues[6] : null,
                hashpart4 = aValues[7] != DBNull.Value ? (int?)aValues[7] : null
            };
		}

		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@msifilehash_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@file_", DbType.String, 512);
			// Nullable int parameters are declared with the same Int32 type and size 0 as the
			// required ints.
			BindParam(aTran, "@options", DbType.Int32, 0);
			BindParam(aTran, "@hashpart1", DbType.Int32, 0);
			BindParam(aTran, "@hashpart2", DbType.Int32, 0);
			BindParam(aTran, "@hashpart3", DbType.Int32, 0);
			BindParam(aTran, "@hashpart4", DbType.Int32, 0);


		}

		protected override void Marshal(Transaction aTran) {
			base.Marshal(aTran, 0, msifilehash_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, file_);
			base.Marshal(aTran, 3, options);
			base.Marshal(aTran, 4, hashpart1);
			base.Marshal(aTran, 5, hashpart2);
			base.Marshal(aTran, 6, hashpart3);
			base.Marshal(aTran, 7, hashpart4);
		}

		/// <summary>
		/// Slots 3 to 7 fill the nullable fields by ref, which keeps the same index order as
		/// Marshal.
		/// </summary>
		protected override void Unmarshal(Transaction aTran) {
			base.Unmarshal(aTran, ref m_msifilehash_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_file_, 2);
			base.Unmarshal(aTran, ref m_options, 3);
			base.Unmarshal(aTran, ref m_hashpart1, 4);
			base.Unmarshal(aTran, ref m_hashpart2, 5);
			base.Unmarshal(aTran, ref m_hashpart3, 6);
			base.Unmarshal(aTran, ref m_hashpart4, 7);
		
		}

		/// <summary>
		/// Returns every row of this table as an array built by ExecuteAndConstructArray.
		/// </summary>
		public static msi_msifilehash[] RetrieveAll(Transaction aTran) {
		  aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		  aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
		  aTran.Cmd.CommandType = CommandType.Text;
		  return ExecuteAndConstructArray(aTran);
		}

	}
}
namespace BriveTor.ASM.DataLayer.EntityLayer {
	/***
	 *	CLASS: msi_msipatchcertificate
	 */
	[Serializable] public class msi_msipatchcertificate : Entity<msi_msipatchcertificate> {	
		/// <summary>
		/// Last of the four entity classes. It has no binary column, and both of its text columns
		/// are strings.
		/// </summary>
		static msi_msipatchcertificate()	{
			Namespace = SqlScripts.BriveTorNamespace;
			
			CreateSQL       = 14942465;
			RetrieveSQL     = 14942721;
			RetrieveAllSQL  = 14942977;
			RetrieveByValAndSQL = 14942978;
			RetrieveByValOrSQL  = 14942979;
			UpdateSQL       = 14943233;
			DeleteSQL       = 14943489;
		}

		public override int key_id { 
			get { return msipatchcertificate_id; }
			set { msipatchcertificate_id = value; }
		}

		private int m_msipatchcertificate_id;
		[SqlField] public int msipatchcertificate_id {
			get { return m_msipatchcertificate_id; }
			set { m_msipatchcertificate_id = value; SetProp("msipatchcertificate_id"); }
		}

		private int m_application_id;
		[SqlField] public int application_id {
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id"); }
		}

		private string m_patchcertificate;
		[SqlField] public string patchcertificate {
			get { return m_patchcertificate; }
			set { m_patchcertificate = value; SetProp("patchcertificate"); }
		}

		private string m_digitalcertificate_;
		[SqlField] public string digitalcertificate_ {
			get { return m_digitalcertificate_; }
			set { m_digitalcertificate_ = value; SetProp("digitalcertificate_"); }
		}



		/// <summary>
		/// Same checksum query against this table.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string sql = 
@"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msipatchcertificate] WITH (nolock)";

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			if(result == DBNull.Value) return "null";
			return (string)result;
		}

		protected static msi_msipatchcertificate ObjectFactory(object[] aValues) {
			// Expects four values: the id, application_id, patchcertificate and
			// digitalcertificate_.
			return new msi_msipatchcertificate() {
				msipatchcertificate_id = (int)aValues[0],
				application_id = (int)aValues[1],
				patchcertificate = aValues[2] == DBNull.Value ? null : (string)aValues[2],
				digitalcertificate_ = aValues[3] == DBNull.Value ? null : (string)aValues[3]};
		}

		/// <summary>
		/// Only four parameters, in the same order as slots 0 to 3 in Marshal and Unmarshal.
		/// </summary>
		protected static void BindParams(Transaction aTran) {
			BindParam(aTran, "@msipatchcertificate_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@patchcertificate", DbType.String, 512);
			BindParam(aTran, "@digitalcertificate_", DbType.String, 512);

		}

		protected override void Marshal(Transaction aTran) {
			base.Marshal(aTran, 0, msipatchcertificate_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, patchcertificate);
			base.Marshal(aTran, 3, digitalcertificate_);
		}

		/// <summary>
		/// Fills the backing fields by ref, so SetProp is bypassed.
		/// </summary>
		protected override void Unmarshal(Transaction aTran) {
			base.Unmarshal(aTran, ref m_msipatchcertificate_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_patchcertificate, 2);
			base.Unmarshal(aTran, ref m_digitalcertificate_, 3);
		
		}

		/// <summary>
		/// Uses this class's RetrieveAllSQL id with the shared Namespace to fetch the query text
		/// before executing it.
		/// </summary>
		public static msi_msipatchcertificate[] RetrieveAll(Transaction aTran) {
		  aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		  aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
		  aTran.Cmd.CommandType = CommandType.Text;
		  return ExecuteAndConstructArray(aTran);
		}

	}
}
