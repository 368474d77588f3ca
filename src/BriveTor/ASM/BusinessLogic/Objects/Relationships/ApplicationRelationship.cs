/*
 * Gathers how a left and a right application relate. It keeps a list of direct Relationship
 * objects and a list of provider-to-provider relationship triples.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    public class ApplicationRelationship
    {
        private Application _left_app;
        private Application _right_app;

        /// <summary>
        /// Neither list is created in this class; both are null until assigned, so callers must set
        /// them before adding items.
        /// </summary>
        private List<ProviderToProviderRelationship> _provider_relationships;
        private List<Relationship> _direct_relationships;

        public Application LeftApplication
        {
            get { return _left_app; }
            set { _left_app = value; }
        }

        public Application RightApplication
        {
            get { return _right_app; }
            set { _right_app = value; }
        }

        public List<ProviderToProviderRelationship> ProviderRelationships
        {
            get { return _provider_relationships; }
            set { _provider_relationships = value; }
        }

        public List<Relationship> DirectRelationships
        {
            get { return _direct_relationships; }
            set { _direct_relationships = value; }
        }
    }
}
