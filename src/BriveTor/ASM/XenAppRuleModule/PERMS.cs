/*
 * Runs the ALL_001 query for the caller's applications and reports, per application, rows of
 * product name, manufacturer, version, version number, property and value. Consecutive rows with
 * the same application id are gathered into one reused Cell, with each row added as a Microcell.
 * The cell is stored with caller.Report.SetCell whenever the id changes and once more after the
 * last row.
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
	PERMS
{
	internal class ALL_001: RulePropertiesImplementation
	{
		// constructor
		public ALL_001( RuleGroup rule_group ) : base( rule_group )
		{
		}

        public override void
        ProcessApplications(
            Transaction tran,
			ReportDataGenerator caller
			)
		{
            MyView[] pvs =
				MyView.Execute(tran,caller);
			// A null result ends the rule without touching the report.
			if( pvs == null ) { return; }
            if( pvs.Length>0 )
            {
                CellFields cf_outer = new CellFields();
                Cell cell = null;

                // inner report fields are the same for each cell in the outer report.
                // Define the microcell fields and their types.

                CellFields cf_inner = new CellFields();

				cf_inner.Add( "product_name" );
				cf_inner.Add( "manufacturer" );
				cf_inner.Add( "version" );
				cf_inner.Add( "version_number", ValueTypeEnum.NUMBER );
				cf_inner.Add( "property" );
				cf_inner.Add( "value" );

                Microcell tool = new Microcell( cf_inner );

                // Int32.MaxValue means no application yet. Rows for one application must be
                // consecutive, or that application gets stored more than once.
                int previous_app_id = Int32.MaxValue;
                int this_app_id;
                foreach( MyView pv in pvs )
                {
                    // Throws InvalidOperationException if the query returned a null application
                    // id.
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
                        // The reused cell is recycled and given the rule's rag value once per
                        // application.
                        cell.RAG = rag;

                        previous_app_id = this_app_id;
                    }

					tool["product_name"] = pv._product_name;
					tool["manufacturer"] = pv._manufacturer;
					tool["version"] = pv._version;
					tool["version_number"] = pv._version_number;
					tool["property"] = pv._property;
					tool["value"] = pv._value;

					// Every row is added; the Microcell is refilled from the next row on the
					// following pass.
					cell.Add( tool );
				}

                // Stores the last application's cell; pvs.Length > 0 ensures a cell was created.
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
			public string _product_name;
			public string _manufacturer;
			public string _version;
			public Int64? _version_number = null;
			public string _property;
			public string _value;

			public MyView() : base()
			{
			} // End-Constructor: MyView()


			// START-OBJECTFACTORY-BODY-MYVIEW
			static
				protected
				MyView
				ObjectFactory(
				object[] aValues
				)
			{
				int idx = 0;
				MyView item = new MyView();

				// Columns are read by position in the order application id, product name,
				// manufacturer, version, version number, property and value, so the query must
				// return them that way.
				item._application_id =
					aValues[idx] == DBNull.Value ?
					(int?)null : (int)aValues[idx]
					;
				item._product_name = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._manufacturer = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._version = aValues[++idx] == DBNull.Value ?
					null : (string)aValues[idx];
				// A missing version number becomes 0 here rather than null, so the NUMBER field
				// gets 0 for such rows.
				item._version_number =
					aValues[++idx] == DBNull.Value ?
					(Int64?)0 : (Int64)aValues[idx]
					;
				item._property = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				// A DBNull value becomes an empty string, while the other text columns become
				// null.
				item._value = aValues[++idx] == DBNull.Value ? "" : (string)aValues[idx];

				return
					item;
			} // End-Method: ObjectFactory
			// END-OBJECTFACTORY-BODY-MYVIEW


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

			// START-MYVIEW-EXECUTE
			public
				static
				MyView[]
				Execute(
				Transaction tran,
				ReportDataGenerator caller
				)
			{
				tran.CreateCommand();

				// The embedded query has a single {APP_IDS} marker, filled with
				// caller.ApplicationIDs as given.
				string
					cmdstr =
					Resource.GetStringResource
					(
						"BriveTor.ASM.XenAppRuleModule.PERMS.ALL_001.sql"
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
					System.Data.CommandType.Text;

				// Runs the command with the caller's progress callback and poll interval and
				// returns one MyView per result row.
				return
					View<MyView>.AsynchExecuteAndConstructArray
					(
						tran,
						caller.SqlExecutingCallback,
						caller.SqlExecutingCallbackPollInterval
					);
			} // End-Method: Execute
			// END-MYVIEW-EXECUTE
		} // End-Class: MyView
	} // End-Class: ALL_001
} // End-Namespace: BriveTor.ASM.XenAppRuleModule.PERMS
