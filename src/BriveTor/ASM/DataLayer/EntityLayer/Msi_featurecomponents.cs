/*
 * Maps rows of the dbo.msi_featurecomponents table to objects with four columns: the integer
 * featurecomponents_id used as key_id, application_id, and the strings feature_ and component_.
 * ObjectFactory, BindParams, Marshal and Unmarshal all address these columns by positions 0 to 3.
 * RetrieveAll runs the script whose id the static constructor stores in
 * Entity<msi_featurecomponents>, and Hash yields one fingerprint string for the table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_featurecomponents : Entity<msi_featurecomponents> 
	{
		/** member variables **/
		private int m_featurecomponents_id;
		private int m_application_id;
		private string m_feature_;
		private string m_component_;

		/** primary key wrapper **/
		public override int key_id { get { return featurecomponents_id; } set { featurecomponents_id = value; } }

		/** public properites **/
		[SqlField]
		public int featurecomponents_id { get { return m_featurecomponents_id; } set { m_featurecomponents_id = value; SetProp("featurecomponents_id"); } }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
		[SqlField]
		public string feature_ { get { return m_feature_; } set { m_feature_ = value; SetProp("feature_"); } }
		[SqlField]
		public string component_ { get { return m_component_; } set { m_component_ = value; SetProp("component_"); } }

		/** public methods **/
		public msi_featurecomponents() : base() { }
		/// <summary>
		/// Each row's BINARY_CHECKSUM is cast to BIGINT, scaled by 0x10000 and averaged. For three
		/// rows with checksums 2, 2 and 5, the result is AVG(131072, 131072, 327680) = 196608,
		/// returned as NVARCHAR text. The nolock hint skips shared locks.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand() ;
			string		lSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_featurecomponents] WITH (nolock)" ;
			aTran.Cmd.CommandText	= lSQL ;
			aTran.Cmd.CommandType	= CommandType.Text ;
			object        lObj = aTran.Cmd.ExecuteScalar() ;
			// With no rows, AVG produces NULL, delivered as DBNull, and the method returns "null".
			if (DBNull.Value == lObj) 
			{
				return "null" ;
			}
			return (string) lObj ;
		}

		/** helper methods **/
		protected static msi_featurecomponents ObjectFactory(object[] aValues)
		{
			// The two integer positions are cast without a DBNull check and must be filled. The
			// two string positions become null when the database value is DBNull.
			msi_featurecomponents lmsi_featurecomponents = new msi_featurecomponents();
			lmsi_featurecomponents.featurecomponents_id = (int)aValues[0];
			lmsi_featurecomponents.application_id = (int)aValues[1];
			lmsi_featurecomponents.feature_ = (aValues[2] == DBNull.Value) ? null : (string)aValues[2];
			lmsi_featurecomponents.component_ = (aValues[3] == DBNull.Value) ? null : (string)aValues[3];
			return lmsi_featurecomponents;
		}

		protected static void BindParams(Transaction aTran)
		{
			// The four parameters follow the same column order as the Marshal indices, with size 0
			// for integers and 512 for both strings.
			BindParam(aTran, "@featurecomponents_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@feature_", DbType.String, 512);
			BindParam(aTran, "@component_", DbType.String, 512);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, featurecomponents_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, feature_);
			Marshal(aTran, 3, component_);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Writing by ref into the fields leaves SetProp uncalled, unlike assignment through
			// the properties.
			Unmarshal(aTran, ref m_featurecomponents_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_feature_, 2);
			Unmarshal(aTran, ref m_component_, 3);
		}

		public static msi_featurecomponents[] RetrieveAll(Transaction aTran)
		{
			// A new command is created from the provider factory, and its text is the script for
			// this entity's RetrieveAllSQL id. The base class executes it and builds the array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_featurecomponents>.Namespace, Entity<msi_featurecomponents>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		static msi_featurecomponents()
		{
			// These assignments configure only the closed type Entity<msi_featurecomponents> and
			// run once, before the first use of the class.
			Entity<msi_featurecomponents>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_featurecomponents>.CreateSQL = 13041921;
			Entity<msi_featurecomponents>.RetrieveSQL = 13042177;
			Entity<msi_featurecomponents>.RetrieveAllSQL = 13042433;
			Entity<msi_featurecomponents>.RetrieveByValAndSQL = 13042434;
			Entity<msi_featurecomponents>.RetrieveByValOrSQL = 13042435;
			Entity<msi_featurecomponents>.UpdateSQL = 13042689;
			Entity<msi_featurecomponents>.DeleteSQL = 13042945;
		}

	}
}
