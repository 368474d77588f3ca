/*
 * Exception with no message or data of its own. The protected constructor lets it be rebuilt
 * during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace ModuleShutdown
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        public OpenMPWithMultipleAppdomainsException()
        {
        }

        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
