/*
 * Implements IVMTask so that every property getter and method throws a plain System.Exception
 * naming that member. No task state is stored, and no call ever reports progress, completion or a
 * result.
 */
using System;
using BriveTor.ASM.Common.VMWrapper;

namespace XenServerVMPlugin
{
    /// <summary>
    /// No access modifier is given, so the class is internal to this assembly.
    /// </summary>
    class XenServerTask : IVMTask
    {
        public string Description
        {
            get { throw new Exception("Description in XenServerTask not implemented"); }
        }

        public int ID
        {
            get { throw new Exception("ID in XenServerTask not implemented"); }
        }

        public bool IsCancelable
        {
            get { throw new Exception("IsCancelable in XenServerTask not implemented"); }
        }

        /// <summary>
        /// A loop that polls IsComplete gets an exception on its first read instead of spinning.
        /// </summary>
        public bool IsComplete
        {
            get { throw new Exception("IsComplete in XenServerTask not implemented"); }
        }

        public int PercentCompleted
        {
            get { throw new Exception("PercentCompleted in XenServerTask not implemented"); }
        }

        public VMTaskResult Result
        {
            get { throw new Exception("Result in XenServerTask not implemented"); }
        }

        public Exception BuildExceptionIfNotSuccess()
        {
            throw new Exception("BuildExceptionIfNotSuccess in XenServerTask not implemented");
        }

        public void Cancel()
        {
            throw new Exception("Cancel in XenServerTask not implemented");
        }

        /// <summary>
        /// Throws at once whatever the timeout value, so there is no waiting.
        /// </summary>
        public void WaitForCompletion(int timeout)
        {
            throw new Exception("WaitForCompletion in XenServerTask not implemented");
        }
    }
}
