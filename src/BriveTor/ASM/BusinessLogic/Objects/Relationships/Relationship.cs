/*
 * Closes RelationshipBase over Actor on both sides with a RelationshipDefinition, and adds
 * nothing.
 */
namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    public class Relationship : RelationshipBase <Actor, Actor, RelationshipDefinition>
    {
    }
}
