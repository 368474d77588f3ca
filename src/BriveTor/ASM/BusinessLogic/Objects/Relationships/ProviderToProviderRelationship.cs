/*
 * Bundles three Relationship objects: one for a left provider, one for a right provider and one
 * for a resource. All three are null until set, and nothing checks that they share actors.
 */
namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    public class ProviderToProviderRelationship
    {
        private Relationship _left_provider_relationship;
        private Relationship _right_provider_relationship;
        private Relationship _resource_relationship;

        public Relationship LeftProviderRelationship
        {
            get { return _left_provider_relationship; }
            set { _left_provider_relationship = value; }
        }

        public Relationship RightProviderRelationship
        {
            get { return _right_provider_relationship; }
            set { _right_provider_relationship = value; }
        }

        public Relationship ResourceRelationship
        {
            get { return _resource_relationship; }
            set { _resource_relationship = value; }
        }
    }
}
