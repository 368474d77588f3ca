/*
 * Maps rows of the [dbo].[snap_image] table to snap_image objects and runs extra image queries
 * against it. The mapped part keeps one fixed column order (image_id, os_id, name, description,
 * layerset_id, identifier, positions 0 to 5) across ObjectFactory, BindParams, Marshal and
 * Unmarshal. The static constructor sets the script keys that RetrieveAll passes, with Namespace,
 * to SqlScripts.Singleton.GetSqlScript to get its SQL text. The extended part loads SQL from
 * embedded resources, fills placeholders with argument values, and either fills a DataTable or
 * DataSet or runs a statement through DbReliableExecutor.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Collections.Generic;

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
/// snap_image controller class.
/// </summary>
[Serializable]
public partial class snap_image : Entity<snap_image>
{
	#region Public properties
	#region Primary Key

	/// <summary>
	/// Maps the base class key onto image_id, so writing key_id goes through the image_id setter
	/// and SetProp("image_id") is called.
	/// </summary>
	override public int key_id
	{
		get { return this.image_id; }
		set { this.image_id = value; }
	}

	#endregion
	

	#region Sql-mapped properties

   	/// <summary>
   	/// image_id
	/// </summary>
    [SqlField()]
	public int image_id
	{
		get { return m_image_id; }
		// Each mapped setter stores the value and then calls SetProp with the column name.
		set { m_image_id = value; SetProp("image_id"); }
	}

   	/// <summary>
   	/// os_id
	/// </summary>
    [SqlField()]
	public int os_id
	{
		get { return m_os_id; }
		set { m_os_id = value; SetProp("os_id"); }
	}

   	/// <summary>
   	/// name
	/// </summary>
    [SqlField()]
	public String name
	{
		get { return m_name; }
		set { m_name = value; SetProp("name"); }
	}

   	/// <summary>
   	/// description
	/// </summary>
    [SqlField()]
	public String description
	{
		get { return m_description; }
		set { m_description = value; SetProp("description"); }
	}

   	/// <summary>
   	/// layerset_id
	/// </summary>
    [SqlField()]
	public Nullable<int> layerset_id
	{
		// Nullable because the column can hold no value; ObjectFactory turns DBNull into null
		// here.
		get { return m_layerset_id; }
		set { m_layerset_id = value; SetProp("layerset_id"); }
	}

   	/// <summary>
   	/// identifier
	/// </summary>
    [SqlField()]
	public String identifier
	{
		get { return m_identifier; }
		set { m_identifier = value; SetProp("identifier"); }
	}


	#endregion Mapped properties

	#endregion Properties

	#region Declarations
	int m_image_id;
	int m_os_id;
	String m_name;
	String m_description;
	/// <summary>
	/// Starts as null, so a new instance has no layerset until one is set.
	/// </summary>
	Nullable<int> m_layerset_id = null;
	String m_identifier;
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
		aTran.CreateCommand();
		// Multiplies each row's BINARY_CHECKSUM as BIGINT by 0x10000 (65536) and averages the
		// results, so row order does not change the value. With checksums 3 and 5 this gives
		// (196608 + 327680) / 2 = 262144, returned as text. WITH (nolock) reads without taking
		// shared locks.
		String lQuery =     
			              @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )"
						+ @" FROM [dbo].[snap_image] WITH (nolock)";

		aTran.Cmd.CommandText = lQuery;
		aTran.Cmd.CommandType = CommandType.Text;

		object ret = aTran.Cmd.ExecuteScalar();
		
		// AVG over an empty table returns NULL, which arrives as DBNull and is reported as the
		// string "null".
		if( System.DBNull.Value == ret) return "null";
		
		// The direct cast works because the query converts the result to NVARCHAR.
		return (String)ret;
	}
//--------------------------------------------------------------------------

	/// <summary>
	/// Static constructor.
	/// </summary>
	static snap_image()
	{
		// The keys set here are looked up together with Namespace, as RetrieveAll does with
		// RetrieveAllSQL.
		Namespace =  BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
		CreateSQL = 21758209 ;//CRC value for sql_snap_image_create SnapImage
		RetrieveSQL = 21758465 ;//CRC value for sql_snap_image_retrieve SnapImage
		RetrieveAllSQL = 21758721 ;//CRC value for sql_snap_image_retrieve_all SnapImage
		RetrieveByValAndSQL = 21758722 ;//CRC value for sql_snap_image_retrieve_by_val_and SnapImage
		RetrieveByValOrSQL = 21758723 ;//CRC value for sql_snap_image_retrieve_by_val_or SnapImage
		UpdateSQL = 21758977 ;//CRC value for sql_snap_image_update SnapImage
		DeleteSQL = 21759233 ;//CRC value for sql_snap_image_delete SnapImage
	}

	/// <summary>
	/// Expects a positional array in column order. Positions 0 and 1 are cast directly, so DBNull
	/// there throws InvalidCastException, while positions 2 to 5 map DBNull to null. Assignments go
	/// through the setters, so SetProp runs for every column.
	/// </summary>
	protected static snap_image ObjectFactory(object[] aValues)
	{
		snap_image lRow = new snap_image();
			
				lRow.image_id = (int)aValues[0];
				lRow.os_id = (int)aValues[1];
				lRow.name = (aValues[2]== System.DBNull.Value) ? null :(String)aValues[2];
				lRow.description = (aValues[3]== System.DBNull.Value) ? null :(String)aValues[3];
				lRow.layerset_id = (aValues[4]== System.DBNull.Value) ? null :(Nullable<int> )aValues[4];
				lRow.identifier = (aValues[5]== System.DBNull.Value) ? null :(String)aValues[5];

		return lRow;
	}

	/// <summary>
	/// Declares parameters in the same order as Marshal's indexes. Sizes are 1024 for name, 2048
	/// for description and 128 for identifier, with 0 for the Int32 columns.
	/// </summary>
	protected static void BindParams(Transaction aTran)
	{
		EntityBase.BindParam(aTran, "@image_id", DbType.Int32,0);
		EntityBase.BindParam(aTran, "@os_id", DbType.Int32,0);
		EntityBase.BindParam(aTran, "@name", DbType.String,1024);
		EntityBase.BindParam(aTran, "@description", DbType.String,2048);
		EntityBase.BindParam(aTran, "@layerset_id", DbType.Int32,0);
		EntityBase.BindParam(aTran, "@identifier", DbType.String,128);
	}

	/// <summary>
	/// Indexes 0 to 5 must match the BindParams order, or values land in the wrong parameters.
	/// </summary>
	protected override void Marshal(Transaction aTran)
	{
		Marshal(aTran, 0, image_id);
		Marshal(aTran, 1, os_id);
		Marshal(aTran, 2, name);
		Marshal(aTran, 3, description);
		Marshal(aTran, 4, layerset_id);
		Marshal(aTran, 5, identifier);
	}

	/// <summary>
	/// Writes the backing fields by ref, so unlike ObjectFactory it does not call the setters or
	/// SetProp.
	/// </summary>
	protected override void Unmarshal(Transaction aTran)
	{
		Unmarshal(aTran, ref m_image_id, 0);
		Unmarshal(aTran, ref m_os_id, 1);
		Unmarshal(aTran, ref m_name, 2);
		Unmarshal(aTran, ref m_description, 3);
		Unmarshal(aTran, ref m_layerset_id, 4);
		Unmarshal(aTran, ref m_identifier, 5);
	}

	public static snap_image[] RetrieveAll(Transaction aTran)
	{
		// Replaces the transaction's current command with a fresh one before setting the text.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
		aTran.Cmd.CommandType=CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
}

/// <summary>
/// snap_image extended controller class.
/// </summary>
public partial class snap_image 
{
	/// <summary>
	/// Holds one row of GetAnalysedOsImages. Every member is nullable because each column is
	/// checked for DBNull.
	/// </summary>
	public class AnalysedOsImage 
	{
		public int? ImageId { get; set; }

		public string ImageName { get; set; }

		public string ImageOsProductName { get; set; }

		public int? PreImageId { get; set; }

		public string PreImageName { get; set; }

		public string PreImageOsProductName { get; set; }
	}

	/****************************************************************************************/
	/* Use this method if you need to retrieve a complete dataset of unmigrated images,
	 * Think carefully before calling, this could be a lot of data.
	 * */
	public static DataTable RetrieveUnmigratedSnapshots(Transaction dal_tran)
	{
		// The whole result is loaded into memory through the adapter's Fill.
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_unmigrated_snapshots.sql");
		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		DataTable unmigratedSnaps = new DataTable();
		da.Fill(unmigratedSnaps);
		return unmigratedSnaps;
	}

	public static void SetImageName(Transaction dal_tran, int image_id, string newimagename)
	{
		// Single quotes are doubled, so a name written as it's is embedded as 'it''s'. A null name
		// throws at Replace, because unlike UpdateImageIdentifier there is no coalescing here.
		string query = "UPDATE [dbo].[snap_image] SET name = '" + newimagename.Replace("'", "''") + "' WHERE image_id = " + image_id;
		dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
		dal_tran.Cmd.CommandText = query;
		dal_tran.Cmd.CommandType = CommandType.Text;
		DbReliableExecutor.ExecuteNonQuery(dal_tran);
	}


	public static DataTable GetAllLoadedImages(Transaction dal_tran, Boolean includestubs)
	{
		string query = "";
		// includestubs only chooses which resource script runs; the fill step is the same for
		// both.
		if (!includestubs)
		{
			query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_list_all_images.sql");
		}
		else
		{
			query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_list_all_imageswithstubs.sql");
		}

		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		DataTable loadedimages = new DataTable();
		da.Fill(loadedimages);
		return loadedimages;
	}

	public static DataTable GetLoadedImage(Transaction dal_tran, int image_id)
	{
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_get_image.sql");
		// The integer is written as decimal text, so image 42 turns {IMAGE_ID} into 42.
		query = query.Replace("{IMAGE_ID}", image_id.ToString());
		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		DataTable image = new DataTable();
		da.Fill(image);
		return image;
	}

	public static DataTable GetImageById(Transaction dal_tran, int image_id)
	{
		// Uses the same resource and substitution as GetLoadedImage, so both return the same table
		// for the same id.
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_get_image.sql");
		query = query.Replace("{IMAGE_ID}", image_id.ToString());
		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		DataTable image = new DataTable();
		da.Fill(image);
		return image;
	}

	public static DataSet GetValidPrePostImages(Transaction dal_tran, int image_id)
	{
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_list_prepostimages.sql");
		query = query.Replace("{IMAGE_ID}",  image_id.ToString());
		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		// A DataSet is filled so that each result set the script returns becomes its own table.
		DataSet prepost = new DataSet();
		da.Fill(prepost);
		return prepost;
	}

	public static void DeleteLoadedImage(Transaction dal_tran, int image_id)
	{
		// The delete script gets the id through the same {IMAGE_ID} text substitution and runs
		// through DbReliableExecutor.
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image_delete_image.sql");
		query = query.Replace("{IMAGE_ID}", image_id.ToString());
		dal_tran.Cmd  = dal_tran.ProviderFactory.CreateCommand();
		dal_tran.Cmd.CommandText = query;
		dal_tran.Cmd.CommandType = CommandType.Text;
		DbReliableExecutor.ExecuteNonQuery(dal_tran);
	}

	public static String GetImageOSFamily(Transaction tran,int image)
	{
		// Stays empty when the query returns no rows. Only the first column of the first row is
		// read, and GetString throws if that value is DBNull.
		string os_family = string.Empty;

		tran.CreateCommand();
		
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image.get_image_os_family.sql");
		
		query = query.Replace("{IMAGE_ID}", image.ToString());
		
		tran.Cmd.CommandText = query;
		tran.Cmd.CommandType = CommandType.Text;

		using (DbDataReader reader = tran.Cmd.ExecuteReader())
		{
			if (reader.HasRows)
			{
				reader.Read();
				os_family = reader.GetString(0);
			}

			return os_family;
		}
	}

	public static DataTable GetImages(Transaction tran, string module, int userid, int selectionId)
	{
		string query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image.get_images.sql");
		// Any other module, including null, adds the report filter. A null module then matches the
		// empty identifier.
		if(module != "overview_summary")
		{
			// This must run before the %MODULE% replacement, because the inserted filter text
			// itself contains %MODULE%. In the other order that placeholder would stay in the
			// query.
			query = query.Replace("%REPORT_FILTER%", @"cell.report_id = (select report_id from rep_report where identifier='%MODULE%') and ");
			query = query.Replace("%MODULE%", (module ?? string.Empty).Replace("'", "''"));
		} else
		{
			query = query.Replace("%REPORT_FILTER%", "");
		}
		
		query = query.Replace("%USERID%", userid.ToString());
		// The placeholder is matched exactly as spelled here, so it must be spelled the same way
		// in the resource script.
		query = query.Replace("%SEELCTION_ID%", selectionId.ToString());
		DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = tran.CreateCommand();
	    da.SelectCommand.CommandType = CommandType.Text;
		da.SelectCommand.CommandText = query;
		DataTable images = new DataTable();
		da.Fill(images);		
		return images;
	}

	public static AnalysedOsImage[] GetAnalysedOsImages(Transaction tr, string module)
	{
		DbCommand cmd = tr.CreateCommand();
		cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.snap_image.get_analysed_os_images.sql");
		// A null module becomes an empty string, and quotes are doubled before substitution.
		cmd.CommandText = cmd.CommandText.Replace("{MODULE_NAME}", (module ?? string.Empty).Replace("'", "''"));
		List<AnalysedOsImage> result = new List<AnalysedOsImage>();
		using (DbDataReader reader = cmd.ExecuteReader())
		{
			// Column positions are looked up once, before the loop. GetOrdinal throws if the
			// script does not return a column with that name.
			int imageIdIdx = reader.GetOrdinal("image_id");
			int imageNameIdx = reader.GetOrdinal("image_name");
			int imageOsProductIdx = reader.GetOrdinal("image_os_product_name");
			int preImageIdIdx = reader.GetOrdinal("pre_image_id");
			int preImageNameIdx = reader.GetOrdinal("pre_image_name");
			int preImageOsProductIdx = reader.GetOrdinal("pre_image_os_product_name");

			while (reader.Read())
			{
				// Each column is checked with IsDBNull before it is read, because GetInt32 and
				// GetString throw on DBNull.
				AnalysedOsImage image = new AnalysedOsImage
				{
					ImageId = reader.IsDBNull(imageIdIdx) ? null : (int?)reader.GetInt32(imageIdIdx),
					ImageName = reader.IsDBNull(imageNameIdx) ? null : reader.GetString(imageNameIdx),
					ImageOsProductName = reader.IsDBNull(imageOsProductIdx) ? null : reader.GetString(imageOsProductIdx),
					PreImageId = reader.IsDBNull(preImageIdIdx) ? null : (int?)reader.GetInt32(preImageIdIdx),
					PreImageName = reader.IsDBNull(preImageNameIdx) ? null : reader.GetString(preImageNameIdx),
					PreImageOsProductName = reader.IsDBNull(preImageOsProductIdx) ? null : reader.GetString(preImageOsProductIdx)
				};
				result.Add(image);
			}
		}
		// When no rows are read, the result is an empty array, not null.
		return result.ToArray();
	}


	/// Query for getting Null Identifier Images
	public static DataTable GetNullIdentifierImages(Transaction dal_tran)
	{
		// Returns every column of every image whose identifier is NULL.
		string query = "SELECT * FROM [dbo].[snap_image] WHERE [identifier] IS NULL";
		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		DataTable images = new DataTable();
		da.Fill(images);
		return images;
	}

	/// Query for getting Null Layerset Images
	public static DataTable GetNullLayersetImages(Transaction dal_tran)
	{
		string query = "SELECT * FROM [dbo].[snap_image] WHERE [layerset_id] IS NULL";
		DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
		da.SelectCommand = dal_tran.CreateCommand();
		da.SelectCommand.CommandText = query;
		DataTable images = new DataTable();
		da.Fill(images);
		return images;
	}

	public static void UpdateImageIdentifier(Transaction dal_tran, string identifier, int imageid)
	{
		// A null identifier is stored as an empty string, not NULL, so afterwards the row no
		// longer matches GetNullIdentifierImages.
		string query = "UPDATE [dbo].[snap_image] SET [identifier] = '" + (identifier ?? string.Empty).Replace("'", "''") + "' WHERE [image_id] = " + imageid.ToString();
		dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
		dal_tran.Cmd.CommandText = query;
		dal_tran.Cmd.CommandType = CommandType.Text;
		DbReliableExecutor.ExecuteNonQuery(dal_tran);
	}

	/// Update lauerset on Image table.
	public static void UpdateImageLayerset(Transaction dal_tran, int layersetid, int imageid)
	{
		// Both values are integers written as text, so no quoting is needed. The layerset can only
		// be set to a number here, never cleared back to NULL.
		string query = "UPDATE [dbo].[snap_image] SET [layerset_id] = " + layersetid.ToString() + " WHERE [image_id] = " + imageid.ToString();
		dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
		dal_tran.Cmd.CommandText = query;
		dal_tran.Cmd.CommandType = CommandType.Text;
		DbReliableExecutor.ExecuteNonQuery(dal_tran);
	}
}

} // end of namespace
#pragma warning restore 1591
