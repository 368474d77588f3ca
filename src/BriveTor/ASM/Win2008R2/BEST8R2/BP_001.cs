using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

using BriveTor.MSI;


namespace BriveTor.ASM.Win2008R2.BEST8R2
{
	/// <summary>
	/// Reports on signed binaries.
	/// </summary>
	/// <remarks></remarks>
	internal class W2K8R2_BP_001:  RulePropertiesImplementation
	{
		public W2K8R2_BP_001(RuleGroup rule_group): base(rule_group)
		{}

		/// <summary>
		/// This is called by the RuleGroup owning this rule.
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="caller"></param>
		/// <remarks>
		/// This method hands the query off to our custom View class via its RetrieveSignedFiles() method and reports the rows per application.
		/// </remarks>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] views;

			views = MyView.RetrieveSignedFiles(tran, caller);
			// A null result means nothing is reported for any application.
			if (views == null)
			{
				return;
			}
			if (views.Length > 0)
			{
				CellFields microcell_fields;
				Cell cell = null;
				CellFields fields;
				Microcell mc;
				int app_id;
				// Int32.MaxValue acts as a sentinel, so the first row always opens a new cell. A
				// real application ID equal to it would merge with that start.
				int app_id_next = Int32.MaxValue;


				// configure the microcell..
				microcell_fields = new CellFields();
				microcell_fields.Add("product_name");
				microcell_fields.Add("version");
				microcell_fields.Add("manufacturer");
				microcell_fields.Add("version_number", ValueTypeEnum.Int64);
				microcell_fields.Add("source");
				// ..as well as the cell.
				fields = new CellFields();

				// One Microcell is refilled for each row and handed to cell.Add every time.
				mc = new Microcell(microcell_fields);

				// Rows must arrive grouped by application ID. A change of ID flushes the previous
				// application's cell, and the final cell is flushed after the loop. For example,
				// IDs 3, 3, 5 give two SetCell calls: one for 3 with two microcells and one for 5
				// with one. Ungrouped IDs would make several SetCell calls for the same
				// application.
				foreach (MyView view in views)
				{
					// .Value throws InvalidOperationException when application_id is NULL.
					app_id = view._application_id.Value;
					if (app_id_next != app_id)
					{
						// The Cell is created once, on the first row, and reused for every later
						// application after the previous one has been reported.
						if (cell != null)
						{
							caller.Report.SetCell(tran, app_id_next, Parent.Identifier, this.Identifier, cell, caller);
						}
						else
						{
							cell = new Cell(fields);
						}
						cell.Recycle();
						// Each new application's cell takes the rule's rag value.
						cell.RAG = rag;
						app_id_next = app_id;
					}
					mc["product_name"] = view._product_name;
					mc["version"] = view._version;
					mc["manufacturer"] = view._manufacturer;
					mc["version_number"] = view._version_number;
					mc["source"] = view._source;
					cell.Add(mc);
				}
				// last one.
				caller.Report.SetCell(tran, app_id_next, Parent.Identifier, this.Identifier, cell, caller);
			}
		}
		/// <summary>
		/// Custom view class mapping to this rule's query.
		/// </summary>
		/// <remarks></remarks>
		private class MyView:  View<MyView>
		{
			/// <summary>
			/// Foreign key to the application that this file belongs to.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public int? _application_id = null;
			public string _product_name;
			public string _manufacturer;
			public string _version;
			public string _source;
			public long? _version_number = null;

			public MyView()
				: base()
			{ }
			/// <summary>
			/// Constructs a MyView object from the values of one result row.
			/// </summary>
			/// <param name="aValues">The row's values, in SELECT order.</param>
			protected static new MyView ObjectFactory(object[] aValues)
			{
				MyView view;
				// The index is pre-incremented, so columns are read in SELECT order:
				// application_id, product_name, manufacturer, version, version_number, source.
				// This order differs from the microcell field order.
				int i = 0;

				view = new MyView();

				// Map the SELECT fields.
				view._application_id = aValues[i] == DBNull.Value ? null : (int?)aValues[i];

				view._product_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._manufacturer = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._version_number = aValues[++i] == DBNull.Value ? null : (long?)aValues[i];
				view._source = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

				return view;
			}
			/// <summary>
			/// Binds the query parameters; this query has none.
			/// </summary>
			/// <param name="aTran"></param>
			protected static new void BindParams(Transaction aTran)
			{
			}
			/// <summary>
			/// Called immediately after an object is fetched from the database, or immediately before an 
			/// object is inserted into the data source.
			/// </summary>
			/// <param name="aTran">Provides all the database connection context you should need.</param>
			/// <remarks>
			/// Derived classes may leave this empty, but they may also override it, in which case they 
			/// can execute query code to fill in some extra read-only values.
			/// </remarks>
			protected override void Marshal(Transaction aTran)
			{
			}
			/// <summary>
			/// Called immediately after constructing the view.
			/// </summary>
			/// <param name="aTran">Provides all the database connection context you should need.</param>
			/// <remarks>
			/// Derived classes may leave this empty, but they may also override it, in which case they 
			/// can execute query code to fill in some extra read-only values.
			/// </remarks>
			protected override void Unmarshal(Transaction aTran)
			{
			}
			/// <summary>
			/// This method executes this rule's SQL and returns a newly constructed array.
			/// </summary>
			/// <param name="tran"></param>
			/// <param name="caller"></param>
			/// <returns></returns>
			/// <remarks>
			/// This method also employs a callback mechanism to determine whether the execution 
			/// of the query should be cancelled, and reports progress back to the client..
			/// </remarks>
			public static MyView[] RetrieveSignedFiles(Transaction tran, ReportDataGenerator caller)
			{
				string sql;

				// The command must exist before its text and type are set on tran.Cmd.
				tran.CreateCommand();

				sql = BriveTor.ASM.Common.Resource.GetStringResource(
					"BriveTor.ASM.Win2008R2.BEST.BP_001.sql");

				// Every {APP_IDS} occurrence is replaced with the caller's ID list, and the query
				// binds no parameters.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;

				// The caller's callback and poll interval let a long-running query be cancelled
				// and report progress.
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,
					caller.SqlExecutingCallbackPollInterval, null);

			}
		}
	}
}
