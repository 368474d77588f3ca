using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using AE = BriveTor.ASM.DataLayer.EntityLayer;
using BusinessObjects = BriveTor.ASM.BusinessLogic.Objects;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Relationships
    {
    /// <summary>
    /// A BL object that defines and ensures a relationship between two applications.
    /// </summary>
    public class DirectApplicationRelationship : TypedRelationship<ApplicationActor, ApplicationActor>
    {

        /// <summary>
        /// Instantiate a BL object representing direct relationship between two applications.
        /// </summary>
        /// <param name="tr">The transaction in which to instantiate the object</param>
        /// <param name="direct_relationship_id">The Id of the direct relationship</param>
        public DirectApplicationRelationship(Transaction tr, long direct_relationship_id) : base(tr, direct_relationship_id)
            {
            }

        /// <summary>
        /// Wraps a row that has already been retrieved.
        /// </summary>
        private DirectApplicationRelationship(Transaction tr, AE.rel_relates_to direct_relationship) : base(tr, direct_relationship)
        {
        }
        #region Entity

        /// <summary>
        /// Retrieve applications from a set of relationship ids
        /// </summary>
        /// <param name="tr">The transaction</param>
        /// <param name="relationship_ids">The relationship ids</param>
        /// <returns>The applications</returns>
        public static List<DirectApplicationRelationship> Read(Transaction tr, List<long> relationship_ids)
        {
            // An empty id list means every relationship that touches any application actor.
            // Otherwise each id is looked up individually.
            List<DirectApplicationRelationship> ret = new List<DirectApplicationRelationship>();
            if (relationship_ids.Count == 0)
            {
                // Shared across all actors so that a relationship seen from both of its
                // application ends is added only once.
                Dictionary<long, long> added_rels = new Dictionary<long, long>();
                AE.rel_actor act = new AE.rel_actor();
                act.actor_type_id = AE.rel_actor_type.Application(tr);
                foreach (AE.rel_actor app_act in act.Lookup(tr))
                {
                    get_application_relationships_for_actor(tr, ret, added_rels, new ApplicationActor(tr, app_act));
                }
            }
            else
            {
                // Per-id failures are collected and thrown together after the loop, so one bad id
                // does not stop the other lookups. If any id fails, nothing is returned.
                BatchExceptions batch_exc = new BatchExceptions();
                foreach (long id in relationship_ids)
                {
                    try
                    {
                        DirectApplicationRelationship item = null;
                        AE.rel_relates_to rel = new AE.rel_relates_to();
                        rel.long_key_id = id;

                        AE.rel_relates_to[] x = rel.Lookup(tr);
                        // An id with no matching row still adds a null entry to the result.
                        if (x.Length > 0)
                        {
                            item = new DirectApplicationRelationship(tr, x[0]);
                        }
                        ret.Add(item);
                    }
                    catch (Exception ex)
                    {
                        batch_exc.AddException(new ASMException("Failed to retrieve ApplicationRelationship with id: " + id.ToString(), ex));
                    }
                }

                batch_exc.ThrowOnExceptions();
            }
            return ret;
        }

        /// <summary>
        /// Adds the relationships where this actor is on either side and the other side is also an
        /// application actor. Relationship ids already in added_rels are skipped, and each added id
        /// is recorded there.
        /// </summary>
        private static void get_application_relationships_for_actor(Transaction tr, List<DirectApplicationRelationship> ret, Dictionary<long, long> added_rels, ApplicationActor app_actor)
        {

            AE.rel_actor apsrc_act = app_actor.DELEntity;

            AE.rel_relates_to rel_l = new AE.rel_relates_to();
            rel_l.left_actor_id = apsrc_act.long_key_id;
            foreach (AE.rel_relates_to rel in rel_l.Lookup(tr))
            {
                // Checking for duplicates first avoids loading the other actor for relationships
                // already taken.
                if (false == added_rels.ContainsKey(rel.long_key_id))
                {
                    AE.rel_actor act = new Actor(tr, rel.right_actor_id).DELEntity;
                    if (act.actor_type_id == AE.rel_actor_type.Application(tr))
                    {
                        ret.Add(new DirectApplicationRelationship(tr, rel));
                        added_rels.Add(rel.long_key_id, rel.long_key_id);
                    }
                }
            }


            rel_l = new AE.rel_relates_to();
            rel_l.right_actor_id = apsrc_act.long_key_id;
            // Second pass, with the actor on the right side. A relationship whose two sides are
            // the same actor was already recorded in the first pass and is not added twice.
            foreach (AE.rel_relates_to rel in rel_l.Lookup(tr))
            {
                if (false == added_rels.ContainsKey(rel.long_key_id))
                {
                    AE.rel_actor act = new Actor(tr, rel.left_actor_id).DELEntity;
                    if (act.actor_type_id == AE.rel_actor_type.Application(tr))
                    {
                        ret.Add(new DirectApplicationRelationship(tr, rel));
                        added_rels.Add(rel.long_key_id, rel.long_key_id);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve the direct relationships into or out of a specified application.
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <param name="application_id">The application to retrieve relationships for.</param>
        /// <returns>The relationship details</returns>
        public static List<DirectApplicationRelationship> ReadApplicationRelationships(Transaction tr, StickyApplicationId application_id)
        {
            List<DirectApplicationRelationship> ret = new List<DirectApplicationRelationship>();

            // Matches application actors whose application_id and entity_id both equal the given
            // id.
            AE.rel_actor apsrc_act_act = new AE.rel_actor();
            apsrc_act_act.actor_type_id = AE.rel_actor_type.Application(tr);
            apsrc_act_act.application_id = (int)application_id;
            apsrc_act_act.entity_id = (int)application_id;

            Dictionary<long, long> added_rels = new Dictionary<long, long>();
            foreach (AE.rel_actor app_actor in apsrc_act_act.Lookup(tr))
            {
                get_application_relationships_for_actor(tr, ret, added_rels, new ApplicationActor(tr, app_actor));
            }

            return ret;
        }


        /// <summary>
        /// Create a relationship between applications that ensures that no duplicate
        /// relationship exists between the applications based on relationship definition.
        /// </summary>
        /// <param name="tr">The transaction in which to perform this work.</param>
        /// <param name="left_app">The left app..</param>
        /// <param name="right_app">The right app.</param>
        /// <param name="rel_def_id">The rel_def id.</param>
        /// <param name="description">The description.</param>
        /// <returns>A fully instantiated ApplicationRelationship object.</returns>
        public static DirectApplicationRelationship EnsureRelationshipExists(Transaction tr, ApplicationId left_app, ApplicationId right_app, int rel_def_id, string description)
            {
            // Both actors are created if missing, because the relationship is stored between actor
            // ids and not application ids.
            ApplicationActor left_act = ApplicationActor.EnsureActorExists(tr, left_app);
            ApplicationActor right_act = ApplicationActor.EnsureActorExists(tr, right_app);

			Relationship rel = EnsureRelationshipExists(tr, left_act.DELEntity.actor_id,right_act.DELEntity.actor_id,rel_def_id, description, null);
			return new DirectApplicationRelationship(tr, rel.DELEntity);
		}

        /// <summary>
        /// Create a relationship between applications that ensures that no duplicate
        /// relationship exists between the applications based on relationship definition.
        /// </summary>
        /// <param name="tr">The transaction in which to perform this work.</param>
        /// <param name="left_app">The left app.</param>
        /// <param name="right_app">The right app.</param>
        /// <param name="relationship_def">The relationship definition.</param>
        /// <param name="description">The description.</param>
        /// <returns>A fully instantiated ApplicationRelationship object.</returns>
        public static DirectApplicationRelationship EnsureRelationshipExists(Transaction tr, ApplicationId left_app, ApplicationId right_app, RelationshipDefinition relationship_def, string description)
        {
            // Uses the definition's key id and goes through the overload above.
            return EnsureRelationshipExists(tr, left_app, right_app, relationship_def.DELEntity.key_id, description);
        }
        #endregion

        #region Conversions

        /// <summary>
        /// Create relationships between two applications from list of typed relationship objects.
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="relationships"></param>
        /// <returns></returns>
        public static List<DirectApplicationRelationship> Create(Transaction tr, List<BusinessObjects.Relationships.Relationship> relationships)
        {
            // For each item, first ensures its definition exists, then ensures the relationship
            // exists. A failure is recorded and the loop continues. If anything failed, the method
            // throws after the loop and the successful results are not returned.
            List<DirectApplicationRelationship> ret = new List<DirectApplicationRelationship>();
            BatchExceptions ex = new BatchExceptions("Failed to create the specified relationships");
            foreach (BusinessObjects.Relationships.Relationship rel in relationships)
            {
                try
                {
                    Relationships.RelationshipDefinition rel_def = Relationships.RelationshipDefinition.EnsureExists(tr, rel.RelationshipDefinition.Identifier, rel.RelationshipDefinition.Name, rel.RelationshipDefinition.Description, rel.RelationshipDefinition.RelationshipType, rel.RelationshipDefinition.SurvivesApplicationReload, rel.RelationshipDefinition.RelationshipSource);
                    
                    DirectApplicationRelationship dar = DirectApplicationRelationship.EnsureRelationshipExists(tr, new ApplicationId((StickyApplicationId)rel.LeftActor.ApplicationId.Value), new ApplicationId((StickyApplicationId)rel.RightActor.ApplicationId.Value), rel_def.DELEntity.key_id, rel.Description);
                    
                    ret.Add(dar);
                }
                catch (Exception exc)
                {
                    ex.AddException(exc);
                }
            }

            ex.ThrowOnExceptions();

            return ret;
        }

        /// <summary>
        /// Convert this object into a Transfer/Support object.
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator BusinessObjects.Relationships.Relationship(DirectApplicationRelationship src)
        {
            // Delegates to the base Relationship conversion, so both application ends are
            // converted like any other relationship.
            return Convert(src);
        }

        /// <summary>
        /// The conversion function for the Transfer/Support object.
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static BusinessObjects.Relationships.Relationship Convert(DirectApplicationRelationship src)        
        {
            return Relationship.Convert(src);
        }
        #endregion

        /// <summary>
        /// Both ends of a direct application relationship are applications, so both sides are built
        /// as ApplicationActor.
        /// </summary>
        internal override ApplicationActor construct_left_actor(Transaction tr, long id)
        {
            return new ApplicationActor(tr, id);
        }

        internal override ApplicationActor construct_right_actor(Transaction tr, long id)
        {
            return new ApplicationActor(tr, id);
        }

    }
}
