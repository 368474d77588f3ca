/*
 * Reports, for each application in the caller's application set, the file rows returned by the
 * RPC_00X.sql resource query once it is filled with the caller's application ids and a long list
 * of Windows RPC, NDR, Mes and Uuid function names. RetrieveRPCFiles builds that name list in
 * plain, W and A forms, runs the query through the asynchronous executor, and ObjectFactory turns
 * each result row into a MyView. ProcessApplications then walks the rows in order, gathers
 * consecutive rows with the same application id into one Cell of microcells, and passes each
 * finished cell to caller.Report.SetCell with the parent's identifier and this rule's identifier.
 */
using System;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.XPModule.SECURT
{	
	#region RPC_001 class

	/// <summary>
	/// This class analyses package for RPC
	/// </summary>
	internal class RPC_001 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
	{
		#region Constructors

		public RPC_001(RuleGroup rule_group)
			: base(rule_group)
		{
		}

		#endregion
		#region Overrides 

		/// <summary>
		/// Makes one query, then emits one SetCell call per run of equal application ids in the
		/// result. An application with no returned rows gets no SetCell call from this method.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            // A null result ends processing with no cells set, and an empty array skips the loop
            // and the final SetCell, so nothing is reported in either case.
            MyView[] mv = MyView.RetrieveRPCFiles(tran, caller);

            if (mv == null)
                return;

			if (mv.Length > 0)
			{
                // fields stays empty and is only used to construct the single Cell. fields2
                // describes each microcell's five values, with version_number declared as a long
                // so it matches the long? read by ObjectFactory.
                CellFields fields = new CellFields();
                Cell cell = null;
                CellFields fields2 = new CellFields();
                fields2.Add("filename");
                fields2.Add("target_path");
                fields2.Add("version");      
                fields2.Add("version_number", ValueTypeEnum.VALUE_TYPE_LONG);
                fields2.Add("function_name");
                
				/* create reusable cell that we'll base cells on for every file */
				Microcell microcell = new Microcell(fields2);

				// int.MaxValue is the "no application yet" marker, so the first row always counts
				// as an application change unless its id is int.MaxValue.
				int last_application_id = int.MaxValue;

				foreach (MyView dir in mv)
				{
					// Value throws InvalidOperationException if the row's application id was NULL,
					// so the query must return an id on every row.
					int application_id = dir._application_id.Value;

					// Grouping only looks at the previous row, so rows of one application must
					// arrive together; for ids 5, 5, 7 the cell for 5 is set when 7 is first seen,
					// and the cell for 7 is set after the loop. If ids were interleaved, such as
					// 5, 7, 5, application 5 would get two separate SetCell calls.
					if (last_application_id != application_id)
					{
						/* Application changed */
						if (cell != null)
							/* It's not the first application - set the cell */
							caller.Report.SetCell(tran, last_application_id,
								((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier,
								Identifier, cell, caller);
						else
                            cell = new Cell(fields);

						/* Get or create a new cell view appropriate to this application. */
						cell.Recycle();
						cell.RAG = rag;

						// Updated only on a change, so after the loop it still holds the id of the
						// last group, which the final SetCell relies on.
						last_application_id = application_id;
					}

					// The same Microcell instance is refilled for every row before being passed to
					// cell.Add, so its values always reflect the current row; the five keys must
					// match the names added to fields2.
					microcell["filename"] = dir._long_filename;
					microcell["target_path"] = dir._target_path;
					microcell["version"] = dir._version;
					microcell["version_number"] = dir._version_number;
                    microcell["function_name"] = dir._fname;
					
					/* Add the attrs to the cell. */
					cell.Add(microcell);                    
				}

				/* Sorry, but we have to do the last one! */
				caller.Report.SetCell(tran, last_application_id,
					((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier,
					Identifier, cell, caller);
                
			}
		}

		#endregion Overrides        

		/// <summary>
		/// Row type for the RPC file query; its fields are filled by position in ObjectFactory, not
		/// by column name.
		/// </summary>
		private class MyView : View<MyView>
		{
            public int? _application_id;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number;
            // function name
            public string _fname;

			#region Protected instance methods

			/// <summary>
			/// Reads six columns in a fixed order (application id, long filename, target path,
			/// version, version number, function name), so the query's select list must keep that
			/// order. The pre-increment of j inside each test moves to the next column before both
			/// the DBNull check and the cast use it.
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues)
			{
                int j = 0;

                MyView v = new MyView();
                // Unboxing with (int) and (long) succeeds only when the database returns exactly
                // those types; a column of another numeric type would throw InvalidCastException.
                // DBNull becomes null in every nullable or string field.
                v._application_id = (aValues[j] != DBNull.Value) ? new Nullable<int>((int) aValues[j]) : null;
                v._long_filename = (aValues[++j] != DBNull.Value) ? (string) aValues[j] : null;
                v._target_path = (aValues[++j] != DBNull.Value) ? (string)aValues[j] : null;
                v._version = (aValues[++j] != DBNull.Value) ? (string)aValues[j] : null;
                v._version_number = (aValues[++j] != DBNull.Value) ? new Nullable<long>((long)aValues[j]) : null;          
                v._fname = (aValues[++j] != DBNull.Value) ? (string)aValues[j] : null;
               
				return v;
			}
            

			/// <summary>
			/// Binds nothing, because all filter values are written directly into the SQL text in
			/// RetrieveRPCFiles.
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{
				// no WHERE clause
			}

			/// <summary>
			/// Left empty: these rows are only read, never written back.
			/// </summary>
			protected override void Marshal(Transaction aTran)
			{
				
			}

			protected override void Unmarshal(Transaction aTran)
			{
				
			}
		
			#endregion

			#region Public class methods

            /// <summary>
            /// Prepares a new command on the transaction, fills the query template, and returns the
            /// executor's array of MyView rows, which ProcessApplications treats as possibly null.
            /// </summary>
            public static MyView[] RetrieveRPCFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();               
                
                // Base function names; each one is matched in three spellings below, so adding a
                // name here adds three entries to the SQL list.
                string[] win_api = { 
                                        "DceErrorInqText","MesBufferHandleReset", 
                                         "MesDecodeBufferHandleCreate","MesDecodeIncrementalHandleCreate",
                                         "MesEncodeDynBufferHandleCreate","MesEncodeFixedBufferHandleCreate",
                                         "MesEncodeIncrementalHandleCreate","MesHandleFree",
                                         "MesIncrementalHandleReset","MesInqProcEncodingId",
                                         "NdrGetUserMarshalInfo","RpcAbnormalTermination",
                                         "RpcAsyncAbortCall","RpcAsyncCancelCall",
                                         "RpcAsyncCompleteCall","RpcAsyncGetCallStatus",
                                         "RpcAsyncInitializeHandle","RpcAsyncRegisterInfo",
                                         "RpcBindingBind","RpcBindingCopy",
                                         "RpcBindingCreate","RpcBindingFree",
                                         "RpcBindingFromStringBinding","RpcBindingInqAuthClient",
                                         "RpcBindingInqAuthClientEx","RpcBindingInqAuthInfo",
                                         "RpcBindingInqAuthInfoEx","RpcBindingInqObject",
                                         "RpcBindingInqOption","RpcBindingReset",
                                         "RpcBindingServerFromClient","RpcBindingSetAuthInfo",
                                         "RpcBindingSetAuthInfoEx","RpcBindingSetObject",
                                         "RpcBindingSetOption","RpcBindingToStringBinding",
                                         "RpcBindingUnbind","RpcBindingVectorFree",
                                         "RpcCancelThread","RpcCancelThreadEx",
                                         "RpcCertGeneratePrincipalName","RpcDiagnoseError",
                                         "RpcEpRegister","RpcEpRegisterNoReplace",
                                         "RpcEpResolveBinding","RpcEpUnregister",
                                         "RpcErrorAddRecord","RpcErrorClearInformation",
                                         "RpcErrorEndEnumeration","RpcErrorGetNextRecord",
                                         "RpcErrorGetNumberOfRecords","RpcErrorLoadErrorInfo",
                                         "RpcErrorResetEnumeration","RpcErrorSaveErrorInfo",
                                         "RpcErrorStartEnumeration","RpcExceptionCode",
                                         "RpcIfIdVectorFree","RpcIfInqId",
                                         "RpcImpersonateClient","RpcMgmtEnableIdleCleanup",
                                         "RpcMgmtEpEltInqBegin","RpcMgmtEpEltInqDone",
                                         "RpcMgmtEpEltInqNext","RpcMgmtEpUnregister",
                                         "RpcMgmtInqComTimeout","RpcMgmtInqDefaultProtectLevel",
                                         "RpcMgmtInqIfIds","RpcMgmtInqServerPrincName",
                                         "RpcMgmtInqStats","RpcMgmtIsServerListening",
                                         "RpcMgmtSetAuthorizationFn","RpcMgmtSetCancelTimeout",
                                         "RpcMgmtSetComTimeout","RpcMgmtSetServerStackSize",
                                         "RpcMgmtStatsVectorFree","RpcMgmtStopServerListening",
                                         "RpcMgmtWaitServerListen","RpcNetworkInqProtseqs",
                                         "RpcNetworkIsProtseqValid","RpcNsBindingExport",
                                         "RpcNsBindingExportPnP","RpcNsBindingImportBegin",
                                         "RpcNsBindingImportDone","RpcNsBindingImportNext",
                                         "RpcNsBindingInqEntryName","RpcNsBindingLookupBegin",
                                         "RpcNsBindingLookupDone","RpcNsBindingLookupNext",
                                         "RpcNsBindingSelect","RpcNsBindingUnexport",
                                         "RpcNsBindingUnexportPnP","RpcNsEntryExpandName",
                                         "RpcNsEntryObjectInqBegin","RpcNsEntryObjectInqDone",
                                         "RpcNsEntryObjectInqNext","RpcNsGroupDelete",
                                         "RpcNsGroupMbrAdd","RpcNsGroupMbrInqBegin",
                                         "RpcNsGroupMbrInqDone","RpcNsGroupMbrInqNext",
                                         "RpcNsGroupMbrRemove","RpcNsMgmtBindingUnexport",
                                         "RpcNsMgmtEntryCreate","RpcNsMgmtEntryDelete",
                                         "RpcNsMgmtEntryInqIfIds","RpcNsMgmtHandleSetExpAge",
                                         "RpcNsMgmtInqExpAge","RpcNsMgmtSetExpAge",
                                         "RpcNsProfileDelete","RpcNsProfileEltAdd",
                                         "RpcNsProfileEltInqBegin","RpcNsProfileEltInqDone",
                                         "RpcNsProfileEltInqNext","RpcNsProfileEltRemove",
                                         "RpcObjectInqType","RpcObjectSetInqFn",
                                         "RpcObjectSetType","RpcProtseqVectorFree",
                                         "RpcRaiseException","RpcRevertToSelf",
                                         "RpcRevertToSelfEx","RpcServerInqBindings",
                                         "RpcServerInqCallAttributes","RpcServerInqDefaultPrincName",
                                         "RpcServerInqBindingHandle","RpcServerInqIf",
                                         "RpcServerListen","RpcServerRegisterAuthInfo",
                                         "RpcServerRegisterIf","RpcServerRegisterIf2",
                                         "RpcServerRegisterIfEx","RpcServerSubscribeForNotification",
                                         "RpcServerTestCancel","RpcServerUnregisterIf",
                                         "RpcServerUnregisterIfEx","RpcServerUnsubscribeForNotification",
                                         "RpcServerUseAllProtseqs","RpcServerUseAllProtseqsEx",
                                         "RpcServerUseAllProtseqsIf","RpcServerUseAllProtseqsIfEx",
                                         "RpcServerUseProtseq","RpcServerUseProtseqEx",
                                         "RpcServerUseProtseqEp","RpcServerUseProtseqEpEx",
                                         "RpcServerUseProtseqIf","RpcServerUseProtseqIfEx",
                                         "RpcSmAllocate","RpcSmClientFree",
                                         "RpcSmDestroyClientContext","RpcSmDisableAllocate",
                                         "RpcSmEnableAllocate","RpcSmFree",
                                         "RpcSmGetThreadHandle","RpcSmSetClientAllocFree",
                                         "RpcSmSetThreadHandle","RpcSmSwapClientAllocFree",
                                         "RpcSsAllocate","RpcSsContextLockExclusive",
                                         "RpcSsContextLockShared","RpcSsDestroyClientContext",
                                         "RpcSsDisableAllocate","RpcSsDontSerializeContext",
                                         "RpcSsEnableAllocate","RpcSsFree",
                                         "RpcSsGetThreadHandle","RpcSsSetClientAllocFree",
                                         "RpcSsSetThreadHandle","RpcSsSwapClientAllocFree",
                                         "RpcStringBindingCompose","RpcStringBindingParse",
                                         "RpcStringFree","RpcTestCancel",
                                         "UuidCompare","UuidCreate",
                                         "UuidCreateSequential","UuidCreateNil",
                                         "UuidEqual","UuidFromString",
                                         "UuidHash","UuidIsNil",
                                         "UuidToString" 
                                   };
                // The capacity of 100 is only an initial size; the builder grows as needed for the
                // full list.
                StringBuilder sb = new StringBuilder(100);
                for (int i = 0; i < win_api.Length; i++)
                {
                    // Every name yields three quoted entries: plain, W-suffixed and A-suffixed,
                    // for example 'UuidHash','UuidHashW','UuidHashA'.
                    sb.Append("'" + win_api[i] + "',");
                    sb.Append("'" + win_api[i] + "W',");
                    // Only the final A entry omits the trailing comma, so the result is a valid
                    // comma-separated list for an SQL IN clause without a trailing separator.
                    if (i == win_api.Length - 1)
                        sb.Append("'" + win_api[i] + "A'");
                    else
                        sb.Append("'" + win_api[i] + "A',");
                     
                }
                // The same resource template is used by RPC_002, which fills the same two
                // placeholders with its own values.
                string query = Resource.GetStringResource("BriveTor.ASM.XPModule.SECURT.RPC_00X.sql");

                // Replace substitutes every occurrence of each placeholder, so the template may
                // use either one more than once. The ids are inserted as text, so
                // caller.ApplicationIDs must already be a comma-separated list of ids.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                query = query.Replace("{API_CALLS}", sb.ToString());

                // The query is run as plain text, not as a stored procedure.
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command through the caller's polling callback at the caller's interval
                // and converts the rows with ObjectFactory.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval, null);
            }

			#endregion
		}
	}
	#endregion
}
