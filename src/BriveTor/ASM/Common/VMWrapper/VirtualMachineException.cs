using System;

namespace BriveTor.ASM.Common.VMWrapper
{
    /// <summary>
    /// A virtual machine cannot do what was asked in the state it is in.
    /// </summary>
    public class VirtualMachineException : ApplicationException
    {
        /// <summary>
        /// Only the message is kept; no inner exception is attached.
        /// </summary>
        public VirtualMachineException(string message) : base(message) { }
    }
}
