/*
 * Reads a lock state from byte 3 of a reply whose function code must be 6; for any other code
 * LockState stays Unknown. The four-byte minimum comes from FunctionDataBase.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class LockData : FunctionDataBase
    {
        #region Attributes (1)

        private EnumLockState m_eLockState;

        #endregion Attributes

        #region Properties (1)

        public EnumLockState LockState
        {
            get
            {
                return m_eLockState;
            }
        }

        #endregion Properties

        public LockData( byte[] _baRawData )
            : base( _baRawData, 6 )
        {
            m_eLockState = EnumLockState.Unknown;

            if ( IsValid )
            {
                m_eLockState = (EnumLockState)RawData[3];
            }
        }
    }

}
