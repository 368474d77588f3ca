/*
 * Base class for persisted entities, giving subclasses the plumbing their Marshal and Unmarshal
 * overrides use to move field values into and out of the parameters of a Transaction's command. A
 * subclass binds parameters with BindParam, fills them by index with the Marshal overloads and,
 * after execution, reads values back with the Unmarshal overloads. On the way back, DBNull becomes
 * null for reference and Nullable types and throws for plain value types. The class also records
 * which properties were assigned through SetProp, exposes overridable key_id and long_key_id keys,
 * and implements the dispose pattern with separate managed and unmanaged hooks.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Serialization carries the property-tracking dictionary with the entity, but the disposed
    /// flag is excluded, so a deserialized copy always starts out not disposed.
    /// </summary>
    [Serializable]
    public abstract class EntityBase : IDisposable
    {
        [NonSerialized]
        private bool mDisposed;

        // To be implemented for data sinking
        protected abstract void Marshal( Transaction aTran );
        /// <summary>
        /// Subclasses copy their fields into aTran.Cmd.Parameters in Marshal and read them back in
        /// Unmarshal, using the protected overloads below.
        /// </summary>
        protected abstract void Unmarshal( Transaction aTran );

        // List of tracked properties
        IDictionary< string, bool > mSetPropsByName = new Dictionary< string, bool >();

        protected EntityBase()
        {
        }

        /// <summary>
        /// Marks a property as assigned; calling it again for the same name is harmless and leaves
        /// the entry true.
        /// </summary>
        protected void SetProp( string property_name )
        {
            if( !mSetPropsByName.ContainsKey( property_name ) )
                mSetPropsByName.Add( property_name, true );
            else
                mSetPropsByName[ property_name ] = true;
        }

        /// <summary>
        /// A name never passed to SetProp counts as not set, so a missing key reads as false
        /// instead of throwing.
        /// </summary>
        protected bool PropSet( string property_name )
        {
            return ( mSetPropsByName.ContainsKey( property_name ) && mSetPropsByName[ property_name ] );
        }

        ~EntityBase()
        {
            // The finalizer passes false, so only VirtualDisposeUnmanaged runs; managed objects
            // may already have been finalized at this point.
            Dispose( false );
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose( true );
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize( this );
        }
        #endregion

        protected virtual void Dispose( bool aUserInvoked )
        {
            // The flag makes repeated Dispose calls, or a later finalizer run, do nothing.
            if( !mDisposed )
            {
                if( aUserInvoked )
                    VirtualDisposeManaged();

                VirtualDisposeUnmanaged();

                mDisposed = true;
            }
        }

        protected virtual void VirtualDisposeManaged()
        {
        }

        protected virtual void VirtualDisposeUnmanaged()
        {
        }

        /// <summary>
        /// The base entity has no key: it reads 0 and ignores writes, so subclasses with a key
        /// override both accessors.
        /// </summary>
        public virtual int key_id
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public virtual long long_key_id
        {
            get
            {
                // The long form is only a widening of key_id unless a subclass overrides it.
                return key_id;
            }
            set
            {
                // The value is narrowed to int on the way in, so a key outside the int range does
                // not come back unchanged through key_id.
                key_id = ( int )value;
            }
        }

        #region Marshal/Unmarshal Support

        protected static void BindParam( Transaction aTran, string aName, System.Data.DbType aDbType, int aSize = 0 )
        {
            // The parameter comes from the transaction's provider factory, so it matches the
            // provider behind Cmd.
            System.Data.Common.DbParameter parm = aTran.ProviderFactory.CreateParameter();
            // InputOutput lets the same parameter carry a value in and receive one back for
            // Unmarshal.
            parm.Direction = System.Data.ParameterDirection.InputOutput;
            parm.ParameterName = aName;
            parm.DbType = aDbType;
            // The parameter starts as DBNull until a Marshal overload or BindParamValue gives it a
            // value.
            parm.Value = System.DBNull.Value;
            parm.Size = aSize;
            // Parameters are appended, so the order of BindParam calls fixes the aIndex positions
            // used by Marshal and Unmarshal.
            aTran.Cmd.Parameters.Add( parm );
        }

        /// <summary>
        /// The same as the overload above, except that the caller picks the direction, for example
        /// Output for a value that is only read back.
        /// </summary>
        protected static void BindParam( Transaction aTran , string aName , System.Data.DbType aDbType , int aSize , ParameterDirection aDirection )
        {
            System.Data.Common.DbParameter parm = aTran.ProviderFactory.CreateParameter();
            parm.Direction = aDirection;
            parm.ParameterName = aName;
            parm.DbType = aDbType;
            parm.Value = System.DBNull.Value;
            parm.Size = aSize;
            aTran.Cmd.Parameters.Add( parm );
        }

        protected static void BindParamValue( Transaction aTran, string aName, System.Data.DbType aDbType, int aSize, object aData )
        {
            // This binds through the four-argument overload, so the parameter is always
            // InputOutput.
            BindParam( aTran, aName, aDbType, aSize );
            // The value is set through a lookup by name, so it lands on the parameter just added
            // as long as no earlier parameter has the same name.
            aTran.Cmd.Parameters[ aName ].Value = aData;
        }

        protected void Marshal( Transaction aTran, int aIndex, byte aByte )
        {
            // Each Marshal overload writes into the parameter at aIndex, which must already exist
            // from a BindParam call.
            aTran.Cmd.Parameters[ aIndex ].Value = aByte;
        }

        protected void Marshal( Transaction aTran, int aIndex, short aShort )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aShort;
        }

        protected void Marshal( Transaction aTran, int aIndex, int aInt )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aInt;
        }

        protected void Marshal( Transaction aTran, int aIndex, long aBigInt )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aBigInt;
        }

        protected void Marshal( Transaction aTran, int aIndex, Double aDouble )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aDouble;
        }

        protected void Marshal( Transaction aTran, int aIndex, DateTime aDateTime )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aDateTime;
        }

        protected void Marshal( Transaction aTran, int aIndex, bool aBool )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aBool;
        }

        protected void Marshal( Transaction aTran, int aIndex, Guid aGuid )
        {
            aTran.Cmd.Parameters[ aIndex ].Value = aGuid;
        }

        protected void Marshal(Transaction aTran, int aIndex, byte[] aBinary)
        {
            // A null array is stored as DBNull, so the database receives SQL NULL.
            if (aBinary != null)
            {
                aTran.Cmd.Parameters[aIndex].Value = aBinary;
            }
            else
            {
                aTran.Cmd.Parameters[aIndex].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, String aString )
        {
            // A null string becomes DBNull in the same way.
            if( aString != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aString;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<byte> aByte )
        {
            // The Nullable overloads store the unwrapped value when present and DBNull when empty.
            if( aByte != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aByte.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<int> aInt )
        {
            if( aInt != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aInt.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<long> aBigInt )
        {
            if( aBigInt != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aBigInt.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<double> aDouble )
        {
            if( aDouble != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aDouble.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<DateTime> aDateTime )
        {
            if( aDateTime != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aDateTime.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<bool> aBool )
        {
            if( aBool != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aBool.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Marshal( Transaction aTran, int aIndex, Nullable<Guid> aGuid )
        {
            if( aGuid != null )
            {
                aTran.Cmd.Parameters[ aIndex ].Value = aGuid.Value;
            }
            else
            {
                aTran.Cmd.Parameters[ aIndex ].Value = System.DBNull.Value;
            }
        }

        protected void Unmarshal( Transaction aTran, ref byte aByte, int aIndex )
        {
            // Each Unmarshal overload reads the parameter at aIndex after the command has run.
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                // The cast unboxes, so the stored value must be exactly a byte; any other boxed
                // numeric type throws InvalidCastException.
                aByte = ( byte )value;
            }
            else
            {
                // A plain value type has no null, so a DBNull result throws instead of leaving the
                // field unchanged.
                throw new NullReferenceException( "can't set to null" );
            }
        }

        protected void Unmarshal( Transaction aTran, ref short aShort, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aShort = ( short )value;
            }
            else
            {
                throw new NullReferenceException( "can't set to null" );
            }
        }

        protected void Unmarshal( Transaction aTran, ref int aInt, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aInt = ( int )value;
            }
            else
            {
                // The int overload adds the database name, command text and parameter collection
                // to the message to help locate the failing call.
                throw new NullReferenceException( "can't set to null - Database: " + aTran.Cmd.Connection.Database
                                                                                   + " CommandText: " + aTran.Cmd.CommandText
                                                                                   + " Parameters: " + aTran.Cmd.Parameters.ToString() );
            }
        }

        protected void Unmarshal( Transaction aTran, ref long aBigInt, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aBigInt = ( long )value;
            }
            else
            {
                throw new NullReferenceException( "can't set to null" );
            }
        }

        protected void Unmarshal( Transaction aTran, ref bool aBoolean, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aBoolean = ( bool )value;
            }
            else
            {
                throw new NullReferenceException( "can't set to null" );
            }
        }

        protected void Unmarshal( Transaction aTran, ref DateTime aDateTime, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aDateTime = ( DateTime )value;
            }
            else
            {
                throw new NullReferenceException( "can't set to null" );
            }
        }

        protected void Unmarshal( Transaction aTran, ref Guid aGuid, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aGuid = ( Guid )value;
            }
            else
            {
                throw new NullReferenceException( "can't set to null" );
            }
        }

        protected void Unmarshal( Transaction aTran, ref String aString, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aString = ( String )value;
            }
            else
            {
                // String and byte array targets accept DBNull as null.
                aString = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref byte[] aBinary, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aBinary = ( byte[] )value;
            }
            else
            {
                aBinary = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<bool> aBool, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                // For Nullable targets the value is unboxed to the underlying type first, so
                // DBNull maps to null and any other value must match that type exactly.
                aBool = ( Nullable<bool> )( bool )value;
            }
            else
            {
                aBool = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<byte> aByte, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aByte = ( Nullable<byte> )( byte )value;
            }
            else
            {
                aByte = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<short> aShort, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aShort = ( Nullable<short> )( short )value;
            }
            else
            {
                aShort = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<int> aInt, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aInt = ( Nullable<int> )( int )value;
            }
            else
            {
                aInt = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<long> aBigInt, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aBigInt = ( Nullable<long> )( long )value;
            }
            else
            {
                aBigInt = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<double> aDouble, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aDouble = ( Nullable<double> )( double )value;
            }
            else
            {
                aDouble = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<DateTime> aDateTime, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aDateTime = ( Nullable<DateTime> )( DateTime )value;
            }
            else
            {
                aDateTime = null;
            }
        }

        protected void Unmarshal( Transaction aTran, ref Nullable<Guid> aGuid, int aIndex )
        {
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                aGuid = ( Nullable<Guid> )( Guid )value;
            }
            else
            {
                aGuid = null;
            }
        }

        // the entities that take their fields with out: as the ref forms above, null where the type holds it
        protected void Unmarshal<T>( Transaction aTran, out T aValue, int aIndex )
        {
            // The generic form serves entities that pass their fields as out arguments.
            Object value = aTran.Cmd.Parameters[ aIndex ].Value;
            if( value != System.DBNull.Value )
            {
                // The (T) cast unboxes the stored value, so it must match T exactly, or match T's
                // underlying type when T is Nullable.
                aValue = ( T )value;
            }
            else if( default( T ) == null )
            {
                aValue = default( T );
            }
            else
            {
                throw new NullReferenceException( "can't set to null" );
            }
        }
        #endregion
    }
}
