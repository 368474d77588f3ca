/*
 * An entity with no members beyond DefaultEntityBase, built through its parameterless constructor.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ServiceCall : DefaultEntityBase
    {
        public ServiceCall()
            : base()
        {
        }
    }
}
