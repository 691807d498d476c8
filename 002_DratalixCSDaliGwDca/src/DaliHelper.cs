using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Converts stored or received byte codes of the DALI device side to their enum values.
    /// The byte overloads throw InvalidEnumArgumentException for a code the enum does not declare;
    /// the nullable overloads return null instead and give the reason in the error text.
    /// </summary>
    public static class DaliHelper
    {

        /// <summary>
        /// Returns the 'EnumDaliSystemConfiguration' value for the specified 'byte' value.
        /// </summary>
        public static EnumDaliSystemConfiguration ToEnumDaliSystemConfiguration(byte _bDaliSystemConfiguration)
        {
            EnumDaliSystemConfiguration? ret = null;

            switch (_bDaliSystemConfiguration)
            {
                case (byte)EnumDaliSystemConfiguration.DaliSystem1:     ret = EnumDaliSystemConfiguration.DaliSystem1;      break;
                case (byte)EnumDaliSystemConfiguration.DaliSystem1And2: ret = EnumDaliSystemConfiguration.DaliSystem1And2;  break;
                default: throw new InvalidEnumArgumentException("_bDaliSystemConfiguration", (int)_bDaliSystemConfiguration, typeof(EnumDaliSystemConfiguration));
            }

            return ((EnumDaliSystemConfiguration)ret);
        }

        /// <summary>
        /// Returns value of type 'EnumAddressing' for specified 'byte?' value.
        /// </summary>
        /// <param name="_bnAddressing">Value of 'EnumAddressing' to convert (stored as byte?).</param>
        /// <param name="_sError">Returns the error message if an error occurs.</param>
        /// <returns>Returns value of type EnumAddressing or null for a missing or unknown value.</returns>
        public static EnumAddressing? ToEnumEnumAddressing(byte? _bnAddressing, ref string _sError)
        {
            _sError = string.Empty;

            EnumAddressing? ret = null;
            if (_bnAddressing == null)
            {
                _sError = string.Format("Enum Value '{0}': '<null>'", typeof(EnumAddressing).FullName);
            }
            else if (!Enum.IsDefined(typeof(EnumAddressing), (byte)_bnAddressing))
            {
                _sError = string.Format("Enum Value '{0}': '{1}' is not defined", typeof(EnumAddressing).FullName, (byte)_bnAddressing);
            }
            else
            {
                ret = (EnumAddressing)(byte)_bnAddressing;
            }

            return (ret);
        }

        /// <summary>
        /// Returns value of type 'EnumDaliChannelType' for specified 'byte?' value, or null for a
        /// missing or unknown value.
        /// </summary>
        public static EnumDaliChannelType? ToEnumDaliChannelType(byte? _bnDaliChannelType, ref string _sError)
        {
            _sError = string.Empty;

            EnumDaliChannelType? ret = null;
            if (_bnDaliChannelType == null)
            {
                _sError = string.Format("Enum Value '{0}': '<null>'", typeof(EnumDaliChannelType).FullName);
            }
            else if (!Enum.IsDefined(typeof(EnumDaliChannelType), (byte)_bnDaliChannelType))
            {
                _sError = string.Format("Enum Value '{0}': '{1}' is not defined", typeof(EnumDaliChannelType).FullName, (byte)_bnDaliChannelType);
            }
            else
            {
                ret = (EnumDaliChannelType)(byte)_bnDaliChannelType;
            }

            return (ret);
        }

        /// <summary>
        /// Returns value of type 'EnumDaliDeviceType' for specified 'byte?' value, or null for a
        /// missing or unknown value.
        /// </summary>
        public static EnumDaliDeviceType? ToEnumDaliDeviceType(byte? _bnDaliDeviceType, ref string _sError)
        {
            _sError = string.Empty;

            EnumDaliDeviceType? ret = null;
            if (_bnDaliDeviceType == null)
            {
                _sError = string.Format("Enum Value '{0}': '<null>'", typeof(EnumDaliDeviceType).FullName);
            }
            else if (!Enum.IsDefined(typeof(EnumDaliDeviceType), (byte)_bnDaliDeviceType))
            {
                _sError = string.Format("Enum Value '{0}': '{1}' is not defined", typeof(EnumDaliDeviceType).FullName, (byte)_bnDaliDeviceType);
            }
            else
            {
                ret = (EnumDaliDeviceType)(byte)_bnDaliDeviceType;
            }

            return (ret);
        }

        /// <summary>
        /// Accepts DT0 to DT9, Universal and Unused; any other code throws.
        /// </summary>
        public static EnumDaliDeviceType ToEnumDaliDeviceType(byte _bDaliDeviceType)
        {
            EnumDaliDeviceType? ret = null;

            switch (_bDaliDeviceType)
            {
                case (byte)EnumDaliDeviceType.DT0_FluorescentlampControlGear:         ret = EnumDaliDeviceType.DT0_FluorescentlampControlGear;        break;
                case (byte)EnumDaliDeviceType.DT1_SelfContainedEmergencyControlGear:  ret = EnumDaliDeviceType.DT1_SelfContainedEmergencyControlGear; break;
                case (byte)EnumDaliDeviceType.DT2_DischargeLlampControlGear:          ret = EnumDaliDeviceType.DT2_DischargeLlampControlGear;         break;
                case (byte)EnumDaliDeviceType.DT3_LowVoltageHalogenLampControlGear:   ret = EnumDaliDeviceType.DT3_LowVoltageHalogenLampControlGear;  break;
                case (byte)EnumDaliDeviceType.DT4_IncandescentLampDimmer:             ret = EnumDaliDeviceType.DT4_IncandescentLampDimmer;            break;
                case (byte)EnumDaliDeviceType.DT5_10V_DC_Converter:                   ret = EnumDaliDeviceType.DT5_10V_DC_Converter;                  break;
                case (byte)EnumDaliDeviceType.DT6_LED_LampControlGear:                ret = EnumDaliDeviceType.DT6_LED_LampControlGear;               break;
                case (byte)EnumDaliDeviceType.DT7_SwitchingControlGear:               ret = EnumDaliDeviceType.DT7_SwitchingControlGear;              break;
                case (byte)EnumDaliDeviceType.DT8_ColourControlGear:                  ret = EnumDaliDeviceType.DT8_ColourControlGear;                 break;
                case (byte)EnumDaliDeviceType.DT9_Sequenzer:                          ret = EnumDaliDeviceType.DT9_Sequenzer;                         break;
                case (byte)EnumDaliDeviceType.Universal:                              ret = EnumDaliDeviceType.Universal;                             break;
                case (byte)EnumDaliDeviceType.Unused:                                 ret = EnumDaliDeviceType.Unused;                                break;
                default: throw new InvalidEnumArgumentException("_bDaliDeviceType", (int)_bDaliDeviceType, typeof(EnumDaliDeviceType));
            }

            return ((EnumDaliDeviceType)ret);
        }

        /// <summary>
        /// Returns the 'EnumDaliColourType' value for the specified 'byte' value (e.g. the sub type
        /// of a colour single device); any other code throws.
        /// </summary>
        public static EnumDaliColourType ToEnumDaliColourType(byte _bDaliColourType)
        {
            EnumDaliColourType? ret = null;

            switch (_bDaliColourType)
            {
                case (byte)EnumDaliColourType.ColourTemperature:    ret = EnumDaliColourType.ColourTemperature; break;
                case (byte)EnumDaliColourType.Rgb:                  ret = EnumDaliColourType.Rgb;               break;
                case (byte)EnumDaliColourType.Rgbw:                 ret = EnumDaliColourType.Rgbw;              break;
                case (byte)EnumDaliColourType.XyCoordinates:        ret = EnumDaliColourType.XyCoordinates;     break;
                default: throw new InvalidEnumArgumentException("_bDaliColourType", (int)_bDaliColourType, typeof(EnumDaliColourType));
            }

            return ((EnumDaliColourType)ret);
        }

        /// <summary>
        /// Returns value of type 'EnumDaliGroupType' for specified 'byte?' value, or null for a
        /// missing or unknown value.
        /// </summary>
        public static EnumDaliGroupType? ToEnumDaliGroupType(byte? _bnDaliGroupType, ref string _sError)
        {
            _sError = string.Empty;

            EnumDaliGroupType? ret = null;
            if (_bnDaliGroupType == null)
            {
                _sError = string.Format("Enum Value '{0}': '<null>'", typeof(EnumDaliGroupType).FullName);
            }
            else if (!Enum.IsDefined(typeof(EnumDaliGroupType), (byte)_bnDaliGroupType))
            {
                _sError = string.Format("Enum Value '{0}': '{1}' is not defined", typeof(EnumDaliGroupType).FullName, (byte)_bnDaliGroupType);
            }
            else
            {
                ret = (EnumDaliGroupType)(byte)_bnDaliGroupType;
            }

            return (ret);
        }

        /// <summary>
        /// Returns the 'EnumDaliDeviceCommissioningState' value for the specified stored 'byte'
        /// value; any other code throws.
        /// </summary>
        public static EnumDaliDeviceCommissioningState ToEnumDaliDeviceCommissioningState(byte _bCommissioningState)
        {
            EnumDaliDeviceCommissioningState? ret = null;

            switch (_bCommissioningState)
            {
                case (byte)EnumDaliDeviceCommissioningState.dcsNotCommissioned:        ret = EnumDaliDeviceCommissioningState.dcsNotCommissioned;         break;
                case (byte)EnumDaliDeviceCommissioningState.dcsCommissioningRequired:  ret = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;   break;
                case (byte)EnumDaliDeviceCommissioningState.dcsCommissioned:           ret = EnumDaliDeviceCommissioningState.dcsCommissioned;            break;
                default: throw new InvalidEnumArgumentException("_bCommissioningState", (int)_bCommissioningState, typeof(EnumDaliDeviceCommissioningState));
            }

            return ((EnumDaliDeviceCommissioningState)ret);
        }
    }
}
