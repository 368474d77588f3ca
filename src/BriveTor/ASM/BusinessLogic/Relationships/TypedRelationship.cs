using System.Linq;

using BriveTor.ASM.Common.BusinessLogic;
using AE = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Objects.Relationships;

namespace BriveTor.ASM.BusinessLogic.Relationships
{
    /// <summary>
    /// The BL class derived from Relationship that represents the additional services
    /// and requirements for relationships that refer to left and right actors of particular types.
    /// </summary>
    /// <typeparam name="LeftActor">The BL class defining the left actor type</typeparam>
    /// <typeparam name="RightActor">The BL class defining the right actor type</typeparam>
    public abstract class TypedRelationship<LeftActor, RightActor> : Relationship
    {
        /// <summary>
        /// Assigned only by init_from_base during construction, so later changes to the ids on
        /// DELEntity do not reach these fields.
        /// </summary>
        private LeftActor _left_actor;
        private RightActor _right_actor;
        private RelationshipDefinition _relationship_definition;



        /// <summary>
        /// Pass-thru base-class constructor, now required to set-up the types of the left and right actors 
        /// (which define the type of relationship) and the relationship definition which determines semantic
        /// and behavioral properties of the relationship itself.
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <param name="id">The id.</param>
        public TypedRelationship(Transaction tr, long id) : base(tr, id)
        {
            init_from_base();
        }

        /// <summary>
        /// Builds from an entity the caller already holds instead of from an id; both constructors
        /// end in the same actor and definition setup.
        /// </summary>
        internal TypedRelationship(Transaction tr, AE.rel_relates_to del_entity): base(tr, del_entity)
        {
            init_from_base();
        }

        /// <summary>
        /// Runs in both constructors after the base constructor has set Transaction and DELEntity,
        /// but before any subclass constructor body. The construct_left_actor and
        /// construct_right_actor overrides therefore run on a partly built object and must not rely
        /// on state set in a subclass constructor body.
        /// </summary>
        private void init_from_base()
        {
            _left_actor = construct_left_actor(Transaction, DELEntity.left_actor_id);
            _right_actor = construct_right_actor(Transaction, DELEntity.right_actor_id);
            // A new RelationshipDefinition is constructed for every relationship instance, even
            // when many share the same definition id.
            _relationship_definition = new RelationshipDefinition(Transaction, DELEntity.relation_definition_id);
        }

        /// <summary>
        /// Construct the left actor based on the actor type. This is called by the underlying Relationship
        /// class during construction (because the relationship table can reference a fragment of a left actor).
        /// </summary>
        /// <param name="tr">The transaction</param>
        /// <param name="id">The actor id</param>
        /// <returns>The left actor.</returns>
        internal abstract LeftActor construct_left_actor(Transaction tr, long id);
        /// <summary>
        /// Construct the right actor based on the actor type. This is called by the underlying Relationship
        /// class during construction (because the relationship table can reference a fragment of a right actor).
        /// </summary>
        /// <param name="tr">The transaction</param>
        /// <param name="id">The actor id</param>
        /// <returns>The right actor.</returns>
        internal abstract RightActor construct_right_actor(Transaction tr, long id);
        /// <summary>
        /// The typed left actor
        /// </summary>
        private LeftActor left_actor
        {
            get
            {
                return _left_actor;
            }
        }
        /// <summary>
        /// The typed right actor
        /// </summary>
        private RightActor right_actor
        {
            get
            {
                return _right_actor;
            }
        }

    }
}
