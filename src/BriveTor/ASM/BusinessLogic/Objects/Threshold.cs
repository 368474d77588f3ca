/*
 * Holds one threshold: an id, an algorithm name, amber and red integer levels, and a peak flag.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Threshold
    {
        private Int32 _id;
        private String _algorithm;
        /// <summary>
        /// Amber and Red are stored as given, and nothing checks their order or range.
        /// </summary>
        private Int32 _amber;
        private Int32 _red;
        private bool _peak;

        public Int32 Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public String Algorithm
        {
            get { return _algorithm; }
            set { _algorithm = value; }
        }

        public Int32 Amber
        {
            get { return _amber; }
            set { _amber = value; }
        }

        public Int32 Red
        {
            get { return _red; }
            set { _red = value; }
        }

        public bool Peak
        {
            get { return _peak; }
            set { _peak = value; }
        }
    }
}
