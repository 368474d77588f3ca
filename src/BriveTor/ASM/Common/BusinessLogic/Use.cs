using System;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// The use of a product's licence by one application (its sticky id), as Synchronisation
    /// records it once the licence server has granted it.
    /// </summary>
    [Serializable]
    public class Use
    {
        public enum Validness
        {
            Valid,
            Invalid,
        }

        public int AppSID { get; set; }

        public string ProductIdentifier { get; set; }

        public Validness Validity { get; set; }

        /// <summary>
        /// With with_validity false, the copy's Validity is the enum default, Valid, whatever the
        /// source holds.
        /// </summary>
        public Use Clone(bool with_validity)
        {
            Use copy = new Use { AppSID = AppSID, ProductIdentifier = ProductIdentifier };
            if (with_validity)
                copy.Validity = Validity;
            return copy;
        }
    }
}
