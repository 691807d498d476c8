using Dratalix.CS.Controls;
using Knx.Ets.Sdk.AddIns.AddInViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca.Helper
{
    /// <summary>
    /// Static helpers that turn lighting groups and devices into short labels, icons and status
    /// viewboxes for the tree and list views.
    /// </summary>
    public static class HelperDevicesViews
    {
        private const string sEMPTY = "";
        private const string sSPACE = " ";

        #region Methods

        /// <summary>
        /// Gets the instance for the DALI collection node text.
        /// </summary>
        /// <param name="_daliGroup">The DALI group.</param>
        /// <returns></returns>
        public static string GroupTypeAsString(IDaliGroup _daliGroup)
        {
            string sRetVal = string.Empty;
            EnumDaliGroupType eDaliGroupType = _daliGroup.GroupType;

            // Every group type known here has a label; any other value throws so a new enum member
            // is not shown silently with an empty label.
            switch (eDaliGroupType)
            {
                case EnumDaliGroupType.Brightness:
                    sRetVal = Properties.Resources.sGroupTypeBrightnessShort;
                    break;

                case EnumDaliGroupType.BrightnessAndRgb:
                    sRetVal = Properties.Resources.sGroupTypeBrightnessAndRgbShort;
                    break;

                case EnumDaliGroupType.BrightnessAndColourTemperature:
                    sRetVal = Properties.Resources.sGroupTypeBrightnessAndColourTemperatureShort;
                    break;

                case EnumDaliGroupType.BrightnessAndRgbw:
                    sRetVal = Properties.Resources.sGroupTypeBrightnessAndRgbwShort;
                    break;

                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    sRetVal = Properties.Resources.sGroupTypeBrightnessAndXyCoordinatesShort;
                    break;

                default:
                    throw new InvalidEnumArgumentException(nameof(eDaliGroupType), (int)eDaliGroupType, typeof(EnumDaliGroupType));
            }

            return sRetVal;
        }

        /// <summary>
        /// Gets the name of the DALI rEal device.
        /// </summary>
        /// <param name="_daliRealDevice">The dali real device.</param>
        /// <returns></returns>
        public static string DaliRealDeviceName(IDaliRealDevice _daliRealDevice)
        {
            // The name depends only on the instance number, so two devices with the same number
            // get the same label.
            return HelperDevicesViews.GetDaliRealDeviceNameFromInstanceNumber(_daliRealDevice.InstanceNumber);
        }

        /// <summary>
        /// Gets A List Of The Supported Dali Device Types As String.
        /// </summary>
        /// <param name="_realDevice">The DALI real device.</param>
        /// <param name="_sPreFix">The prefix.</param>
        /// <param name="_sSeparator">The separator.</param>
        /// <param name="_fIncludeDt8SubType">If set to true: include dt8 sub type.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">Argument not valid. ['" + nameof(_realDevice) + "' must not be 'null']</exception>
        public static string DaliRealDeviceTypesAsString(IDaliRealDevice _realDevice, string _sPreFix = sEMPTY, string _sSeparator = sSPACE, bool _fIncludeDt8SubType = false)
        {
            // Checked early so callers get a clear message instead of a null reference inside the
            // loop.
            if (_realDevice == null)
            {
                throw new ArgumentNullException("Argument is not valid. ['" + nameof(_realDevice) + "' must not be 'null']");
            }

            string sRetVal = string.Empty;
            bool fIsFirst = true;

            foreach (IDaliDeviceTypeAndSubInfo deviceTypeAndSubInfo in _realDevice.DaliDeviceTypeAndSubInfos)
            {
                string sType = DaliRealDeviceTypeAsString(deviceTypeAndSubInfo, _sPreFix, _fIncludeDt8SubType);
                string sActualSeparator = _sSeparator;

                // The separator goes only between entries, so one type gives "DT6" and two give
                // "DT6 DT8", never a leading separator.
                if (fIsFirst) { sActualSeparator = string.Empty; fIsFirst = false; }

                sRetVal = sRetVal + sActualSeparator + sType;
            }

            // A device with no type entries, or whose only types render empty, still shows a
            // visible dash instead of an empty cell.
            if (sRetVal.Length == 0) { sRetVal = "-"; }

            return sRetVal;
        }

        /// <summary>
        /// Gets the DALI real device type as a string value.
        /// </summary>
        /// <param name="_daliDeviceTypeAndSubInfo">The dali device type and sub information.</param>
        /// <param name="_sPreFix">The prefix.</param>
        /// <param name="_fIncludeDt8SubType">If set to true: include dt8 sub type.</param>
        /// <returns></returns>
        public static string DaliRealDeviceTypeAsString(IDaliDeviceTypeAndSubInfo _daliDeviceTypeAndSubInfo, string _sPreFix = sEMPTY, bool _fIncludeDt8SubType = false)
        {
            return DaliRealDeviceTypeAsString(_daliDeviceTypeAndSubInfo.DaliDeviceType, _daliDeviceTypeAndSubInfo.SubInfo, _sPreFix, _fIncludeDt8SubType);
        }

        /// <summary>
        /// Gets The Dali Real Device Type As String.
        /// </summary>
        /// <param name="_eDaliDeviceType">Type of the e DALI device.</param>
        /// <param name="_subInfo">The sub information.</param>
        /// <param name="_sPreFix">The prefix.</param>
        /// <param name="_fIncludeDt8SubType">If set to true: include dt8 sub type.</param>
        /// <returns></returns>
        public static string DaliRealDeviceTypeAsString(EnumDaliDeviceType _eDaliDeviceType, SubInformationOfDaliDeviceType _subInfo, string _sPreFix = sEMPTY, bool _fIncludeDt8SubType = false)
        {
            string sRetVal = string.Empty;

            // Universal and Unused produce no code here and so end as "-"; every other type shows
            // its numeric code, e.g. DT6 with prefix "DT" gives "DT6".
            switch (_eDaliDeviceType)
            {
                case EnumDaliDeviceType.Universal:
                case EnumDaliDeviceType.Unused:
                    break;
                default:
                    // The enum value is cast to byte first, so only its low eight bits reach the
                    // label.
                    int nDaliCode = (byte)_eDaliDeviceType;
                    string sAdd = string.Empty;

                    // The colour suffix is added only for DT8 and only when asked, separated from
                    // the code by one space.
                    if ((_eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear) & _fIncludeDt8SubType)
                    {
                        sAdd = GetDt8SubTypeAsString(_subInfo);
                        sAdd = sSPACE + sAdd;
                    }

                    sRetVal = _sPreFix + System.Convert.ToString(nDaliCode) + sAdd;
                    break;
            }

            // if we have an empty string, so add a '-'
            if (sRetVal.Length == 0) { sRetVal = "-"; }

            return sRetVal;
        }

        /// <summary>
        /// Gets The Dali Device Types As String.
        /// </summary>
        /// <param name="_singleDevice">The single device.</param>
        /// <param name="_sPreFix">The prefix.</param>
        /// <param name="_fIncludeDt8SubType">If set to true: include dt8 sub type.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">Argument not valid. ['" + nameof(_singleDevice) + "' must not be 'null']</exception>
        public static string DaliSingleDeviceTypesAsString(IDaliSingleDevice _singleDevice, string _sPreFix = sEMPTY, bool _fIncludeDt8SubType = false)
        {
            if (_singleDevice == null)
            {
                throw new ArgumentNullException("Argument is not valid. ['" + nameof(_singleDevice) + "' must not be 'null']");
            }

            // The single device form reads the sub type as a raw byte, unlike the real device form
            // which uses the sub information object.
            return DaliSingleDeviceTypesAsString(_singleDevice.DaliDeviceType, _singleDevice.DaliSubType, _sPreFix, _fIncludeDt8SubType);
        }

        /// <summary>
        /// Gets The Dali Real Device Type As String.
        /// </summary>
        /// <param name="_eDaliDeviceType">Type of the e DALI device.</param>
        /// <param name="_bDaliSubType">Type of the dali sub.</param>
        /// <param name="_sPreFix">The prefix.</param>
        /// <param name="_fIncludeDt8SubType">If set to true: include dt8 sub type.</param>
        /// <returns></returns>
        public static string DaliSingleDeviceTypesAsString(EnumDaliDeviceType _eDaliDeviceType, byte _bDaliSubType = 0xFF, string _sPreFix = sEMPTY, bool _fIncludeDt8SubType = false)
        {
            // Unlike the real device form, Universal gets its own short label here; only Unused
            // ends as "-".
            string sRetVal = string.Empty;

            switch (_eDaliDeviceType)
            {
                case EnumDaliDeviceType.Universal:
                    sRetVal = Properties.Resources.sDeviceTypeUniversalShort;
                    break;

                case EnumDaliDeviceType.Unused:
                    break;

                default:
                    int  nDaliCode = (byte)_eDaliDeviceType;
                    string sAdd = string.Empty;

                    if ((_eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear) & _fIncludeDt8SubType)
                    {
                        // A sub type of 0xFF yields an empty suffix, so the label then ends in a
                        // trailing space.
                        sAdd = GetDt8SubTypeAsString(_bDaliSubType);
                        sAdd = sSPACE + sAdd;
                    }

                    sRetVal = _sPreFix + System.Convert.ToString(nDaliCode) + sAdd;
                    break;
            }

            // if we have an empty string, so add a '-'
            if (sRetVal.Length == 0) { sRetVal = "-"; }

            return sRetVal;
        }

        /// <summary>
        /// Gets A Corresponding Name From The Dali Instance Number.
        /// </summary>
        /// <param name="_nInstanceNumber">The instance number.</param>
        /// <returns></returns>
        public static string GetDaliRealDeviceNameFromInstanceNumber(uint _nInstanceNumber)
        {
            // The instance number is appended after a space to the base name from the resources.
            return string.Format(Properties.Resources.sEvgBaseName + " {0}", _nInstanceNumber);
        }

        /// <summary>
        /// Gets DT8 sub type as string value.
        /// </summary>
        /// <param name="subInfoDt">The sub information dt.</param>
        /// <returns></returns>
        private static string GetDt8SubTypeAsString(SubInformationOfDaliDeviceType _subInfoDt)
        {
            // The raw value is reinterpreted as DT8 sub information; callers only pass this for
            // DT8 devices.
            return GetDt8SubTypeAsString(new SubInformationOfDaliDeviceType8(_subInfoDt.RawValue));
        }

        /// <summary>
        /// Gets DT8 sub type as string value.
        /// </summary>
        /// <param name="_subInfoDt8">The sub information dt8.</param>
        /// <returns></returns>
        private static string GetDt8SubTypeAsString(SubInformationOfDaliDeviceType8 _subInfoDt8)
        {
            string sRetVal = string.Empty;

            bool fXy = _subInfoDt8.Supports_XY_Coordinates;
            bool fTw = _subInfoDt8.Supports_ColourTemperature;
            bool fRgb = _subInfoDt8.Supports_RGB;
            bool fRgbw = _subInfoDt8.Supports_RGBW;

            // When several colour abilities are set, the first match wins in the order XY, colour
            // temperature, RGBW, RGB.
            if (fXy) { sRetVal = Properties.Resources.sColourTypeXyShort; }
            else if (fTw) { sRetVal = Properties.Resources.sColourTypeTwShort; }
            else if (fRgbw) { sRetVal = Properties.Resources.sColourTypeRgbwShort; }
            else if (fRgb) { sRetVal = Properties.Resources.sColourTypeRgbShort; }

            // The format is applied even when no ability is set, so the result may hold only the
            // format's fixed text.
            var sAdd = string.Format(Properties.Resources.sFormatColourTypeShort, sRetVal);

            return sAdd;
        }

        /// <summary>
        /// >Gets DT8 sub type as string value.
        /// </summary>
        /// <param name="_bDaliSubType">Type of the dali sub.</param>
        /// <returns></returns>
        private static string GetDt8SubTypeAsString(byte _bDaliSubType)
        {
            string sRetVal = string.Empty;

            // 0xFF marks "no sub type", and then no formatted text is produced at all.
            if (_bDaliSubType != 0xFF)
            {
                // Colour types outside these four leave the inner text empty but still go through
                // the format.
                switch (DaliHelper.ToEnumDaliColourType(_bDaliSubType))
                {
                    case EnumDaliColourType.Rgb: sRetVal = Properties.Resources.sColourTypeRgbShort; break;
                    case EnumDaliColourType.Rgbw: sRetVal = Properties.Resources.sColourTypeRgbwShort; break;
                    case EnumDaliColourType.ColourTemperature: sRetVal = Properties.Resources.sColourTypeTwShort; break;
                    case EnumDaliColourType.XyCoordinates: sRetVal = Properties.Resources.sColourTypeXyShort; break;
                }
                string sAdd = string.Format(Properties.Resources.sFormatColourTypeShort, sRetVal);
                sRetVal = sAdd;
            }

            return sRetVal;
        }

        /// <summary>
        /// Gets The ImageSource For DALI Group Or Device.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDevicesAndGroups()
        {
            return HelperViews.CreateBitmapImage("Images/GruppeEinzelgeraet.png");
        }

        /// <summary>
        /// Gets the image for dali group.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliGroup()
        {
            return HelperViews.CreateBitmapImage("Images/Gruppe.png");
        }

        /// <summary>
        /// Gets the image for dali single device.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliSingleDevice()
        {
            return HelperViews.CreateBitmapImage("Images/Einzelgeraet.png");
        }

        /// <summary>
        /// Gets the image for dali device standard.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceStandard()
        {
            return HelperViews.CreateBitmapImage("Images/EVG_std.png");
        }

        /// <summary>
        /// Gets the image for dali device standard gray.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceStandardGray()
        {
            return HelperViews.CreateBitmapImage("Images/EVG_std_gray.png");
        }

        /// <summary>
        /// Gets the image for dali device tw.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceTW()
        {
            return HelperViews.CreateBitmapImage("Images/EVG_TW.png");
        }

        /// <summary>
        /// Gets the image for dali device rgb.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceRGB()
        {
            return HelperViews.CreateBitmapImage("Images/EVG_RGB.png");
        }

        /// <summary>
        /// Gets the image for dali device rgbw.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceRGBW()
        {
            return HelperViews.CreateBitmapImage("Images/EVG_RGBW.png");
        }

        /// <summary>
        /// Gets the image for dali device xy.
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceXY()
        {
            // XY devices have no image of their own and reuse the RGB image.
            return GetImageForDaliDeviceRGB();
        }

        /// <summary>
        /// Gets the image for dali group.
        /// </summary>
        /// <param name="_daliGroup">The dali group.</param>
        /// <returns></returns>
        public static ImageSource GetImageForDaliGroup(IDaliGroup _daliGroup)
        {
            ImageSource retVal = GetImageForDaliGroup();

            // A null group falls back to the generic group image instead of throwing.
            if (_daliGroup == null) return retVal;

            // Every known group type currently maps to the same generic group image; unknown types
            // throw.
            return GetImageForDaliGroupType(_daliGroup.GroupType);
        }

        /// <summary>
        /// Gets the image for dali single device.
        /// </summary>
        /// <param name="_daliSingleDevice">The dali single device.</param>
        /// <returns></returns>
        public static ImageSource GetImageForDaliSingleDevice(IDaliSingleDevice _daliSingleDevice)
        {
            ImageSource retVal = GetImageForDaliDeviceStandard();

            if (_daliSingleDevice == null) return retVal;

            // A null device gets the standard image; otherwise the image follows the device type
            // and raw sub type.
            return GetImageForDaliDeviceType(_daliSingleDevice.DaliDeviceType, _daliSingleDevice.DaliSubType);
        }

        /// <summary>
        /// Gets the image for dali real device.
        /// </summary>
        /// <param name="_daliRealDevice">The dali real device.</param>
        /// <returns></returns>
        public static ImageSource GetImageForDaliRealDevice(IDaliRealDevice _daliRealDevice)
        {
            ImageSource retVal = GetImageForDaliDeviceStandard();

            if (_daliRealDevice == null) return retVal;

            #region standard dali device

            // By default the image comes from the first type entry of the device.
            retVal = GetImageForDaliDeviceTypes(_daliRealDevice.DaliDeviceTypeAndSubInfos);

            #endregion standard dali device

            #region multitype dali device

            // For a device with several types, a DT8 entry wins over the first entry, so colour
            // gear shows its colour image.
            if (_daliRealDevice.IsMultitype)
            {
                int nElementIndex = _daliRealDevice.GetIndexOfDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear);

                if (nElementIndex > -1)
                {
                    retVal = GetImageForDaliDeviceTypes(_daliRealDevice.DaliDeviceTypeAndSubInfos, nElementIndex);
                }
            }

            #endregion multitype dali device

            return retVal;
        }

        /// <summary>
        /// Gets the image for dali real device container.
        /// </summary>
        /// <param name="_daliRealDeviceContainer">The dali real device container.</param>
        /// <returns></returns>
        public static ImageSource GetImageForDaliRealDeviceContainer(IDaliRealDeviceContainer _daliRealDeviceContainer)
        {
            ImageSource retVal = GetImageForDaliDeviceStandard();

            if (_daliRealDeviceContainer == null) return retVal;

            // A container without an assigned device is shown with the gray standard image.
            if (!_daliRealDeviceContainer.IsAssigned)
            {
                retVal = GetImageForDaliDeviceStandardGray();
            }
            else
            {
                retVal = GetImageForDaliRealDevice(_daliRealDeviceContainer.DaliRealDevice);
            }


            return retVal;
        }

        /// <summary>
        /// Gets the image for dali group type.
        /// </summary>
        /// <param name="_eDaliGroupType">Type of the e dali group.</param>
        /// <returns></returns>
        public static ImageSource GetImageForDaliGroupType(EnumDaliGroupType _eDaliGroupType)
        {
            var retVal = GetImageForDaliGroup();

            switch (_eDaliGroupType)
            {
                case EnumDaliGroupType.Brightness:
                case EnumDaliGroupType.BrightnessAndRgb:
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                case EnumDaliGroupType.BrightnessAndRgbw:
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    return retVal;
            }

            throw new InvalidEnumArgumentException(nameof(_eDaliGroupType), (int)_eDaliGroupType, typeof(EnumDaliGroupType));
        }

        /// <summary>
        /// Gets the image for dali device type.
        /// </summary>
        /// <param name="_eDaliDeviceType">Type of the e dali device.</param>
        /// <param name="_bDaliSubType">Type of the dali sub.</param>
        /// <returns></returns>
        public static ImageSource GetImageForDaliDeviceType(EnumDaliDeviceType _eDaliDeviceType, byte _bDaliSubType)
        {
            // DT0 to DT7 and DT9 share the standard image; only DT8 is split by colour type.
            ImageSource nRetVal = GetImageForDaliDeviceStandard();

            switch (_eDaliDeviceType)
            {
                case EnumDaliDeviceType.DT0_FluorescentlampControlGear:
                case EnumDaliDeviceType.DT1_SelfContainedEmergencyControlGear:
                case EnumDaliDeviceType.DT2_DischargeLlampControlGear:
                case EnumDaliDeviceType.DT3_LowVoltageHalogenLampControlGear:
                case EnumDaliDeviceType.DT4_IncandescentLampDimmer:
                case EnumDaliDeviceType.DT5_10V_DC_Converter:
                case EnumDaliDeviceType.DT6_LED_LampControlGear:
                case EnumDaliDeviceType.DT7_SwitchingControlGear:
                case EnumDaliDeviceType.DT9_Sequenzer:
                    nRetVal = GetImageForDaliDeviceStandard();
                    break;

                case EnumDaliDeviceType.DT8_ColourControlGear:

                    // For DT8 an unmapped sub type throws, so 0xFF must not be passed together
                    // with DT8.
                    EnumDaliColourType eDaliColourType = DaliHelper.ToEnumDaliColourType(_bDaliSubType);

                    switch (eDaliColourType)
                    {
                        case EnumDaliColourType.ColourTemperature:

                            nRetVal = GetImageForDaliDeviceTW();
                            break;

                        case EnumDaliColourType.Rgb:

                            nRetVal = GetImageForDaliDeviceRGB();
                            break;

                        case EnumDaliColourType.Rgbw:

                            nRetVal = GetImageForDaliDeviceRGBW();
                            break;

                        case EnumDaliColourType.XyCoordinates:

                            nRetVal = GetImageForDaliDeviceXY();
                            break;

                        default:
                            throw new InvalidEnumArgumentException(nameof(eDaliColourType), (int)eDaliColourType, typeof(EnumDaliColourType));
                    }
                    break;

                case EnumDaliDeviceType.Unused:
                case EnumDaliDeviceType.Universal:

                    nRetVal = GetImageForDaliDeviceStandard();
                    break;
                default:

                    throw new InvalidEnumArgumentException(nameof(_eDaliDeviceType), (int)_eDaliDeviceType, typeof(EnumDaliDeviceType));
            }

            return nRetVal;
        }

        /// <summary>
        /// Gets the image for dali device types.
        /// </summary>
        /// <param name="_liDaliDeviceTypeAndSubInfos">The dali device type and sub information list.</param>
        /// <param name="_nElementIndex">Index of the element.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Argument not valid. ['" + nameof(_liDaliDeviceTypeAndSubInfos) + "' must not be 'null']</exception>
        public static ImageSource GetImageForDaliDeviceTypes(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos, int _nElementIndex = 0)
        {
            if (_liDaliDeviceTypeAndSubInfos == null)
            {
                throw new ArgumentNullException("Argument is not valid. ['" + nameof(_liDaliDeviceTypeAndSubInfos) + "' must not be 'null']");
            }

            ImageSource retVal = GetImageForDaliDeviceStandard();

            // An index past the end, including an empty list, leaves the standard image.
            if (_liDaliDeviceTypeAndSubInfos.Count > _nElementIndex)
            {
                IDaliDeviceTypeAndSubInfo deviceTypeAndSubInfo = _liDaliDeviceTypeAndSubInfos.ElementAt(_nElementIndex);
                EnumDaliDeviceType eDaliDeviceType = deviceTypeAndSubInfo.DaliDeviceType;

                if (eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear)
                {
                    #region en if

                    // RGB is the default image for DT8 when no colour ability flag is set.
                    retVal = GetImageForDaliDeviceRGB();
                    SubInformationOfDaliDeviceType8 subInfoDt8 = new SubInformationOfDaliDeviceType8(deviceTypeAndSubInfo.SubInfo.RawValue);

                    if (subInfoDt8 != null)
                    {
                        bool fXy = subInfoDt8.Supports_XY_Coordinates;
                        bool fRgb = subInfoDt8.Supports_RGB;
                        bool fRgbw = subInfoDt8.Supports_RGBW;
                        bool fTw = subInfoDt8.Supports_ColourTemperature;

                        // The order here, colour temperature before RGBW, RGB and XY, differs from
                        // the label order, which puts XY first.
                        if (fTw) { retVal = GetImageForDaliDeviceTW(); }
                        else if (fRgbw) { retVal = GetImageForDaliDeviceRGBW(); }
                        else if (fRgb) { retVal = GetImageForDaliDeviceRGB(); }
                        else if (fXy) { retVal = GetImageForDaliDeviceXY(); }
                    }

                    #endregion en if
                }
                else
                {
                    // other dali device type values  
                    retVal = GetImageForDaliDeviceType(eDaliDeviceType, 0xFF);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets ViewBox from device state and commissioning state.
        /// </summary>
        /// <param name="_element">The element.</param>
        /// <param name="_eDeviceState">State of the e device.</param>
        /// <param name="_eCommissioningState">State of the e commissioning.</param>
        /// <param name="_fDoRotate">If set to true: do rotate.</param>
        /// <returns></returns>
        public static Viewbox GetViewboxFromDeviceStates(System.Windows.FrameworkElement _element, EnumDaliDeviceState _eDeviceState, EnumDaliDeviceCommissioningState _eCommissioningState, out bool _fDoRotate)
        {
            Viewbox retVal = null;
            // Rotation is never requested by the states handled here, but the out value must be
            // set on every path.
            _fDoRotate = false;

            switch (_eDeviceState)
            {
                case EnumDaliDeviceState.dsNotAssigned:
                    #region case

                    // A commissioned device shows the commissioned symbol whether or not it is
                    // assigned.
                    if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                    {
                        retVal = HelperViews.GetViewboxFromImageResources(_element, "ImgCommissioningStateCommissioned");
                        retVal.ToolTip = Properties.Resources.sToolTipCommissioned;
                    }
                    else
                    {
                        retVal = HelperViews.GetViewboxFromImageResources(_element, "ImgNotAssigned");
                        retVal.ToolTip = Properties.Resources.sToolTipNotAssigned;
                    }
                    break;

                #endregion case

                case EnumDaliDeviceState.dsAssigned:
                    #region case

                    if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                    {
                        retVal = HelperViews.GetViewboxFromImageResources(_element, "ImgCommissioningStateCommissioned");
                        retVal.ToolTip = Properties.Resources.sToolTipCommissioned;
                    }
                    else
                    {
                        retVal = HelperViews.GetViewboxFromImageResources(_element, "ImgAssigned");
                        retVal.ToolTip = Properties.Resources.sToolTipAssigned;
                    }
                    break;

                #endregion case

                default:
                    #region default

                    // Unknown device states throw instead of returning a null viewbox.
                    throw new InvalidEnumArgumentException(nameof(_eDeviceState), (int)_eDeviceState, typeof(EnumDaliDeviceState));

                    #endregion default
            }

            return retVal;
        }

        #endregion Methods
    }
}
