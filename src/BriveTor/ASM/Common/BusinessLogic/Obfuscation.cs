using System;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// Hides an axis id in the cells of an application whose licence use is not assigned.
    /// The mapping is fixed and one to one, so the unlock script can map each obfuscated
    /// value back to its id (AxisMappings uploads both).
    /// </summary>
    public static class Obfuscation
    {
        public static int Obfuscate( int id )
        {
            unchecked
            {
                // XOR and multiplying by an odd number are both invertible mod 2^32, so no two ids
                // collide. unchecked lets the product wrap.
                return ( id ^ 0x5A3C96E1 ) * (int)0x9E3779B1 ;
            }
        }
    }
}
