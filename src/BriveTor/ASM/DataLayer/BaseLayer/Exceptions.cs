/*
 * Defines the SqlField marker attribute, which Entity.Lookup uses to choose properties for its
 * WHERE conditions. Also defines two separate exception hierarchies: FatalDatabaseError with
 * RetriedTooManyTimes, and DataBasedException with NoRowsAffected, which the entity CRUD methods
 * throw when a statement affects or returns no row.
 */
using System;
using System.Data.SqlClient;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Marks a property as mapped to a sql field.
    /// </summary>
    public class SqlFieldAttribute : Attribute
    {
        //ctor
        public SqlFieldAttribute()
        {
        }
    }

    #region [ FatalDatabase Exceptions ]
    //---------------------------------------- [ FatalDatabase ] ----
    public class FatalDatabaseError : Exception
    {
        /// <summary>
        /// Both constructors pass their arguments to Exception; the second keeps the inner
        /// exception for handlers that catch this type or RetriedTooManyTimes.
        /// </summary>
        public FatalDatabaseError(string msg)
            : base(msg)
        {
        }
        public FatalDatabaseError(string msg, Exception inner_exception)
            : base(msg, inner_exception)
        {
        }

    };


    /// <summary>
    /// Kept apart from FatalDatabaseError, so a handler for one hierarchy does not catch the other;
    /// NoRowsAffected derives from this class.
    /// </summary>
    public class DataBasedException : Exception
    {
        public DataBasedException(string msg)
            : base(msg)
        {
        }
        public DataBasedException(string msg, Exception inner_exception)
            : base(msg, inner_exception)
        {
        }



    }
    //---------------------------------------- [ RetriedTooManyTimes ] ----
    public class RetriedTooManyTimes : FatalDatabaseError
    {
        /// <summary>
        /// The parameterless and inner-exception constructors share a fixed message, while the two
        /// below take a message from the caller.
        /// </summary>
        public RetriedTooManyTimes()
            : base("attempted retry too many times")
        {
        }
        //inner exception
        public RetriedTooManyTimes(Exception inner_exception)
            : base("attempted retry too many times", inner_exception)
        {
        }
        public RetriedTooManyTimes(string msg)
            : base(msg)
        {
            }
        public RetriedTooManyTimes(string msg, Exception inner_exception)
            : base(msg, inner_exception)
        {
        }

    };

    //---------------------------------------- [ no rows affected ] ----
    public class NoRowsAffected : DataBasedException
    {
        //default description for each constructor
        public NoRowsAffected()
            : base("the ID used resulted in no rows being affected")
        {
        }
        //inner exception
        public NoRowsAffected(Exception inner_exception)
            : base("the ID used resulted in no rows being affected",
            inner_exception)
        {
        }
        //passed message instead of default
        public NoRowsAffected(string msg)
            : base(msg)
        {
        }
        //passed message with inner exception
        public NoRowsAffected(string msg, Exception inner_exception)
            : base(msg, inner_exception)
        {
        }
    };
    #endregion //fataldatabase exceptions
}//end of namespace
