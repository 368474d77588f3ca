/*
 * Builds, for one application, the list of application pairs that are related directly, through
 * their providers, or both, with all evidence for one ordered (left, right) pair gathered into a
 * single object. ReadApplicationRelationships passes one SortedDictionary first to
 * read_direct_relationships and then to read_provider_relationships. Each read method looks up a
 * bucket for the pair and adds to it, creating the bucket if the pair is new. The dictionary
 * compares keys with CompareTo, so two instances with the same left and right application ids
 * share one bucket. Direct links go into _direct_rels, and provider links, read through the nested
 * view's SQL query, go into _provider_rels. Convert and the implicit operator then map each bucket
 * to the business object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BriveTor.ASM.Common.BusinessLogic;
using AE = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Objects.Relationships;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using BusinessObjects = BriveTor.ASM.BusinessLogic.Objects;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Relationships
    {
    /// <summary>
    /// A BL definition of information  defining a relationship between two applications.
    /// </summary>
    /// <remarks>The relationship can be direct, inferred or a combination of the two.</remarks>
    public class ApplicationRelationship : IComparable<ApplicationRelationship>
    {
        /// <summary>
        /// Set only by the two read methods; CompareTo dereferences both application fields, so an
        /// instance is usable as a dictionary key only once both are assigned.
        /// </summary>
        private Application _left_app;
        private Application _right_app;


        /// <summary>
        /// Every direct relationship found for this (left, right) pair, gathered across calls to
        /// read_direct_relationships.
        /// </summary>
        private List<DirectApplicationRelationship> _direct_rels = new List<DirectApplicationRelationship>();
        /// <summary>
        /// One entry per provider query row that resolved to this (left, right) pair.
        /// </summary>
        private List<ProviderToProviderRelationship> _provider_rels = new List<ProviderToProviderRelationship>();
        #region Entity

        /// <summary>
        /// Maps rows of the provider relationship query; the public fields follow the query's
        /// column order, which ObjectFactory depends on.
        /// </summary>
        class MyAppRelationshipsView : View<MyAppRelationshipsView>
        {
            public int? prov_app_id_l;
            public int? prov_entity_id_l;
            public long? prov_rel_id_l;
            public long? res_actor_id_l;
            public long? res_rel_id;
            public string res_rel_description;
            public long? res_actor_id_r;
            public int? prov_app_id_r;
            public int? prov_entity_id_r;
            public long? prov_rel_id_r;
            public string prov_actor_type_identifier_r;


            /// <summary>
            /// Reads columns strictly by position: i starts at -1, so prov_app_id_l reads index 0
            /// and prov_actor_type_identifier_r reads index 10. DBNull becomes null. The (int) and
            /// (long) casts unbox, so a column whose boxed type is not exactly int or long throws
            /// InvalidCastException.
            /// </summary>
            protected static new MyAppRelationshipsView ObjectFactory(Object[] aValues)
            {
                MyAppRelationshipsView obj = new MyAppRelationshipsView();
                int i = -1;
                obj.prov_app_id_l = (aValues[++i] != DBNull.Value) ? (int?)((int)aValues[i]) : default(int?);
                obj.prov_entity_id_l = (aValues[++i] != DBNull.Value) ? (int?)((int)aValues[i]) : default(int?);
                obj.prov_rel_id_l = (aValues[++i] != DBNull.Value) ? (long?)((long)aValues[i]) : default(long?);
                obj.res_actor_id_l = (aValues[++i] != DBNull.Value) ? (long?)((long)aValues[i]) : default(long?);
                obj.res_rel_id = (aValues[++i] != DBNull.Value) ? (long?)((long)aValues[i]) : default(long?);
                obj.res_rel_description = (aValues[++i] != DBNull.Value) ? (string)aValues[i] : default(string);
                obj.res_actor_id_r = (aValues[++i] != DBNull.Value) ? (long?)((long)aValues[i]) : default(long?);
                obj.prov_app_id_r = (aValues[++i] != DBNull.Value) ? (int?)((int)aValues[i]) : default(int?);
                obj.prov_entity_id_r = (aValues[++i] != DBNull.Value) ? (int?)((int)aValues[i]) : default(int?);
                obj.prov_rel_id_r = (aValues[++i] != DBNull.Value) ? (long?)((long)aValues[i]) : default(long?);
                obj.prov_actor_type_identifier_r = (aValues[++i] != DBNull.Value) ? (string)aValues[i] : default(string);

                return obj;
            }

            protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
            {
            }

            protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
            {
            }

            protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
            {
            }

            internal static MyAppRelationshipsView[] GetRelationships(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, ApplicationRelationship relationshipBuilder, IEnumerable<int> excluding_provider_os_ids, IEnumerable<StickyApplicationId> app_ids)
            {
                // Joins the ids with ", ", so ids 3 and 7 become "3, 7" in the {APP_IDS}
                // placeholder.
                StringBuilder app_id_sb = new StringBuilder();
                bool first = true;
                foreach (StickyApplicationId app_id in app_ids)
                {
                    int app_id_value = (int)app_id;
                    if (false == first)
                    {
                        app_id_sb.Append(", ");
                    }
                    app_id_sb.Append(app_id_value.ToString());
                    first = false;
                }
                string app_ids_parameter = app_id_sb.ToString();
                // With no ids the placeholder would be left empty, so an empty sequence is
                // rejected with an exception instead.
                if (app_ids_parameter.Length == 0)
                {
                    throw new ApplicationException("No application ids were specified when retrieving application relationships");
                }



                // Default used when no OS ids are given, so the {OS_IDS} placeholder is never
                // replaced with empty text; a single id of 12 gives "12" instead.
                string os_ids = int.MaxValue.ToString();
                StringBuilder os_id_sb = new StringBuilder();
                first = true;
                foreach(int os_id in excluding_provider_os_ids)
                {
                    if(!first)
                    {
                        os_id_sb.Append(", ");
                    }
                    os_id_sb.Append(os_id.ToString());
                    first = false;
                }
                if(os_id_sb.Length != 0)
                {
                    os_ids = os_id_sb.ToString();
                }

                // Must run before tran.Cmd is used below.
                tran.CreateCommand();
                {
                    // The SQL is loaded from an embedded resource and its {OS_IDS} and {APP_IDS}
                    // tokens are replaced by plain text substitution, so the values enter the
                    // query text itself rather than as parameters.
                    string sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.Relationships.AppRelationship_Retrieve.sql");
                    sql = sql.Replace("{OS_IDS}", os_ids);
                    sql = sql.Replace("{APP_IDS}", app_ids_parameter);
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    // Passes a TimeSpan of ten minutes; each returned row is built through
                    // ObjectFactory.
                    return AsynchExecuteAndConstructArray(tran, null, new TimeSpan(0, 10, 0), null);
                }
            }

        }

        #endregion
        /// <summary>
        /// Read relationships between applications (infers relationships).
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <param name="application_id">The application id.</param>
        /// <returns>The list of relationships that satisfy the filtering process.</returns>
        public static List<ApplicationRelationship> ReadApplicationRelationships(Transaction tr, StickyApplicationId application_id)
        {
            // This id is the one value placed in the {OS_IDS} list of the provider query.
            int os_family_id = new AE.snap_os().Vista(tr);

            // Keyed by the instances themselves and ordered by CompareTo, so a lookup with a
            // freshly built instance finds the existing bucket for the same (left, right)
            // application ids. (A, B) and (B, A) remain separate keys.
            SortedDictionary<ApplicationRelationship, ApplicationRelationship> grouping_collection = new SortedDictionary<ApplicationRelationship, ApplicationRelationship>();

            // add direct relationships to appropriate grouping bucket
            read_direct_relationships(tr, application_id, grouping_collection);

            // add providers relationships to appropriate grouping bucket
            read_provider_relationships(tr, application_id, grouping_collection, os_family_id);


            // The keys come out in comparer order, so the result is sorted by left application id
            // and then by right application id.
            List<ApplicationRelationship> ret = new List<ApplicationRelationship>(grouping_collection.Keys);
            return ret;
        }
        /// <summary>
        /// Reads the provider relationships.
        /// </summary>
        /// <param name="tr">The tr.</param>
        /// <param name="application_id">The application_id.</param>
        /// <param name="grouping_collection">The grouping_collection.</param>
        /// <param name="filtering_os_id">The os id passed to the provider relationship query.</param>
        private static void read_provider_relationships(Transaction tr, StickyApplicationId application_id, 
                                                        SortedDictionary<ApplicationRelationship, ApplicationRelationship> grouping_collection,
                                                        int filtering_os_id)
        {
            // Queries for exactly one application and one OS id; no relationship builder is
            // passed.
            MyAppRelationshipsView[] rels = MyAppRelationshipsView.GetRelationships((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tr, null, new int[] { filtering_os_id }, new StickyApplicationId[]{application_id});
            foreach (MyAppRelationshipsView cmp_tuple in rels)
            {
                ApplicationRelationship rel = null;
                // Skips rows missing either provider application and rows where both sides are the
                // same application, so a pair never relates an application to itself.
                if (cmp_tuple.prov_app_id_r != null && cmp_tuple.prov_app_id_l != null && cmp_tuple.prov_app_id_r != cmp_tuple.prov_app_id_l)
                {
                    ApplicationRelationship app_rel = new ApplicationRelationship();
                    app_rel._left_app = new Application(tr, new ApplicationId((StickyApplicationId)cmp_tuple.prov_app_id_l.Value));
                    app_rel._right_app = new Application(tr, new ApplicationId((StickyApplicationId)cmp_tuple.prov_app_id_r.Value));
                
                    
                    // Lookup-or-add: if the pair already has a bucket, the new instance is dropped
                    // and the row's data goes into the existing one.
                    if (false == grouping_collection.TryGetValue(app_rel, out rel))
                    {
                        rel = app_rel;
                        grouping_collection.Add(rel, rel);
                    }

                    // Each row adds one provider link made of three relationships loaded from the
                    // row's left provider, right provider and resource-to-resource ids.
                    ProviderToProviderRelationship prov_rel = new ProviderToProviderRelationship();
                    prov_rel.LeftProviderRelationship = new Relationship(tr, cmp_tuple.prov_rel_id_l.Value);
                    prov_rel.RightProviderRelationship = new Relationship(tr, cmp_tuple.prov_rel_id_r.Value);
                    prov_rel.ResourceToResourceRelationship = new Relationship(tr, cmp_tuple.res_rel_id.Value);
                    rel._provider_rels.Add(prov_rel);
                }
            }
        }


        /// <summary>
        /// Reads the direct relationships.
        /// </summary>
        /// <param name="tr">The tr.</param>
        /// <param name="application_id">The application_id.</param>
        /// <param name="grouping_collection">The grouping_collection.</param>
        private static void read_direct_relationships(Transaction tr, StickyApplicationId application_id, 
                                                    SortedDictionary<ApplicationRelationship, ApplicationRelationship> grouping_collection)
        {
            // Returns relationships with the queried application on either side, so a pair's
            // orientation follows the stored left and right actors.
            List<DirectApplicationRelationship> relevent_direct_relationships = DirectApplicationRelationship.ReadApplicationRelationships(tr, application_id);
            
            foreach (DirectApplicationRelationship rel_to_app in relevent_direct_relationships)
            {
                ApplicationRelationship app_rel = new ApplicationRelationship();
                
                try
                {
                    // Each actor's entity_id is taken as the application id. If either actor or
                    // application cannot be loaded, EntityNotFound skips this relationship
                    // entirely.
                    app_rel._left_app = new Application(tr, new ApplicationId((StickyApplicationId)new ApplicationActor(tr, rel_to_app.DELEntity.left_actor_id).DELEntity.entity_id.Value));
                    app_rel._right_app = new Application(tr, new ApplicationId((StickyApplicationId)new ApplicationActor(tr, rel_to_app.DELEntity.right_actor_id).DELEntity.entity_id.Value));
                }
                catch (EntityNotFound)
                {
                    continue;
                }
                ApplicationRelationship the_grouping;
                // Same lookup-or-add as the provider read. Because this read runs first, a pair
                // found by both reads keeps the bucket created here.
                if (false == grouping_collection.TryGetValue(app_rel, out the_grouping))
                {
                    the_grouping = app_rel;
                    grouping_collection.Add(the_grouping, the_grouping);
                }

                the_grouping._direct_rels.Add(rel_to_app);
            }
        }




        #region Sorting
        /// <summary>
        /// Orders by left application id and then by right application id. For example, (5, 9)
        /// compared with (5, 2) has equal left ids, and since 9 &gt; 2 it returns 1. It returns 0
        /// only when both ids match, which is what merges buckets.
        /// </summary>
        public int CompareTo(ApplicationRelationship other)
        {
            if (_left_app.DELEntity.application_id < other._left_app.DELEntity.application_id) return -1;
            if (_left_app.DELEntity.application_id > other._left_app.DELEntity.application_id) return 1;

            if (_right_app.DELEntity.application_id < other._right_app.DELEntity.application_id) return -1; ;
            if (_right_app.DELEntity.application_id > other._right_app.DELEntity.application_id) return 1; ;



            return 0;
        }
        #endregion

        #region Conversions
        /// <summary>
        /// Builds the business object and converts each list element with Relationship.Convert or
        /// ProviderToProviderRelationship.Convert.
        /// </summary>
        public static BusinessObjects.Relationships.ApplicationRelationship Convert(ApplicationRelationship src)
        {
            return new BusinessObjects.Relationships.ApplicationRelationship()
            {
                LeftApplication = src._left_app,
                RightApplication = src._right_app,
                DirectRelationships = src._direct_rels.ConvertAll<BusinessObjects.Relationships.Relationship>(Relationship.Convert),
                ProviderRelationships = src._provider_rels.ConvertAll<BusinessObjects.Relationships.ProviderToProviderRelationship>(ProviderToProviderRelationship.Convert)
            };
        }

        /// <summary>
        /// Lets a grouped relationship be used wherever the business object is expected.
        /// </summary>
        public static implicit operator BusinessObjects.Relationships.ApplicationRelationship(ApplicationRelationship src)
        {
            return Convert(src);
        }

        #endregion
    }

}
