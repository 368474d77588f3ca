/*
 * Reads the properties of a database's summary information through a SafeMsiHandle. Each typed
 * getter calls GetProperty and checks the runtime type of the object it returns. A null result
 * becomes null or an empty Nullable, and an object of any other type throws. Disposing releases
 * the handle.
 */
using System;
using System.Runtime.ExceptionServices;

namespace BriveTor.MSI
{
    public partial class SummaryInfo : IDisposable
    {
        /// <summary>
        /// No member is defined for the identifiers 10 and 17.
        /// </summary>
        public enum PropertyID : int
        {
            Codepage = 1,
            Title = 2,
            Subject = 3,
            Author = 4,
            Keywords = 5,
            Comments = 6,
            Template = 7,
            LastSavedBy = 8,
            RevisionNumber = 9,
            LastPrinted = 11,
            CreateTimeDate = 12,
            LastSaveTimeDate = 13,
            PageCount = 14,
            WordCount = 15,
            CharacterCount = 16,
            CreatingApplication = 18,
            Security = 19
        }

        private bool _disposed;
        private readonly SafeMsiHandle _h;

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases the handle. Without an explicit Dispose, releasing
            // it is left to SafeMsiHandle's own finalization.
            if (disposing)
            {
                ((IDisposable)_h).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public String GetString(PropertyID which)
        {
            Object v = GetProperty(which);
            if (v == null)
                return null;
            // The object must already be a String; no conversion from other types is attempted.
            if (v is String)
            {
                return (String)v;
            }
            else
            {
                throw new Exception("Specified property is not a string");
            }
        }

        public Nullable<Int32> GetInteger(PropertyID which)
        {
            Object v = GetProperty(which);
            if (v == null)
                return new Nullable<Int32>();
            // Only a boxed Int32 matches, so other numeric types throw.
            if (v is Int32)
            {
                return new Nullable<Int32>((Int32)v);
            }
            else
            {
                throw new Exception("Specified property is not an integer");
            }
        }

        public Nullable<DateTime> GetDateTime(PropertyID which)
        {
            Object v = GetProperty(which);
            if (v == null)
                return new Nullable<DateTime>();
            // Only a boxed DateTime matches; the getter does not parse strings or numbers.
            if (v is DateTime)
            {
                return new Nullable<DateTime>((DateTime)v);
            }
            else
            {
                throw new Exception("Specified property is not a date");
            }
        }
    }
}
