namespace BriveTor.ASM.SystemCheck
{
    using System;

    public class NoDatabasesFoundException : Exception
    {
        /// <summary>
        /// The message is fixed; there is no constructor that takes one.
        /// </summary>
        public NoDatabasesFoundException() : base("No BriveTor databases were found") { ;}
    }
}
