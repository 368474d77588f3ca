/*
 * An entity defining a kind of relationship. It records whether the left side depends on the right
 * or the two are siblings, whether a user or analysis produced it, a description, and whether such
 * relationships survive an application reload.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    public class RelationshipDefinition : DefaultEntityBase
    {
        public enum RelationshipTypeEnum
        {
            LeftDependsOnRight,
            Sibling
        }

        public enum RelationshipSourceEnum
        {
            USER_DEFINED,
            ANALYSIS
        }

        /// <summary>
        /// Both enums default to their first member, LeftDependsOnRight and USER_DEFINED, until
        /// set.
        /// </summary>
        private RelationshipTypeEnum _relationship_type;
        private String _description;
        private RelationshipSourceEnum _relationship_source;
        /// <summary>
        /// Defaults to false until SurvivesApplicationReload is set.
        /// </summary>
        private bool _survives_application_reload;

        public RelationshipTypeEnum RelationshipType
        {
            get { return _relationship_type; }
            set { _relationship_type = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public RelationshipSourceEnum RelationshipSource
        {
            get { return _relationship_source; }
            set { _relationship_source = value; }
        }

        public bool SurvivesApplicationReload
        {
            get { return _survives_application_reload; }
            set { _survives_application_reload = value; }
        }
    }
}
