using System;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Converts stored sensor type codes to enum values and maps application sensor types to DALI
    /// channel types.
    /// </summary>
    public static class DaliSensorHelper
    {

        /// <summary>
        /// Returns the 'EnumDaliSensorChannelType' value for specified 'EnumAppSensorType' value.
        /// </summary>
        /// <param name="_eAppSensorType"></param>
        public static EnumDaliSensorChannelType GetDaliSensorChannelTypeFromAppSensorType(EnumAppSensorType _eAppSensorType)
        {
            // Any application type not listed below, including stUnused, yields Unused.
            EnumDaliSensorChannelType eType = EnumDaliSensorChannelType.Unused;

            switch (_eAppSensorType)
            {
                case EnumAppSensorType.stSensorSwitch:
                case EnumAppSensorType.stSensorLights:
                case EnumAppSensorType.stSensorBlinds:
                case EnumAppSensorType.stSensorEncoder:
                case EnumAppSensorType.stSensorScene:
                    eType = EnumDaliSensorChannelType.PushButton;
                    break;

                case EnumAppSensorType.stSensorRotaryLights:
                case EnumAppSensorType.stSensorRotaryEncoder:
                    eType = EnumDaliSensorChannelType.RotaryEncoderOrSlider;
                    break;

                case EnumAppSensorType.stSensorPresence:
                case EnumAppSensorType.stSensorPresenceAndLightness:
                    eType = EnumDaliSensorChannelType.Presence;
                    break;

                case EnumAppSensorType.stSensorLightness:
                    eType = EnumDaliSensorChannelType.Lightness;
                    break;

                case EnumAppSensorType.stUnused:
                    break;
            }
            return (eType);
        }

        /// <summary>
        /// Returns value of type 'EnumAppSensorType' for specified 'byte' value.
        /// </summary>
        /// <param name="_bnAppSensorType">Value of 'EnumAppSensorType' to convert (stored as byte).</param>
        /// <param name="_sError">Returns the error message if an error occurs.</param>
        /// <returns>Returns value of type EnumAppSensorType or null in case of an error.</returns>
        public static EnumAppSensorType? ToEnumAppSensorType(byte? _bnAppSensorType, ref string _sError)
        {
            _sError = string.Empty;
            // The name put into the error message is the full name of the return type, taken from
            // this method by reflection.
            string sClassName = ((System.Reflection.MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

            EnumAppSensorType? ret = null;
            if (_bnAppSensorType != null)
            {
                // A stored byte that is not a known code still throws from the byte overload; only
                // a null input sets the error text.
                EnumAppSensorType eAppSensorType = ToEnumAppSensorType((byte)_bnAppSensorType);
                ret = eAppSensorType;
            }
            else
            {
                _sError = string.Format("Enum Value '{0}': '<null>'", sClassName);
            }

            return (ret);
        }

        /// <summary>
        /// Accepts only the listed codes and throws InvalidEnumArgumentException for any other
        /// byte, unlike the instance type conversion.
        /// </summary>
        public static EnumAppSensorType ToEnumAppSensorType(byte _bAppSensorType)
        {
            EnumAppSensorType? ret = null;

            switch (_bAppSensorType)
            {
                case (byte)EnumAppSensorType.stSensorSwitch: ret = EnumAppSensorType.stSensorSwitch; break;
                case (byte)EnumAppSensorType.stSensorLights: ret = EnumAppSensorType.stSensorLights; break;
                case (byte)EnumAppSensorType.stSensorBlinds: ret = EnumAppSensorType.stSensorBlinds; break;
                case (byte)EnumAppSensorType.stSensorEncoder: ret = EnumAppSensorType.stSensorEncoder; break;
                case (byte)EnumAppSensorType.stSensorRotaryLights: ret = EnumAppSensorType.stSensorRotaryLights; break;
                case (byte)EnumAppSensorType.stSensorRotaryEncoder: ret = EnumAppSensorType.stSensorRotaryEncoder; break;
                case (byte)EnumAppSensorType.stSensorScene: ret = EnumAppSensorType.stSensorScene; break;
                case (byte)EnumAppSensorType.stSensorPresence: ret = EnumAppSensorType.stSensorPresence; break;
                case (byte)EnumAppSensorType.stSensorPresenceAndLightness: ret = EnumAppSensorType.stSensorPresenceAndLightness; break;
                case (byte)EnumAppSensorType.stSensorLightness: ret = EnumAppSensorType.stSensorLightness; break;
                case (byte)EnumAppSensorType.stUnused: ret = EnumAppSensorType.stUnused; break;
                default: throw new System.ComponentModel.InvalidEnumArgumentException("_bAppSensorType", (int)_bAppSensorType, typeof(EnumAppSensorType));
            }

            return ((EnumAppSensorType)ret);
        }


        /// <summary>
        /// Returns value of type 'EnumDaliSensorInstanceType' for specified 'byte?' value.
        /// </summary>
        /// <param name="_bnDaliSensorInstanceType">Value of 'EnumDaliSensorInstanceType' to convert (stored as byte?).</param>
        /// <param name="_sError">Returns the error message if an error occurs.</param>
        /// <returns>Returns value of type EnumDaliSensorInstanceType or null in case of an error.</returns>
        public static EnumDaliSensorInstanceType? ToEnumDaliSensorInstanceType(Byte? _bnDaliSensorInstanceType, ref string _sError)
        {
            _sError = string.Empty;
            // Reflection yields the full name of the nullable return type for the error text.
            string sClassName = ((System.Reflection.MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

            EnumDaliSensorInstanceType? ret = null;
            if (_bnDaliSensorInstanceType != null)
            {
                EnumDaliSensorInstanceType eDaliSensorInstanceType = DaliSensorHelper.ToEnumDaliSensorInstanceType((byte)_bnDaliSensorInstanceType);
                ret = eDaliSensorInstanceType;
            }
            else
            {
                _sError = string.Format("Enum Value '{0}': '<null>'", sClassName);
            }

            return (ret);
        }

        /// <summary>
        /// Never throws: any unknown byte is mapped to itNotSupported.
        /// </summary>
        public static EnumDaliSensorInstanceType ToEnumDaliSensorInstanceType(byte _bSensorInstanceType)
        {
            EnumDaliSensorInstanceType? ret = null;

            switch (_bSensorInstanceType)
            {
                case (byte)EnumDaliSensorInstanceType.itGeneric:            ret = EnumDaliSensorInstanceType.itGeneric;          break;
                case (byte)EnumDaliSensorInstanceType.itPushButton:         ret = EnumDaliSensorInstanceType.itPushButton;       break;
                case (byte)EnumDaliSensorInstanceType.itEncoder:            ret = EnumDaliSensorInstanceType.itEncoder;          break;
                case (byte)EnumDaliSensorInstanceType.itPresence:           ret = EnumDaliSensorInstanceType.itPresence;         break;
                case (byte)EnumDaliSensorInstanceType.itLightness:          ret = EnumDaliSensorInstanceType.itLightness;        break;
                case (byte)EnumDaliSensorInstanceType.itUnused:             ret = EnumDaliSensorInstanceType.itUnused;           break;
                default:                                                    ret = EnumDaliSensorInstanceType.itNotSupported;     break;
            }

            return ((EnumDaliSensorInstanceType)ret);
        }
    }
}
