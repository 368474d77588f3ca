using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

#pragma warning disable 1591

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
/*****************************************/
/*                                       */
/* Entity Layer                          */
/* ----------------------                */
/*                                       */
/* msis_importer_entitylayer_v4.xslt     */
/*                                       */
/*****************************************/

/// <summary>
/// snap_image_layerset controller class.
/// </summary>
[Serializable]
public class snap_image_layerset : Entity<snap_image_layerset>
{
	#region Public properties
	#region Primary Key

	/// <summary>
	/// The primary key is image_layerset_id; key_id reads and writes it through that property, so
	/// SetProp still fires.
	/// </summary>
	override public int key_id
	{
		get { return this.image_layerset_id; }
		set { this.image_layerset_id = value; }
	}

	#endregion
	

	#region Sql-mapped properties

   	/// <summary>
   	/// image_layerset_id
	/// </summary>
    [SqlField()]
	public int image_layerset_id
	{
		get { return m_image_layerset_id; }
		set { m_image_layerset_id = value; SetProp("image_layerset_id"); }
	}

   	/// <summary>
   	/// layerset_id
	/// </summary>
    [SqlField()]
	public int layerset_id
	{
		get { return m_layerset_id; }
		set { m_layerset_id = value; SetProp("layerset_id"); }
	}

   	/// <summary>
   	/// image_id
	/// </summary>
    [SqlField()]
	public int image_id
	{
		get { return m_image_id; }
		set { m_image_id = value; SetProp("image_id"); }
	}


	#endregion Mapped properties

	#endregion Properties

	#region Declarations
	int m_image_layerset_id;
	/// <summary>
	/// Unlike snap_image.layerset_id this is a plain int, so a row here always carries a layer set
	/// id, 0 when unset.
	/// </summary>
	int m_layerset_id;
	int m_image_id;
	#endregion


//--------------------------------------------------------------------------
// 
//      Hash method -- DO NOT REMOVE 
//
//--------------------------------------------------------------------------
	/// <summary>
	/// Returns a hash value computed for all the rows of the table in the 
	/// database.
	/// This value is independant of teh row order
	/// 
	/// </summary>
	public static String  Hash(Transaction aTran)
	{
		// The lines below use aTran.Cmd, so this call has to leave a fresh command there.
		aTran.CreateCommand();
		// Same scheme as snap_image.Hash: checksums widened to BIGINT, scaled by 65536 so AVG
		// keeps 16 bits of fraction, and read under NOLOCK.
		String lQuery =     
			              @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )"
						+ @" FROM [dbo].[snap_image_layerset] WITH (nolock)";

		aTran.Cmd.CommandText = lQuery;
		aTran.Cmd.CommandType = CommandType.Text;

		object ret = aTran.Cmd.ExecuteScalar();
		
		// An empty table gives NULL, returned as the text "null".
		if( System.DBNull.Value == ret) return "null";
		
		return (String)ret;
	}
//--------------------------------------------------------------------------

	/// <summary>
	/// Static constructor.
	/// </summary>
	static snap_image_layerset()
	{
		Namespace =  BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
		CreateSQL = 21823745 ;//CRC value for sql_snap_image_layerset_create SnapImageLayerset
		RetrieveSQL = 21824001 ;//CRC value for sql_snap_image_layerset_retrieve SnapImageLayerset
		RetrieveAllSQL = 21824257 ;//CRC value for sql_snap_image_layerset_retrieve_all SnapImageLayerset
		RetrieveByValAndSQL = 21824258 ;//CRC value for sql_snap_image_layerset_retrieve_by_val_and SnapImageLayerset
		RetrieveByValOrSQL = 21824259 ;//CRC value for sql_snap_image_layerset_retrieve_by_val_or SnapImageLayerset
		UpdateSQL = 21824513 ;//CRC value for sql_snap_image_layerset_update SnapImageLayerset
		DeleteSQL = 21824769 ;//CRC value for sql_snap_image_layerset_delete SnapImageLayerset
	}

	/// <summary>
	/// Positions 0, 1, 2 follow Marshal and Unmarshal; all three are cast without a DBNull check,
	/// so a NULL throws InvalidCastException.
	/// </summary>
	protected static snap_image_layerset ObjectFactory(object[] aValues)
	{
		snap_image_layerset lRow = new snap_image_layerset();
			
				lRow.image_layerset_id = (int)aValues[0];
				lRow.layerset_id = (int)aValues[1];
				lRow.image_id = (int)aValues[2];

		return lRow;
	}

	protected static void BindParams(Transaction aTran)
	{
		EntityBase.BindParam(aTran, "@image_layerset_id", DbType.Int32,0);
		EntityBase.BindParam(aTran, "@layerset_id", DbType.Int32,0);
		EntityBase.BindParam(aTran, "@image_id", DbType.Int32,0);
	}

	protected override void Marshal(Transaction aTran)
	{
		Marshal(aTran, 0, image_layerset_id);
		Marshal(aTran, 1, layerset_id);
		Marshal(aTran, 2, image_id);
	}

	protected override void Unmarshal(Transaction aTran)
	{
		Unmarshal(aTran, ref m_image_layerset_id, 0);
		Unmarshal(aTran, ref m_layerset_id, 1);
		Unmarshal(aTran, ref m_image_id, 2);
	}

	public static snap_image_layerset[] RetrieveAll(Transaction aTran)
	{
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
		aTran.Cmd.CommandType=CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
}

} // end of namespace
#pragma warning restore 1591
