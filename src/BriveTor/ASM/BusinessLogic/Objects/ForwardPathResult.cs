using System;
using System.Collections.Generic;
using ForwardPathSharedOutput;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// Class containing all information about what applications have been processed, what are they contain (all information about application hierarchy,
    /// also all output of critical path assessment for them), and also the settings.
    /// </summary>
    [Serializable]
    public sealed class ForwardPathResult
    {
        /// <summary>
        /// Gets or sets the applications, paired with forward path report output models.
        /// </summary>
        /// <value>
        /// The applications.
        /// </value>
        public List<KeyValuePair<List<ForwardPathGenericObject>, ForwardPathReportOutput>> Applications { get; set; }

        /// <summary>
        /// Gets or sets the settings for reports.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public ForwardPathReportSettings Settings { get; set; }
    }
}
