/*
 * Decodes an assignment update reply whose expected function code is passed in by the caller. On a
 * match, the EVG number comes from byte 1 and the function state from byte 3; otherwise the EVG
 * number is 0xFF and the state is Unknown.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class UpdateAssignmentsData : FunctionStateData
    {
        #region Constants (1)

        #region Constant for invalid EVG number

        public const byte bINVALID_EVG_NUMBER = 0xFF;

        #endregion Constant for invalid EVG number

        #endregion Constants

        #region Attributes (1)

        private byte m_bEvgNumber;

        #endregion Attributes

        #region Properties (1)

        public byte EvgNumber
        {
            get
            {
                return m_bEvgNumber;
            }
        }

        #endregion Properties

        #region Constructors (1)

        public UpdateAssignmentsData( byte[] _baRawData, byte _bExpectedFunction )
            : base( _baRawData, _bExpectedFunction )
        {
            m_bEvgNumber = UpdateAssignmentsData.bINVALID_EVG_NUMBER;

            if ( IsValid )
            {
                m_bEvgNumber = RawData[1];
            }
        }

        #endregion Constructors
    }
}
