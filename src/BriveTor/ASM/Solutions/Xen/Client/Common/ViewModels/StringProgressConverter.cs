/*
 * Wraps a string together with its hash code, recomputed whenever Data is set, and converts
 * implicitly to and from string.
 */
#region using


#endregion
namespace BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels
{
    public class StringWraper
    {
        private string data;

        private int id;

        public string Data
        {
            get
            {
                return data;
            }

            set
            {
                this.data = value;
                // A null value throws NullReferenceException here, and the constructor does the
                // same.
                this.id = this.data.GetHashCode();
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public StringWraper(string s)
        {
            this.data = s;
            this.id = this.data.GetHashCode();
        }

        /// <summary>
        /// Converting a null wrapper throws NullReferenceException.
        /// </summary>
        public static implicit operator string(StringWraper w)
        {
            return w.Data;
        }

        public static implicit operator StringWraper(string s)
        {
            return new StringWraper(s);
        }
    }
}
