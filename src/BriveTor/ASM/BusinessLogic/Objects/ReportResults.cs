/*
 * Pairs one string of report data with a ReportDataLocation saying where it belongs; both
 * properties only read and write their fields.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ReportDatum
    {
        private ReportDataLocation _location;
        private string _data;

        public ReportDataLocation Location
        {
            get
            {
                return _location;
            }

            set
            {
                _location = value;
            }
        }

        public string Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }
    }    
}
