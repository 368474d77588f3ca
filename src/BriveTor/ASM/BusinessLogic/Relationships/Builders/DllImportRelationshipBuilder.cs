/*
 * Turns imported-function data into relationships where one file depends on another file that
 * provides functions it imports. BuildRelationships joins the file entity key ids into a
 * comma-separated list and picks an embedded SQL script based on the requested direction. The
 * returned rows are split into runs of adjacent rows that share the same pair of left and right
 * file ids. Each run becomes one relationship, and its description lists every imported function
 * in that run. The relationship definition is cached for each database configuration, with a lock
 * around the first lookup and creation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic.Relationships.Builders
{
	class DllImportRelationshipBuilder : IRelationshipBuilder
	{
		public string Name
		{
			get
			{
				return "DLLImportRelationshipBuilder";
			}
		}

		public void BuildRelationships(IEnumerable<asm_fileinfo> entities, Transaction tr, RelationshipDirectionEnum relationshipDirectionEnum, IBuilderCaller caller)
		{
			// Produces text such as "4, 9, 12", which replaces {FILEINFO_IDS} in whichever SQL
			// script is chosen below.
			StringBuilder entity_ids_sb = new StringBuilder();
			bool b_first = true;

			foreach (asm_fileinfo ent in entities)
			{
				if ( ! b_first)
					entity_ids_sb.Append(", ");
				entity_ids_sb.Append(ent.long_key_id);
				b_first = false;
			}

			// Only DependsUpon and Both select a query. DependedUpon and any other value throw
			// before a query runs.
			MyView[] sorted_rows = new MyView[0];

			switch (relationshipDirectionEnum)
			{
				case RelationshipDirectionEnum.DependsUpon:
					sorted_rows = MyView.RetrieveFileInfoDependsUpon(tr, caller, entity_ids_sb.ToString());
					break;
				
				case RelationshipDirectionEnum.Both:
					sorted_rows = MyView.RetrieveFileInfoBoth(tr, caller, entity_ids_sb.ToString());
					break;
				
				case RelationshipDirectionEnum.DependedUpon:
				default:
					// Not currently supported.
					throw new ASMException("Unsupported relationship direction specified in " + Name + ".BuildRelationships");
			}

			group_and_add_relationships(tr, caller, sorted_rows);
		}

		/// <summary>
		/// Groups adjacent rows that have the same left and right fileinfo ids. For example, rows
		/// (1,2,A), (1,2,B), (1,3,C) give two calls: [A,B] for 1→2 and [C] for 1→3. The same pair
		/// appearing in rows that are not next to each other gives separate calls.
		/// </summary>
		private void group_and_add_relationships(Transaction tr, IBuilderCaller caller, MyView[] sorted_rows)
		{
			int i = 0;
			List<MyView> cur_grp = new List<MyView>();

			foreach (MyView row in sorted_rows)
			{
				i++;

				int last_idx = cur_grp.Count - 1;
				// A row that differs from the last row of the group closes the group. Nullable ==
				// treats two null ids as equal.
				if (cur_grp.Count > 0 && 
					! (cur_grp[last_idx]._left_fileinfo_id == row._left_fileinfo_id && 
						cur_grp[last_idx]._right_fileinfo_id == row._right_fileinfo_id) 
				  )
				{
					add_relationship(tr, cur_grp, caller);
					cur_grp.Clear();
				}

				cur_grp.Add(row);
			}
			// Sends the last open group. The check means add_relationship, which reads element 0,
			// is never given an empty list.
			if ( cur_grp.Count > 0 )
				add_relationship(tr, cur_grp, caller);
		}

		private void add_relationship(Transaction tr, List<MyView> related_rows, IBuilderCaller caller)
		{
			MyView first_row = related_rows[0];

			StringBuilder description = new StringBuilder();
			// Yields text such as "File a.exe depends upon file b.dll because it imports
			// functions: ", followed by one newline-and-tab line for each function in the group.
			description.AppendFormat("File {0} depends upon file {1} because it imports functions: ", first_row._left_filename, first_row._right_filename);
			foreach (MyView row in related_rows)
			{
				description.AppendFormat(System.Environment.NewLine + "\t{0}", row._imported_fn);
			}
			
			// The ids and names come from the first row. Every row in the group has the same id
			// pair, so this stands for the whole group.
			FileInfoActor left_actor = FileInfoActor.EnsureActorExists(tr, related_rows[0]._left_fileinfo_id, first_row._left_filename);
			
			FileInfoActor right_actor = FileInfoActor.EnsureActorExists(tr, related_rows[0]._right_fileinfo_id, first_row._right_filename);

			Relationship objRelationship = Relationship.EnsureRelationshipExists(tr,
				left_actor.DELEntity.long_key_id,
				right_actor.DELEntity.long_key_id,
				get_fileinfo_relationship_definition(tr).DELEntity.key_id,
				description.ToString()
				);
		}

		private static PerDBCacheData<RelationshipDefinition> _relationship_definitions = new PerDBCacheData<RelationshipDefinition>();

		/// <summary>
		/// The first TryGetData runs without locking, so a cached hit costs no lock. The second
		/// TryGetData inside the lock stops two threads that both missed from each calling
		/// EnsureExists and SetData for the same configuration.
		/// </summary>
		private static RelationshipDefinition get_fileinfo_relationship_definition(Transaction tr)
		{
			// This is a bit tricky, because the DB id is unknown at class-load time.
			RelationshipDefinition ret;
			if (! _relationship_definitions.TryGetData(tr.DBL_Transaction.DBConfiguration, out ret))
			{
				lock (_relationship_definitions)
				{
					if (! _relationship_definitions.TryGetData(tr.DBL_Transaction.DBConfiguration, out ret))
					{
						ret =
							RelationshipDefinition.EnsureExists(
								tr,
								"DllImportRelationship",
								"API Import",
								"The left file's PE import section declares imports that are provided by the right file.",
								ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight,
								false,
								ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.ANALYSIS
								);
						_relationship_definitions.SetData(tr.DBL_Transaction.DBConfiguration, ret, false);
					}
				}
			}
			return ret;
		}

		private class MyView : View<MyView>
		{
			public string _left_filename;
			public int? _left_fileinfo_id = null;
			public string _imported_fn;
			public string _right_filename;
			public int? _right_fileinfo_id = null;
			public MyView()
			{
			}

			/// <summary>
			/// Columns are read in order: left id, left name, imported function, right id, right
			/// name. This order must match the SELECT list of both SQL resources.
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView obj = new MyView();

				int i = -1;

				obj._left_fileinfo_id = aValues[++i] == DBNull.Value ? (int?)null : (int)aValues[i];
				obj._left_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				obj._imported_fn = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				obj._right_fileinfo_id = aValues[++i] == DBNull.Value ? (int?)null : (int)aValues[i];
				obj._right_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

				return obj;
			}

			protected static void BindParams(DataLayer.BaseLayer.Transaction aTran)
			{
			}

			protected override void Marshal(DataLayer.BaseLayer.Transaction aTran)
			{
			}

			protected override void Unmarshal(DataLayer.BaseLayer.Transaction aTran)
			{
			}

			/// <summary>
			/// Both retrieval methods follow the same steps and differ only in which embedded
			/// script they load: create the command, replace the placeholder with the id list, then
			/// run it with the caller's callback and poll interval.
			/// </summary>
			public static MyView[] RetrieveFileInfoBoth(DataLayer.BaseLayer.Transaction tran, IBuilderCaller caller, string ids_string)
			{
				tran.CreateCommand();

				string sSQL = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.Relationships.Builders.DllImportRelationshipBuilder_FileInfo_Both.sql");

				sSQL = sSQL.Replace("{FILEINFO_IDS}", ids_string);

				tran.Cmd.CommandText = sSQL;
				tran.Cmd.CommandType = CommandType.Text;

				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}

			public static MyView[] RetrieveFileInfoDependsUpon(DataLayer.BaseLayer.Transaction tran, IBuilderCaller caller, string ids_string)
			{
				tran.CreateCommand();

				string sSQL = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.Relationships.Builders.DllImportRelationshipBuilder_FileInfo_DependsUpon.sql");

				sSQL = sSQL.Replace("{FILEINFO_IDS}", ids_string);

				tran.Cmd.CommandText = sSQL;
				tran.Cmd.CommandType = CommandType.Text;

				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}
	}
}
