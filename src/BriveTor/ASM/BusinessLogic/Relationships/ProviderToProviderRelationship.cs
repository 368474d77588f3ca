/*
 * Holds the three relationships that link two applications through their providers: one
 * relationship on each provider side and the resource-to-resource relationship between them.
 * ApplicationRelationship's provider read fills one instance from each query row. Convert maps it
 * to the matching business object.
 */
using System;

using BriveTor.ASM.Common.BusinessLogic;
using AE = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.BusinessLogic.Objects.Relationships;
using BusinessObjects = BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Relationships
{
    public class ProviderToProviderRelationship
    {
        /// <summary>
        /// The properties do no checking, so any of these fields stays null until it is set.
        /// </summary>
        private Relationship _left_prov_rel;
        private Relationship _right_prov_rel;
        private Relationship _resource_to_resource_rel;

        /// <summary>
        /// Gets or sets the left provider relationship.
        /// </summary>
        /// <value>The left provider relationship.</value>
        public Relationship LeftProviderRelationship
        {
            get
            {
                return _left_prov_rel;
            }
            set
            {
                _left_prov_rel = value;
            }
        }
        /// <summary>
        /// Gets or sets the resource to resource relationship.
        /// </summary>
        /// <value>The resource to resource relationship.</value>
        public Relationship ResourceToResourceRelationship
        {
            get
            {
                return _resource_to_resource_rel;
            }
            set
            {
                _resource_to_resource_rel = value;
            }
        }


        /// <summary>
        /// Gets or sets the right provider relationship.
        /// </summary>
        /// <value>The right provider relationship.</value>
        public Relationship RightProviderRelationship
        {
            get
            {
                return _right_prov_rel;
            }
            set
            {
                _right_prov_rel = value;
            }
        }

        /// <summary>
        /// Assigns each field to the matching business-object property. The resource-to-resource
        /// relationship goes to ResourceRelationship.
        /// </summary>
        internal static BusinessObjects.Relationships.ProviderToProviderRelationship Convert(ProviderToProviderRelationship src)
        {
            return new BusinessObjects.Relationships.ProviderToProviderRelationship()
            {
                LeftProviderRelationship = src._left_prov_rel,
                RightProviderRelationship = src._right_prov_rel,
                ResourceRelationship = src._resource_to_resource_rel
            };
        }

        /// <summary>
        /// Makes an instance usable wherever the business object is expected, which
        /// ApplicationRelationship.Convert relies on through ConvertAll.
        /// </summary>
        public static implicit operator BusinessObjects.Relationships.ProviderToProviderRelationship(ProviderToProviderRelationship src)
        {
            return Convert(src);
        }
    }
}
