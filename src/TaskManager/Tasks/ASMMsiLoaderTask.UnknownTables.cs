using System;
using System.Data;
using BriveTor.MSI;

namespace TaskManager.Tasks
{
	internal partial class ASMMsiLoaderTask
	{
		/// <summary>
		/// Loads a table the server's schema doesn't know: its columns (name, MSI number, type, size, nullable,
		/// localizable, temporary) into msi_any_column, and each value of each row, as text (binary in base64), into
		/// msi_any_table_column_value.
		/// </summary>
		private void load_unknown_table(Database db, string table_name, DataSet unknown_msi_data)
		{
			// Both tables must already exist in the DataSet with columns in the order Rows.Add
			// passes values.
			DataTable columns = unknown_msi_data.Tables["msi_any_column"];
			DataTable values = unknown_msi_data.Tables["msi_any_table_column_value"];

			using (View view = db.OpenView("SELECT * FROM `" + table_name + "`"))
			{
				ColumnInfo[] infos;
				using (Record names = view.GetColumnInfo(View.ColumnInfoEnum.Names))
				using (Record types = view.GetColumnInfo(View.ColumnInfoEnum.Types))
				{
					infos = new ColumnInfo[names.FieldCount];
					for (uint i = 0; i < infos.Length; i++)
					{
						infos[i] = get_column_info(types.GetString(i));
						// Column numbers are 1-based: the first column is 1. Values use the same
						// number to refer back to their column.
						columns.Rows.Add(table_name, names.GetString(i), (int)i + 1, infos[i].type, infos[i].size, infos[i].nullable, infos[i].localizable, infos[i].temporary);
					}
				}

				view.Execute();
				ulong row_index = 0;
				// row_index is 0-based and goes up after each fetched record.
				for (Record rec = view.Fetch(); rec != null; rec = view.Fetch(), row_index++)
				{
					using (rec)
					{
						for (uint i = 0; i < infos.Length; i++)
						{
							object value = DBNull.Value;
							if (!rec.IsNull(i))
								value = infos[i].type == "binary" ? Convert.ToBase64String(rec.ReadStream(i)) : rec.GetString(i);
							values.Rows.Add(table_name, row_index, (int)i + 1, value);
						}
					}
				}
			}
		}
	}
}
