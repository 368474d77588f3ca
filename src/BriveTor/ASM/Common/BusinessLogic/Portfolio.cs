/*
 * Loads whitelist entries and their related file and application records from SQL Server into
 * DataSets, using the command object carried by a shared transaction. GetData runs three queries
 * in sequence on that one command. It merges file and application rows into a single "Files"
 * table, inserting a header row before each new clsid group, and relates that table to "WhiteList"
 * by clsid. GetUserAgentStringData fills two caller-supplied tables from embedded SQL text.
 */
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.DataLayer.StoredProcedure;

namespace BriveTor.ASM.Common.BusinessLogic
{
public class Portfolio
{
	#region constants
	/// <summary>
	/// Embedded resource holding the user-agent query; its {OS_FUNC} placeholder is replaced before
	/// the query runs.
	/// </summary>
	private static string sql_resource_name =
		"BriveTor.ASM.BusinessLogic.portfolio_user_agent_query.sql";
	#endregion

	#region private fields
	#endregion

	#region private properties
	#endregion

	#region public properties 
	#endregion

	#region constructor, destructor, initialization
	public Portfolio ()
	{
	}
	#endregion

	#region data access methods
	/// <summary>
	/// Each query overwrites CommandText on the same command, so the steps must stay in order, and
	/// the "Files" table built by query #2 must exist before query #3 appends to it.
	/// </summary>
	public static DataSet GetData (Transaction tr)
	{
		DataSet ds = new DataSet();

		// query#1
		tr.DBL_Transaction.Cmd.CommandText = "select * from [dbo].[iemodule_whitelist]";
		using (SqlDataAdapter da = new SqlDataAdapter((SqlCommand)tr.DBL_Transaction.Cmd)) 
		{
			da.Fill(ds, "WhiteList");
		}

		// query#2
		tr.DBL_Transaction.Cmd.CommandText = "select * from [dbo].[iemodule_files] c where c.clsid in (select clsid from [dbo].[iemodule_whitelist]) order by clsid";
		using (SqlDataAdapter da = new SqlDataAdapter((SqlCommand)tr.DBL_Transaction.Cmd)) 
		{
			DataTable dtFiles = new DataTable ("Files");
			da.Fill (dtFiles);

			DataTable dtFilesCopy = new DataTable ("Files");
			// Rows are written by column index 0 to 6, so this column order must match
			// AddHeaderRow and both copy loops.
			dtFilesCopy.Columns.Add ("Application", typeof(string));
			dtFilesCopy.Columns.Add ("clsid", typeof(string));
			dtFilesCopy.Columns.Add ("Filename", typeof(string));
			dtFilesCopy.Columns.Add ("Manufacturer", typeof(string));
			dtFilesCopy.Columns.Add ("Version", typeof(string));
			dtFilesCopy.Columns.Add ("Path", typeof(string));
			dtFilesCopy.Columns.Add ("FileID", typeof(int)); 

			ds.Tables.Add (dtFilesCopy);
			DataTable dtTarget = ds.Tables["Files"];

			if (dtFiles.Rows.Count > 0) 
			{
				// Rows arrive ordered by clsid, so comparing with the previous clsid gives one
				// header per group; for example, clsids A, A, B yield header A, A, A, header B, B.
				string clsidPrev = "";
				string clsid = "";

				foreach (DataRow dr in dtFiles.Rows) 
				{
					clsid = dr[1].ToString();
					if (clsid != clsidPrev)
					{
						AddHeaderRow (dtTarget, clsid, "File");
						clsidPrev = clsid;
					}
					DataRow drNew = dtTarget.NewRow();
					drNew[0] = dr[2];
					drNew[1] = dr[1];
					drNew[2] = dr[3];
					drNew[3] = dr[4];
					drNew[4] = dr[5];
					drNew[5] = dr[6];
					drNew[6] = dr[7];
					dtTarget.Rows.Add (drNew);
					dtTarget.AcceptChanges();
				} 
			}
		}

		// query#3
		tr.DBL_Transaction.Cmd.CommandText = "select * from [dbo].[iemodule_apps] order by clsid";
		using (SqlDataAdapter da = new SqlDataAdapter((SqlCommand)tr.DBL_Transaction.Cmd)) 
		{
			DataTable dtApps = new DataTable ("Applications");
			da.Fill (dtApps);

			DataTable dtTarget = ds.Tables["Files"];

			if (dtApps.Rows.Count > 0) 
			{
				string clsidPrev = "";
				string clsid = "";

				foreach (DataRow dr in dtApps.Rows) 
				{
					clsid = dr[1].ToString();
					if (clsid != clsidPrev)
					{
						AddHeaderRow (dtTarget, clsid, "Application");
						clsidPrev = clsid;
					}
					DataRow drNew = dtTarget.NewRow();
					// Application rows map source columns to different positions than file rows,
					// and FileID -1 marks them as not coming from iemodule_files.
					drNew[0] = dr[1];
					drNew[1] = dr[2];
					drNew[2] = dr[4];
					drNew[3] = dr[3];
					drNew[4] = dr[6];
					drNew[5] = dr[5];
					drNew[6] = -1;

					dtTarget.Rows.Add (drNew);
					dtTarget.AcceptChanges();
				} 
			}
		}

		// Passing false creates no constraints, so "Files" rows whose clsid has no "WhiteList" row
		// are still accepted.
		ds.Relations.Add ("WhiteListFiles", ds.Tables["WhiteList"].Columns["clsid"], ds.Tables["Files"].Columns["clsid"], false);
		return ds;
	}

	/// <summary>
	/// Writes headerTag into the Filename column, -1 into the first and FileID columns, and blanks
	/// the rest, then accepts changes.
	/// </summary>
	private static void AddHeaderRow (DataTable table, string clsid, string headerTag)
	{
		DataRow dr = table.NewRow();

		dr [0] = -1;
		dr [1] = clsid;
		dr [2] = headerTag;
		dr [3] = "";
		dr [4] = "";
		dr [5] = "";
		dr [6] = -1;

		table.Rows.Add (dr);
		table.AcceptChanges();
	}

	public static void GetUserAgentStringData (Transaction tr, DataTable dtUserAgentString, DataTable dtApplications)
	{
		// Any exception is caught and ignored, leaving both tables holding whatever was filled
		// before the failure.
		try
		{
			string sqlCommandText = BriveTor.ASM.Common.Resource.GetStringResource (sql_resource_name).Replace ("{OS_FUNC}", "[dbo].[snap_os_windows_7]()");
			tr.DBL_Transaction.Cmd.CommandText = sqlCommandText;

			using (SqlDataAdapter da = new SqlDataAdapter((SqlCommand)tr.DBL_Transaction.Cmd)) 
			{
				da.Fill (dtUserAgentString);
			}

			sqlCommandText = BriveTor.ASM.Common.Resource.GetStringResource ("BriveTor.ASM.BusinessLogic.portfolio_user_agent_application_query.sql");
			tr.DBL_Transaction.Cmd.CommandText = sqlCommandText;

			using (SqlDataAdapter da = new SqlDataAdapter((SqlCommand)tr.DBL_Transaction.Cmd)) 
			{
				da.Fill (dtApplications);
			}
		}
		catch
		{
		}
	}
	#endregion
}
}
