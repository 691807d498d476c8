/*
 * Base for replies that start with a function code. It requires at least four bytes, reads byte 0
 * as the function and sets IsValid only when that byte equals the code the subclass expects.
 * Subclasses read their fields only when IsValid is true and otherwise keep their default values.
 */
namespace Dratalix.CS.DaliGwDca
{
    public abstract class FunctionDataBase : RawDataBase
    {
        #region Constants (1)

        protected const int nSIZEOF_RAW_DATA = 4;

        #endregion Constants

        #region Attributes (3)

        private bool m_fIsValid;
        private byte m_bExpectedFunction;
        private byte m_bFunction;

        #endregion Attributes

        #region Properties (3)

        public bool IsValid
        {
            get
            {
                return m_fIsValid;
            }
        }

        public byte ExpectedFunction
        {
            get
            {
                return m_bExpectedFunction;
            }
        }

        public byte Function
        {
            get
            {
                return m_bFunction;
            }
        }

        #endregion Properties

        #region Constructors (1)

        public FunctionDataBase( byte[] _baRawData, byte _bExpectedFunction )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_bExpectedFunction = _bExpectedFunction;
            m_bFunction = RawData[0];
            // A mismatched function code is not an error: the object is still built and only
            // IsValid reports the mismatch.
            m_fIsValid = false;

            if ( Function == m_bExpectedFunction )
            {
                m_fIsValid = true;
            }
        }

        #endregion Constructors
    }

}
