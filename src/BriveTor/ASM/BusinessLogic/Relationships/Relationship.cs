/*
 * Wraps rel_relates_to rows, which link a left and a right actor under a relationship definition
 * and may hang under a parent relationship. EnsureRelationshipExists finds or creates such a row.
 * Delete removes a relationship tree from the bottom up and can spare sticky definitions. Convert
 * builds the business-object form, loading both actors and the definition by id.
 */
using System;
using System.Linq;
using System.Text;
using BriveTor.ASM.Common.BusinessLogic;
using DELEntities = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic.Relationships
{
    public class Relationship : Entity<rel_relates_to>
    {
        public Relationship(Transaction tr, long id)
            : base(tr, id)
        { }

        internal Relationship(Transaction tr, DELEntities.rel_relates_to del_entity)
            : base(tr, del_entity)
        { }

        /// <summary>
        /// Find-or-create on all five fields, including description and parent id. The same two
        /// actors can therefore hold several relationships that differ only in details or parent.
        /// When several rows match, the first is returned.
        /// </summary>
        internal static Relationship EnsureRelationshipExists(Transaction tr, long left_actor_id, long right_actor_id, int rel_def_id, string description, long? parent_id = null)
        {
            Relationship rel = null;
            rel_relates_to tg_rel = new rel_relates_to();
            tg_rel.left_actor_id = left_actor_id;
            tg_rel.right_actor_id = right_actor_id;
            tg_rel.relation_definition_id = rel_def_id;
            tg_rel.details = description;
            tg_rel.parent_id = parent_id;

            rel_relates_to[] rels = tg_rel.Lookup(tr);

            if (rels.Length == 0)
            {
                tg_rel.Create(tr);
                rel = new Relationship(tr, tg_rel);
            }
            else
            {
                rel = new Relationship(tr, rels[0]);
            }

            return rel;
        }

        /// <summary>
        /// ALL deletes regardless of stickiness. TRANSIENT_ONLY keeps every relationship whose
        /// definition is sticky.
        /// </summary>
        public enum RelationshipDeletionEnum
        {
            ALL,
            TRANSIENT_ONLY
        }

        /// <summary>
        /// Deletes child relationships recursively before this one and returns whether this row
        /// itself was removed. With ALL every branch deletes, so the result is true. With
        /// TRANSIENT_ONLY, a kept descendant keeps all its ancestors. Example: a transient parent
        /// with a sticky child A and a transient child B; B is deleted, A stays, the parent stays
        /// and the call returns false.
        /// </summary>
        public bool Delete(RelationshipDeletionEnum targeted_type)
        {
            RelationshipDefinition rd = new RelationshipDefinition(Transaction, DELEntity.relation_definition_id);
            //If the relationship is sticky, and the targted_type is TRANSIENT_ONLY, skip deletion.
            if (targeted_type == RelationshipDeletionEnum.TRANSIENT_ONLY && rd.DELEntity.sticky)
                return false;

            rel_relates_to tg_rel = new rel_relates_to(); 
            tg_rel.parent_id = DELEntity.long_key_id;
            var child_list = tg_rel.Lookup(Transaction);
            bool parent_affected = true;
            // Children are handled even when the parent will end up kept, so transient children of
            // a kept parent are still removed.
            foreach (var child in child_list)
            {
                RelationshipDefinition sr_rd = new RelationshipDefinition(Transaction, child.relation_definition_id);
                if (targeted_type == RelationshipDeletionEnum.TRANSIENT_ONLY && sr_rd.DELEntity.sticky)
                {
                    //Mark that we did not delete the current parent
                    parent_affected = false;
                }
                else
                {
                    Relationship childRel = new Relationship(Transaction, child);
                    if (!childRel.Delete(targeted_type))
                        parent_affected = false;
                }
            }

            // The row is deleted only after all its children are handled, and the relationship
            // cache is then notified with this row's id.
            if (parent_affected)
            {
                DELEntity.Delete(Transaction);
                rel_relationship_cache.HandleRelationshipDeletion(Transaction, new long[] { DELEntity.long_key_id });
            }

            return parent_affected;
        }

        /// <summary>
        /// A null wrapper, or one with no loaded row, gives null. Both actors and the definition
        /// are built from their stored ids within the source's transaction.
        /// </summary>
        internal static Objects.Relationships.Relationship Convert(Relationship src)
        {
            if (src == null || src.DELEntity == null)
                return null;

            Objects.Relationships.Relationship d = new Objects.Relationships.Relationship();
            d.Description = src.DELEntity.details;
            d.Id = src.DELEntity.relates_to_id;
            d.LeftActor = new Relationships.Actor(src.Transaction, src.DELEntity.left_actor_id);
            d.RightActor = new Relationships.Actor(src.Transaction, src.DELEntity.right_actor_id);
            d.RelationshipDefinition = new RelationshipDefinition(src.Transaction, src.DELEntity.relation_definition_id);
            d.ParentId = src.DELEntity.parent_id;
            return d;
        }

        public static implicit operator Objects.Relationships.Relationship(BriveTor.ASM.BusinessLogic.Relationships.Relationship src)
        {
            return BriveTor.ASM.BusinessLogic.Relationships.Relationship.Convert(src);
        }

        
    }
}
