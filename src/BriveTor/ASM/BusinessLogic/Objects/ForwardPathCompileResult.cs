/*
 * Reports whether a forward path compile succeeded and lists its issue messages.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ForwardPathCompileResult
    {
        #region " Private Variables "
        
        /// <summary>
        /// False until set, so a fresh result reads as failed.
        /// </summary>
        private bool _compilesuccess;
        /// <summary>
        /// Starts as an empty list, so issues can be added without a null check. The setter can
        /// still replace it, including with null.
        /// </summary>
        private List<string> _compileissues = new List<string>();

        #endregion

        #region " Public Properties "

        public bool CompileSuccess {
            get { return _compilesuccess; }
            set { _compilesuccess = value; }
        }

        public List<string> CompileIssues {
            get { return _compileissues; }
            set { _compileissues = value; }
        }

        #endregion
    }
}
