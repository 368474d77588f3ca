/*
 * Base wrapper around one WMI scripting object, giving subclasses name-based property access
 * through the Entity indexer.
 */
using System;
using System.DirectoryServices;
using System.Management;
using System.IO;
using BriveTor.ASM.Common.GenericData;
using WbemScripting;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlObject : Entity
    {
        private SWbemObject _obj;

        public WqlObject(SWbemObject obj)
        {
            _obj = obj;
        }

        /// <summary>
        /// Points at the same underlying WMI object as the given wrapper.
        /// </summary>
        protected WqlObject(WqlObject obj)
        {
            _obj = obj._obj;
        }

        public override void Dispose()
        {
            // Nothing
        }

        /// <summary>
        /// Any failure reading a property, such as an unknown name, yields null instead of an
        /// exception.
        /// </summary>
        public override object this[string index]
        {
            get
            {
                try
                {
                    return (_obj.Properties_.Item(index, 0).Value);
                }
                catch (Exception)
                {
                    return (null);
                }
            }
        }

        internal String Path
        {
            get { return (_obj.ToString()); }
        }
    }
}
