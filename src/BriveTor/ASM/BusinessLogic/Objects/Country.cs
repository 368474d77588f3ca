/*
 * An entity with nothing beyond DefaultEntityBase, built through its parameterless constructor.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Country : DefaultEntityBase
    {
        public Country()
            : base()
        {
        }

    }
}
