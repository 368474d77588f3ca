/*
 * Wraps a relationship-definition data row as a business entity and converts it to the plain
 * RelationshipDefinition object used elsewhere. The relationship type has no column of its own. It
 * is spread over the row's left_to_right and sibling flags. The two private helpers map between
 * the enum and those flags, and Convert, the RelationshipType property and EnsureExists all go
 * through them. EnsureExists looks up a definition from all its values and creates the row only
 * when the lookup returns nothing.
 */
using System;
using System.Linq;
using BriveTor.ASM.Common;
using D = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;
namespace BriveTor.ASM.BusinessLogic.Relationships
{
    public class RelationshipDefinition : Entity<D.rel_relation_definition>
    {
        #region Constructors
        public RelationshipDefinition(Transaction tr, int id)
            : base(tr, id)
        { }

        internal RelationshipDefinition(Transaction tr, D.rel_relation_definition del_entity)
            : base(tr, del_entity)
        { }
        #endregion
        #region Conversion
        /// <summary>
        /// Builds the plain object field by field; user_defined true maps to USER_DEFINED and false
        /// to ANALYSIS, and sticky becomes SurvivesApplicationReload.
        /// </summary>
        internal new static BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition Convert(D.rel_relation_definition del_entity)
        {
            BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition biz_entity =
                new Objects.Relationships.RelationshipDefinition();
            biz_entity.Description = del_entity.description;
            biz_entity.Id = del_entity.relation_definition_id;
            biz_entity.Name = del_entity.name;
            biz_entity.Identifier = del_entity.identifier;
            biz_entity.RelationshipSource = del_entity.user_defined ? Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.USER_DEFINED : Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.ANALYSIS;
            biz_entity.SurvivesApplicationReload = del_entity.sticky;
            biz_entity.RelationshipType = get_relationship_type_from_entity(del_entity);
            return biz_entity;
        }

        /// <summary>
        /// Yields null when either the wrapper or its underlying row is null; otherwise it
        /// delegates to Convert.
        /// </summary>
        public static implicit operator BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition(RelationshipDefinition src)
        {
            if (src == null ||
                src.DELEntity == null)
            {
                return null;
            }
            return RelationshipDefinition.Convert(src.DELEntity);
        }

        #endregion


        /// <summary>
        /// Hides the base member and reads or writes the flags on the wrapped row on every access;
        /// the setter changes the row in memory only and makes no save call itself.
        /// </summary>
        public new BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum RelationshipType
        {
            get
            {
                return get_relationship_type_from_entity(base.DELEntity);
            }
            set
            {
                set_relationship_entity_from_type(value, base.DELEntity);
            }
        }
        /// <summary>
        /// Writes both flags every time so exactly one is set: LeftDependsOnRight sets
        /// left_to_right and clears sibling, and every other enum value is stored as sibling.
        /// </summary>
        private static void set_relationship_entity_from_type(BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum value, D.rel_relation_definition del_entity)
        {
            if (value == BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight)
            {
                del_entity.left_to_right = true;
                del_entity.sibling = false;
            }
            else
            {
                del_entity.left_to_right = false;
                del_entity.sibling = true;
            }
        }
        /// <summary>
        /// Starts from LeftDependsOnRight and lets sibling override it, so a row with both flags
        /// true reads as Sibling and one with neither reads as LeftDependsOnRight; rows written by
        /// the setter above round-trip unchanged.
        /// </summary>
        private static BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum get_relationship_type_from_entity(D.rel_relation_definition del_entity)
        {
            BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum res =
                BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight;
            if (del_entity.left_to_right == true)
            {
                res = BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.LeftDependsOnRight;
            }
            if (del_entity.sibling == true)
            {
                res = BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum.Sibling;
            }
            return res;
        }
        internal static RelationshipDefinition EnsureExists(Transaction tr, string identifier, string name, string description, BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipTypeEnum type, bool sticky, BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum source)
        {
            RelationshipDefinition res;
            // The search entity is filled with every argument before Lookup, so the same object
            // can be created as it stands when nothing is found.
            D.rel_relation_definition search_entity = new D.rel_relation_definition();
            search_entity.description = description;
            search_entity.identifier = identifier;
            set_relationship_entity_from_type(type, search_entity);

            search_entity.name = name;
            search_entity.sticky = sticky;
            search_entity.user_defined = source == BriveTor.ASM.BusinessLogic.Objects.Relationships.RelationshipDefinition.RelationshipSourceEnum.USER_DEFINED;

            D.rel_relation_definition[] res_arr = search_entity.Lookup(tr);

            // With no result the search entity itself is created and wrapped. Otherwise the first
            // result is wrapped as it is, none of the passed values are written to it, and any
            // further results are ignored.
            if (res_arr.Length == 0)
            {
                search_entity.Create(tr);
                res = new RelationshipDefinition(tr, search_entity);
            }
            else
            {
                res = new RelationshipDefinition(tr, res_arr[0]);
            }
            return res;
        }
    }
}
