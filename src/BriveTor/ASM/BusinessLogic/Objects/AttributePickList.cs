/*
 * Pairs an attribute's unique identifier with a PicklistID, using public fields instead of
 * properties.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class AttributePickList
    {
        public string AttributeUniqueIdentifier;
        public int PicklistID;
    }
}
