/*
 * Contract for active-flagged entities that hold EntityAttribute objects in a string-keyed
 * dictionary, with lookup, value retrieval by identifier, add and remove, plus the entity's id,
 * name, description, type string and identifier.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public interface IHaveAttributes : IHaveActiveFlag
    {
        Dictionary<string, EntityAttribute> GetAttributes();
        EntityAttribute GetAttribute(string attributeName);
        bool TryGetAttributeValue(string attribute_identifier, out string value);
        void AddAttribute(EntityAttribute attribute);
        bool RemoveAttribute(EntityAttribute attribute);

        int EntityId { get; set; }
        string EntityName { get; set; }
        string EntityDescription { get; set; }
        string EntityTypeString { get; set; }
        string EntityIdentifier { get; set; }
    }
}
