/*
 * Runs an SQL statement through SimpleSqlView and turns each result row into a Microcell, grouped
 * by application id in a ReportData. The cell definitions map a row column index to a named, typed
 * field. Without them, columns 1 to 3 are read as filename, Path and ClassId. Column 0 must hold
 * the application id. GetQuery is virtual, so subclasses can build the statement, for example from
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.Auxiliary;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.Common.RuleModules
{
	public class SQLQuery
	{
		private string _sql;
		private List<MicrocellFormat> _cellsDefinitions = new List<MicrocellFormat>();
																							 
		public SQLQuery(string sql, IEnumerable<MicrocellFormat> cellsDefinitions)
		{
			_sql = sql;
			_cellsDefinitions = cellsDefinitions.ToList();
		}

		public SQLQuery(string sql)
		{
			_sql = sql;
			_cellsDefinitions = new List<MicrocellFormat> {
				new MicrocellFormat(1, typeof(String),"filename"),
				new MicrocellFormat(2, typeof(String),"Path"),
				new MicrocellFormat(3, typeof(String),"ClassId")
			};
		}

		public virtual string GetQuery(IReportDataGenerator caller)
		{
			return _sql;
		}

		public virtual string GetQuery()
		{
			return _sql;
		}

		/// <summary>
		/// Performs the query. It is assumed that the first column in the query is the id of the application 
		/// in which the information is found.
		/// </summary>
		public ReportData<Microcell> Perform(Transaction transaction, IReportDataGenerator caller)
		{
			var results = new ReportData<Microcell>();
			var sq = SimpleSqlView.PerformQuery(transaction, caller, GetQuery(caller));

			foreach (var row in sq)
			{
				// An unboxing cast: column 0 must be a boxed Int32, and null, DBNull or another
				// numeric type throws.
				var app_id = (int) row.DataObjects[0];
				var mc = GenerateMicrocell(row);
				results.AddDataForApplication(app_id, mc);
			}

			return results;
		}

		private Microcell GenerateMicrocell(SimpleSqlView row)
		{
			// Each row gets its own CellFields built from the same definitions.
			var cellFields = InitCellFields();
			var values = new Microcell(cellFields);

			foreach (var desc in _cellsDefinitions)
			{
				object data = row.DataObjects[desc.view_index];

				// Database NULLs are stored as null in the Microcell.
				if (data is DBNull)
				{
					data = null;
				}

				values[desc.name] = data;
			}

			return values;
		}

		public CellFields InitCellFields()
		{
			var cellFields = new CellFields();
			// ToDictionary throws if two definitions share a name.
			cellFields.AddRange(_cellsDefinitions.ToDictionary(cf => cf.name, cf => cf.type));

			return cellFields;
		}
	}
}
