/*
 * Exception type with only a parameterless constructor, adding no message or data.
 */
namespace BriveTor.ASM.SystemCheck
{
    using System;

    class UnableToObtainDatabaseVersion : Exception
    {
        public UnableToObtainDatabaseVersion() { ;}
    }
}
