/*
 * Adds the function state from byte 3 of a function reply, falling back to
 * EnumFunctionState.Unknown when the function code at byte 0 does not match. The field is
 * protected so subclasses can show it in their own text.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class FunctionStateData : FunctionDataBase
    {
        #region Attributes (1)

        protected EnumFunctionState m_eFunctionState;

        #endregion Attributes

        #region Properties (1)

        public EnumFunctionState FunctionState
        {
            get
            {
                return m_eFunctionState;
            }
        }

        #endregion Properties

        public FunctionStateData( byte[] _baRawData, byte _bExpectedFunction )
            : base( _baRawData, _bExpectedFunction )
        {
            m_eFunctionState = EnumFunctionState.Unknown;

            if ( IsValid )
            {
                m_eFunctionState = (EnumFunctionState)RawData[3];
            }
        }
    }

}
