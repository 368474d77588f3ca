/*
 * Defines two report rules. Each runs one embedded SQL query for the caller's applications and
 * turns the rows into per-application report cells. CPU_PROCCNT_001 reports a count value over a
 * from/to span together with measure text, RAG text and amber and red thresholds, and gives every
 * cell a RAG of NONE. TGFX_001 reports files with path, version and type, and gives each cell the
 * rule's rag value. Both walk the rows once, collect consecutive rows with the same application id
 * into one reused Cell, and pass each finished cell to caller.Report.SetCell.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using Common = BriveTor.ASM.XenAppRuleModule.Common;

namespace BriveTor.ASM.XenAppRuleModule.
	PERF
{
	internal class CPU_PROCCNT_001: RulePropertiesImplementation
	{
		// constructor
		public CPU_PROCCNT_001( RuleGroup rule_group ) : base( rule_group )
		{
		}

        public override void
        ProcessApplications(
            Transaction tran,
			ReportDataGenerator caller
			)
		{
            MyView[] pvs =
				MyView.Retrieve(tran,caller);
			// A null result means nothing is reported, and an empty array is skipped by the Length
			// check below.
			if( pvs == null ) { return; }
            if( pvs.Length>0 )
            {
                CellFields cf_outer = new CellFields();
                Cell cell = null;

                // inner report fields are the same for each cell in the outer report.
                // Define the microcell fields and their types.

                CellFields cf_inner = new CellFields();

                cf_inner.Add( "from"      );
                cf_inner.Add( "to"        );
                cf_inner.Add( "process_count"   );
                cf_inner.Add( "measure"   );
                cf_inner.Add( "performance_rag"   );
                cf_inner.Add( "amber_threshold"   );
                cf_inner.Add( "red_threshold"   );

                Microcell tool = new Microcell( cf_inner );

                // Int32.MaxValue stands for no application yet, so the first row opens a group.
                // Rows for one application must be consecutive to land in a single cell.
                int previous_app_id = Int32.MaxValue;
                int this_app_id;
                foreach( MyView pv in pvs )
                {
                    // Casting the nullable id throws InvalidOperationException if a row has a null
                    // application id.
                    this_app_id = (int)pv._application_id;

                    if( previous_app_id != this_app_id )
                    {
                        // An id change stores the previous application's cell. The first change
                        // has nothing to store and creates the cell instead.
                        if( cell != null )
                        {
                            caller.Report.SetCell(
                                tran,
                                previous_app_id,
                                ((Identity)Parent).Identifier,
                                Identifier,
                                cell,
								caller
                                );
                        }
                        else
                        {
                            cell = new Cell( cf_outer );
                        }

                        cell.Recycle(  );
                        // Every cell here gets RAG.NONE whatever the row data. Each row's own RAG
                        // text goes into the performance_rag field instead.
                        cell.RAG = RAG.NONE;

                        previous_app_id = this_app_id;
                    }

					// The "u" format gives yyyy-MM-dd HH:mm:ssZ without converting the time to
					// UTC. A DBNull time was mapped to DateTime.MinValue and prints in that form.
					tool["from"] = pv._from.ToString( "u" );
                    tool["to"  ] = pv._to.ToString( "u" );
					// The "g" format prints the integer count plainly, so 42 becomes "42".
					tool["process_count" ] = pv._value.ToString( "g" );
					tool["measure"] = pv._measure;
					tool["performance_rag"] = pv._rag;
					// The thresholds are stored as text, and a DBNull threshold shows as "0".
					tool["amber_threshold"] = pv._amber.ToString();
					tool["red_threshold"] = pv._red.ToString();

					// Every row is added, with no filtering on its values.
					cell.Add( tool );
                }

                // Stores the last application's cell, which the loop does not flush. The Length
                // check above guarantees that cell exists.
                caller.Report.SetCell(
                    tran,
                    previous_app_id,
                    ((Identity)Parent).Identifier,
                    Identifier,
                    cell,
					caller
                    );
            }
		} // End-Method: ProcessApplications


		// START-MYVIEW
		/// <summary>
		/// My view class.
		/// </summary>
		internal class MyView : View<MyView>
		{
			public int? _application_id = null;
            public DateTime _from = DateTime.MinValue;
            public DateTime _to = DateTime.MinValue;
			public int _value;
			public string _measure;
			/// <summary>
			/// ObjectFactory replaces this "" default with null when the column is DBNull.
			/// </summary>
			public string _rag = "";
			public int _amber;
			public int _red;

			/// <summary>
			/// Constructor.
			/// </summary>
			public MyView() : base()
			{
			} // End-Constructor: MyView()


			/// <summary>
			/// Create object.
			/// </summary>
			static
				protected
				MyView
				ObjectFactory(
				object[] aValues
				)
			{
				int idx = 0;
				MyView item = new MyView();

				// Eight columns are read by position: application id, from, to, count, measure,
				// RAG text, amber threshold and red threshold. The query's select list must keep
				// this order.
				item._application_id = aValues[idx] == DBNull.Value ? (int?)null : (int)aValues[idx];
				item.
					_from =
					aValues[++idx] == DBNull.Value ?
					DateTime.MinValue :
					(DateTime)aValues[idx] ;

				item.
					_to =
					aValues[++idx] == DBNull.Value ?
					DateTime.MinValue :
					(DateTime)aValues[idx] ;

				// The count column must arrive as a 64-bit integer. It is unboxed as Int64 first,
				// because unboxing straight to int would throw, and is then narrowed to int.
				// DBNull becomes 0.
				item._value = aValues[++idx] == DBNull.Value ? 0 : (int)(Int64)aValues[idx];
				item._measure = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._rag = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				// The amber and red columns must be 32-bit integers, and DBNull maps to 0.
				item._amber = aValues[++idx] == DBNull.Value ? 0 : (int)aValues[idx];
				item._red = aValues[++idx] == DBNull.Value ? 0 : (int)aValues[idx];

				return
					item;
			} // End-Method: ObjectFactory


			/// <summary>
			/// Bind parameter.
			/// </summary>
			static
				protected
				void
				BindParams(
				Transaction aTran
				)
			{
			} // End-Method: BindParams


			/// <summary>
			/// Marshal object.
			/// </summary>
			protected
				override
				void
				Marshal(
				Transaction aTran
				)
			{
			} // End-Method: Marshal


			/// <summary>
			/// Unmarshal object.
			/// </summary>
			protected
				override
				void
				Unmarshal(
				Transaction aTran
				)
			{
			} // End-Method: Unmarshal

			// START-MYVIEW-RETRIEVE
			public
				static
				MyView[]
				Retrieve(
				Transaction tran,
				ReportDataGenerator caller
				)
			{
				tran.CreateCommand();

				// Only the {APP_IDS} marker is replaced, with caller.ApplicationIDs inserted as
				// given.
				string
					cmdstr =
					Resource.GetStringResource
					(
						"BriveTor.ASM.XenAppRuleModule.PERF.CPU_PROCCNT_001.sql"
					);

				// BUILD THE SQL STATEMENT
				// SQL STATEMENT
				cmdstr =
					cmdstr.Replace
					(
						"{APP_IDS}",
						caller.ApplicationIDs
					);

				tran.Cmd.CommandText =
					cmdstr;

				tran.Cmd.CommandType =
					 CommandType.Text;

				// Executes through the caller's progress callback and poll interval and returns
				// one MyView per row.
				return
					View<MyView>.AsynchExecuteAndConstructArray
					(
						tran,
						caller.SqlExecutingCallback,
						caller.SqlExecutingCallbackPollInterval
					);
			} // End-Method: Retrieve
			// END-MYVIEW-RETRIEVE
		} // End-Class: MyView
		// END-MYVIEW
	} // End-Class: CPU_PROCCNT_001


	internal class TGFX_001: RulePropertiesImplementation
	{
		// constructor
		public TGFX_001( RuleGroup rule_group ) : base( rule_group )
		{
		}

        public override void
        ProcessApplications(
            Transaction tran,
			ReportDataGenerator caller
			)
		{
            // Unlike CPU_PROCCNT_001, this rule applies the rule's rag to each cell and reports
            // file rows.
            MyView[] pvs =
				MyView.RetrieveCplFiles(tran,caller);
			if( pvs == null ) { return; }
            if( pvs.Length>0 )
            {
                CellFields cf_outer = new CellFields();
                Cell cell = null;

                // inner report fields are the same for each cell in the outer report.
                // Define the microcell fields and their types.

                CellFields cf_inner = new CellFields();

				cf_inner.Add( "filename" );
				cf_inner.Add( "target_path" );
				cf_inner.Add( "version" );
				// version_number is declared as a NUMBER field. The other four fields use the
				// default type of CellFields.Add.
				cf_inner.Add( "version_number", ValueTypeEnum.NUMBER );
				cf_inner.Add( "type" );

                Microcell tool = new Microcell( cf_inner );

                // Uses the same grouping as above: the Int32.MaxValue start value opens the first
                // group, and only consecutive rows with equal ids share a cell.
                int previous_app_id = Int32.MaxValue;
                int this_app_id;
                foreach( MyView pv in pvs )
                {
                    // Throws InvalidOperationException if the application id column was null.
                    this_app_id = (int)pv._application_id;

                    if( previous_app_id != this_app_id )
                    {
                        if( cell != null )
                        {
                            caller.Report.SetCell(
                                tran,
                                previous_app_id,
                                ((Identity)Parent).Identifier,
                                Identifier,
                                cell,
								caller
                                );
                        }
                        else
                        {
                            cell = new Cell( cf_outer );
                        }

                        cell.Recycle(  );
                        cell.RAG = rag;

                        previous_app_id = this_app_id;
                    }

					tool["filename"] = pv._long_filename;
					tool["target_path"] = pv._target_path;
					tool["version"] = pv._version;
					tool["version_number"] = pv._version_number;
					tool["type"] = pv._type;

					// Every row is added, including rows with null file fields.
					cell.Add( tool );
                }

                // Flushes the final application's cell after the loop.
                caller.Report.SetCell(
                    tran,
                    previous_app_id,
                    ((Identity)Parent).Identifier,
                    Identifier,
                    cell,
					caller
                    );
            }
		} // End-Method: ProcessApplications


		private class MyView : View<MyView>
		{
			public int? _application_id = null;
			public string _long_filename;
			public string _target_path;
			public string _version;
			public Int64? _version_number = null;
			public string _type;

			public MyView() : base()
			{
			} // End-Constructor: MyView()


			static
				protected
				MyView
				ObjectFactory(
				object[] aValues
				)
			{
				int idx = 0;
				MyView item = new MyView();

				// Six columns are read by position: application id, long file name, target path,
				// version, version number and type. DBNull becomes null, and the version number
				// column must hold a 64-bit integer.
				item._application_id =
					aValues[idx] == DBNull.Value ?
					(int?)null : (int)aValues[idx]
					;
				item._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._version = aValues[++idx] == DBNull.Value ?
					null : (string)aValues[idx];
				item._version_number =
					aValues[++idx] == DBNull.Value ?
					(Int64?)null : (Int64)aValues[idx]
					;
				item._type = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

				return
					item;
			} // End-Method: ObjectFactory


			static
				protected
				void
				BindParams(
				Transaction aTran
				)
			{
			} // End-Method: BindParams


			protected
				override
				void
				Marshal(
				Transaction aTran
				)
			{
			} // End-Method: Marshal


			protected
				override
				void
				Unmarshal(
				Transaction aTran
				)
			{
			} // End-Method: Unmarshal

			/// <summary>
			/// Builds and runs the TGFX_001 query in the same way as Retrieve above, replacing only
			/// {APP_IDS}.
			/// </summary>
			public
				static
				MyView[]
				RetrieveCplFiles(
				Transaction tran,
				ReportDataGenerator caller
				)
			{
				tran.CreateCommand();

				string
					cmdstr =
					Resource.GetStringResource
					(
						"BriveTor.ASM.XenAppRuleModule.PERF.TGFX_001.sql"
					);

				// BUILD THE SQL STATEMENT
				cmdstr =
					cmdstr.Replace
					(
						"{APP_IDS}",
						caller.ApplicationIDs
					);

				tran.Cmd.CommandText =
					cmdstr;

				tran.Cmd.CommandType =
					CommandType.Text;

				return
					View<MyView>.AsynchExecuteAndConstructArray
					(
						tran,
						caller.SqlExecutingCallback,
						caller.SqlExecutingCallbackPollInterval
					);
			} // End-Method: RetrieveCplFiles
		} // End-Class: MyView
	} // End-Class: TGFX_001
} // End-Namespace: BriveTor.ASM.XenAppRuleModule.PERF
