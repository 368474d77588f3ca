/*
 * Turns stored COM usage data into relationships from a file to each COM CLSID it uses.
 * BuildRelationships joins the key ids of the given file entities into a comma-separated list and
 * places it into an embedded SQL script. Each row the script returns becomes one relationship. The
 * relationship links a file actor to a CLSID actor under a single relationship definition. That
 * definition is looked up once for each database configuration and then held in a static cache.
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
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic.Relationships.Builders
{
	class COMRelationshipBuilder : IRelationshipBuilder
	{
		public string Name
		{
			get
			{
				return "COMRelationshipBuilder";
			}
		}

		public void BuildRelationships(IEnumerable<asm_fileinfo> entities, Transaction tr, RelationshipDirectionEnum relationshipDirectionEnum, IBuilderCaller caller)
		{
			// Joins the key ids with ", " and no trailing separator, so ids 4, 9 and 12 become "4,
			// 9, 12". This text replaces the {FILEINFO_IDS} placeholder in the SQL.
			StringBuilder entity_ids_sb = new StringBuilder();
			bool b_first = true;

			foreach (asm_fileinfo ent in entities)
			{
				if (!b_first)
					entity_ids_sb.Append(", ");
				entity_ids_sb.Append(ent.long_key_id);
				b_first = false;
			}

			// Each result row is turned into a MyView by ObjectFactory, which reads the columns by
			// position.
			MyView[] sorted_rows = MyView.RetrieveFileInfoBoth(tr, caller, entity_ids_sb.ToString());

			group_and_add_relationships(tr, caller, sorted_rows);
		}

		private void group_and_add_relationships(Transaction tr, IBuilderCaller caller, MyView[] sorted_rows)
		{
			int i = 0;

			// Each row is passed on by itself, so one row leads to one EnsureRelationshipExists
			// call.
			foreach (MyView row in sorted_rows)
			{
				i++;

				add_relationship(tr, row, RelationshipDirectionEnum.DependedUpon, caller);
			}
		}

		private void add_relationship(Transaction tr, MyView row, RelationshipDirectionEnum direction, IBuilderCaller caller)
		{
			StringBuilder description = new StringBuilder();
			description.AppendFormat("File {0} uses the COM object with CLSID: {1}", row._left_filename, row._referenced_clsid);

			// The relationship is keyed by the long_key_id of both actors, so both actors are
			// obtained before it is created.
			FileInfoActor file_info_actor = FileInfoActor.EnsureActorExists(tr, row._left_fileinfo_id, row._left_filename);

			ClsidActor clsid_actor = ClsidActor.EnsureActorExists(tr, row._referenced_clsid);

			Relationship objRelationship = Relationship.EnsureRelationshipExists(tr,
				file_info_actor.DELEntity.long_key_id,
				clsid_actor.DELEntity.long_key_id,
				get_relationship_definition(tr).DELEntity.key_id,
				description.ToString()
				);
		}

		/// <summary>
		/// Holds one definition for each database configuration, because the definition's key_id
		/// belongs to the database the transaction runs against.
		/// </summary>
		private static PerDBCacheData<RelationshipDefinition> _relationship_definitions = new PerDBCacheData<RelationshipDefinition>();

		/// <summary>
		/// Returns the cached definition if there is one. Otherwise it calls EnsureExists and
		/// stores the result under the transaction's database configuration, so later calls against
		/// that configuration skip the lookup.
		/// </summary>
		private static RelationshipDefinition get_relationship_definition(Transaction tr)
		{
			RelationshipDefinition ret;
			if (! _relationship_definitions.TryGetData(tr.DBL_Transaction.DBConfiguration, out ret))
			{
				ret =
					RelationshipDefinition.EnsureExists(
						tr,
						"COMRelationship",
						"COM",
						"The left file instantiates the COM objects with the specified CLSID.",
						ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight,
						false,
						ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.ANALYSIS
						);
				_relationship_definitions.SetData(tr.DBL_Transaction.DBConfiguration, ret, true);
			}
			return ret;
		}

		/// <summary>
		/// One result row of the COM query; only ObjectFactory fills its fields.
		/// </summary>
		private class MyView : View<MyView>
		{
			public string _left_filename;
			public int? _left_fileinfo_id = null;
			public string _referenced_clsid;
			public MyView()
			{
			}

			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView obj = new MyView();

				int i = -1;

				// Columns are read in order: fileinfo id, file name, CLSID. This order must match
				// the SELECT list of the SQL resource. A DBNull becomes null, and any other value
				// is cast directly.
				obj._left_fileinfo_id = aValues[++i] == DBNull.Value ? (int?)null : (int)aValues[i];
				obj._left_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				obj._referenced_clsid = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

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

			public static MyView[] RetrieveFileInfoBoth(DataLayer.BaseLayer.Transaction tran, IBuilderCaller caller, string entity_ids)
			{
				return run_sql_from_resource(tran, caller, entity_ids,
					"BriveTor.ASM.BusinessLogic.Relationships.Builders.COMRelationshipBuilder_FileInfo.sql");
			}

			/// <summary>
			/// CreateCommand runs before tran.Cmd is used. The SQL text is read from the embedded
			/// resource, the placeholder is replaced as plain text, and the query runs with the
			/// caller's progress callback and poll interval.
			/// </summary>
			private static MyView[] run_sql_from_resource(DataLayer.BaseLayer.Transaction tran, IBuilderCaller caller, string entity_ids, string resource)
			{
				tran.CreateCommand();

				string sSQL = Resource.GetStringResource(resource);

				sSQL = sSQL.Replace("{FILEINFO_IDS}", entity_ids);

				tran.Cmd.CommandText = sSQL;
				tran.Cmd.CommandType = CommandType.Text;

				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}
	}
}
