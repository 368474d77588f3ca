/*
 * A generic link between a left and a right actor, described by a definition object, with its own
 * long id, an optional parent id and a description.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    /// <summary>
    /// The type parameters have no constraints, so any types may be supplied and the class never
    /// inspects them.
    /// </summary>
    public class RelationshipBase<LeftActorType, RightActorType, DefinitionType>
    {
        private long id;
        private LeftActorType _left_actor; 
        private RightActorType _right_actor;
        private DefinitionType _relationship_definition;
        /// <summary>
        /// Nullable; it reads null until a parent relationship id is assigned.
        /// </summary>
        private long? _parent_id;
        private String _description;

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public LeftActorType LeftActor
        {
            get { return _left_actor; }
            set { _left_actor = value; }
        }

        public RightActorType RightActor
        {
            get { return _right_actor; }
            set { _right_actor = value; }
        }

        public DefinitionType RelationshipDefinition
        {
            get { return _relationship_definition; }
            set { _relationship_definition = value; }
        }

        public long? ParentId
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
