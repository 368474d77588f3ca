using System;
using Interop.VixCOM;

namespace BriveTor.ASM.Common.VMWrapper
{
    /// <summary>
    /// Exception class to wrap the VIX error codes returned from VMWare
    /// </summary>
    class VixCOMError : Exception
    {
        private short _error_code;
        private string _error_str;
        private string _context_str;

        /// <summary>
        /// The VIX error code returned from the VMWare API.
        /// </summary>
        public short ErrorCode { get { return _error_code; } set { _error_code = value; } }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="vix_com_server">The VixLibClass instance that caused the exception</param>
        /// <param name="err">The value passed from the VMWare API</param>
        public VixCOMError(VixLibClass vix_com_server, ulong err, string context_str)
        {
            // Both the short code and the text are taken from the same raw value when the error is
            // built.
            _error_code = vix_com_server.ErrorCode(err);
            _error_str = vix_com_server.GetErrorText(err, null);
            _context_str = context_str;
        }

        /// <summary>
        /// Message joins the caller's context and the VIX error text on separate lines, so both
        /// appear wherever only Message is logged.
        /// </summary>
        public override string Message
        {
            get
            {
                return _context_str + Environment.NewLine + _error_str;
            }
        }
    }
}
