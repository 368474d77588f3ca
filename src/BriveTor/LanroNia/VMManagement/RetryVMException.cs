/*
 * Exception carrying a message and an inner exception, adding nothing but its own type.
 */
using System;

namespace BriveTor.LanroNia.VMManagement {
    public class RetryVMException : Exception {
        public RetryVMException(string msg,Exception inner_exception)
            :base(msg,inner_exception) { }
    }
}
