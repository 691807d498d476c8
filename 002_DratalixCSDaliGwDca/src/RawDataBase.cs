/*
 * Common base for all payload records: it keeps the raw byte array and gives every record equality
 * based on those bytes. The constructor throws ArgumentNullException for null and
 * ArgumentOutOfRangeException when the array is shorter than the size the subclass passes.
 * Equality ignores the record's type, so two different record classes built from the same bytes
 * compare equal.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public abstract class RawDataBase : IEquatable<RawDataBase>
    {
        #region Attributes (1)

        private byte[] m_baRawData;

        #endregion Attributes

        #region Properties (1)

        public byte[] RawData
        {
            get
            {
                return m_baRawData;
            }
        }

        #endregion Properties

        #region Constructors (1)

        public RawDataBase( byte[] _baRawData, int _nExpectedRawDataSize )
        {
            if ( _baRawData == null )
            {
                throw new System.ArgumentNullException(
                    string.Format( "Argument is not valid. ['{0}' must not be 'null']", "_baRawData" ) );
            }

            // Only a lower bound is checked, so a three-byte subclass accepts a ten-byte array and
            // keeps all ten bytes in RawData.
            if ( _baRawData.Length < _nExpectedRawDataSize )
            {
                throw new System.ArgumentOutOfRangeException(
                    string.Format( "Argument is out of range. [{0} = {1}]", "Length", _baRawData.Length ) );
            }

            m_baRawData = _baRawData;
        }

        #endregion Constructors

        #region Methods (5)

        public static bool operator ==( RawDataBase obj1, RawDataBase obj2 )
        {
            // ReferenceEquals is used because comparing with == here would call this operator
            // again and recurse.
            if ( Object.ReferenceEquals( obj1, null ) &&
                  Object.ReferenceEquals( obj2, null ) )
            {
                return true;
            }

            if ( Object.ReferenceEquals( obj1, null ) ||
                  Object.ReferenceEquals( obj2, null ) )
            {
                return false;
            }

            if ( Object.ReferenceEquals( obj1, obj2 ) )
            {
                return true;
            }

            // Reached only with two distinct non-null objects, so the byte contents decide.
            return obj1.Equals( obj2 );
        }


        public static bool operator !=( RawDataBase obj1, RawDataBase obj2 )
        {
            return !( obj1 == obj2 );
        }


        public override bool Equals( object obj )
        {
            // Objects that are not RawDataBase become null through the as cast and so compare
            // unequal.
            return Equals( obj as RawDataBase );
        }


        public bool Equals( RawDataBase other )
        {
            if ( Object.ReferenceEquals( other, null ) )
            {
               return false;
            }

            if ( Object.ReferenceEquals( this, other ) )
            {
                return true;
            }

            return CSHelper.ArraysEqual( RawData, other.RawData, false );
        }


        public override int GetHashCode()
        {
            unchecked
            {
                int nHash = 269;
                foreach ( byte b in RawData )
                {
                    nHash = nHash * 47 + b;
                }
                return nHash;
            }
        }

        #endregion Methods
    }
}
