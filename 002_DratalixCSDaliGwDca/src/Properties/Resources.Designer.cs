namespace Dratalix.CS.DaliGwDca.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    /// <remarks>
    ///   Written by hand in the shape the resource generator gives (public, because XAML reads
    ///   it through x:Static). Keep it in step with Resources.resx.
    /// </remarks>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dratalix.CS.DaliGwDca.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string sAll {
            get {
                return ResourceManager.GetString("sAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Blinds.
        /// </summary>
        public static string sAppSensorTypeSensorBlinds {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorBlinds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Encoder.
        /// </summary>
        public static string sAppSensorTypeSensorEncoder {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorEncoder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lightness.
        /// </summary>
        public static string sAppSensorTypeSensorLightness {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorLightness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lights.
        /// </summary>
        public static string sAppSensorTypeSensorLights {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorLights", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Presence.
        /// </summary>
        public static string sAppSensorTypeSensorPresence {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorPresence", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Presence and lightness.
        /// </summary>
        public static string sAppSensorTypeSensorPresenceAndLightness {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorPresenceAndLightness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotary encoder.
        /// </summary>
        public static string sAppSensorTypeSensorRotaryEncoder {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorRotaryEncoder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotary lights.
        /// </summary>
        public static string sAppSensorTypeSensorRotaryLights {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorRotaryLights", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scene.
        /// </summary>
        public static string sAppSensorTypeSensorScene {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorScene", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switch.
        /// </summary>
        public static string sAppSensorTypeSensorSwitch {
            get {
                return ResourceManager.GetString("sAppSensorTypeSensorSwitch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} - Error.
        /// </summary>
        public static string sCaptionError {
            get {
                return ResourceManager.GetString("sCaptionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} - Information.
        /// </summary>
        public static string sCaptionInfo {
            get {
                return ResourceManager.GetString("sCaptionInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} - Question.
        /// </summary>
        public static string sCaptionQuestion {
            get {
                return ResourceManager.GetString("sCaptionQuestion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string sChAddress {
            get {
                return ResourceManager.GetString("sChAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string sChName {
            get {
                return ResourceManager.GetString("sChName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string sChState {
            get {
                return ResourceManager.GetString("sChState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string sChType {
            get {
                return ResourceManager.GetString("sChType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RGB.
        /// </summary>
        public static string sColourTypeRgbShort {
            get {
                return ResourceManager.GetString("sColourTypeRgbShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RGBW.
        /// </summary>
        public static string sColourTypeRgbwShort {
            get {
                return ResourceManager.GetString("sColourTypeRgbwShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TW.
        /// </summary>
        public static string sColourTypeTwShort {
            get {
                return ResourceManager.GetString("sColourTypeTwShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XY.
        /// </summary>
        public static string sColourTypeXyShort {
            get {
                return ResourceManager.GetString("sColourTypeXyShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DALI groups.
        /// </summary>
        public static string sDaliGroups {
            get {
                return ResourceManager.GetString("sDaliGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DALI sensor channels.
        /// </summary>
        public static string sDaliSensorChannels {
            get {
                return ResourceManager.GetString("sDaliSensorChannels", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DALI single devices.
        /// </summary>
        public static string sDaliSingleDaliDevices {
            get {
                return ResourceManager.GetString("sDaliSingleDaliDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to U.
        /// </summary>
        public static string sDeviceTypeUniversalShort {
            get {
                return ResourceManager.GetString("sDeviceTypeUniversalShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration of {0}.
        /// </summary>
        public static string sDocFormatMainHeader {
            get {
                return ResourceManager.GetString("sDocFormatMainHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application.
        /// </summary>
        public static string sDocTxtApplication {
            get {
                return ResourceManager.GetString("sDocTxtApplication", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DALI system.
        /// </summary>
        public static string sDocTxtDaliSystem {
            get {
                return ResourceManager.GetString("sDocTxtDaliSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string sDocTxtDescription {
            get {
                return ResourceManager.GetString("sDocTxtDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string sDocTxtDevice {
            get {
                return ResourceManager.GetString("sDocTxtDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device information.
        /// </summary>
        public static string sDocTxtDeviceInfo {
            get {
                return ResourceManager.GetString("sDocTxtDeviceInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device types.
        /// </summary>
        public static string sDocTxtDeviceType {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fluorescent lamps (DT0).
        /// </summary>
        public static string sDocTxtDeviceType0 {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discharge lamps (DT2).
        /// </summary>
        public static string sDocTxtDeviceType2 {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Low-voltage halogen lamps (DT3).
        /// </summary>
        public static string sDocTxtDeviceType3 {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supply voltage controller for incandescent lamps (DT4).
        /// </summary>
        public static string sDocTxtDeviceType4 {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LED modules (DT6).
        /// </summary>
        public static string sDocTxtDeviceType6 {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switching function (DT7).
        /// </summary>
        public static string sDocTxtDeviceType7 {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType7", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour control, RGB (DT8).
        /// </summary>
        public static string sDocTxtDeviceType8RGB {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType8RGB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour control, RGBW (DT8).
        /// </summary>
        public static string sDocTxtDeviceType8RGBW {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType8RGBW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour control, tunable white (DT8).
        /// </summary>
        public static string sDocTxtDeviceType8TW {
            get {
                return ResourceManager.GetString("sDocTxtDeviceType8TW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Legend.
        /// </summary>
        public static string sDocTxtExplanation {
            get {
                return ResourceManager.GetString("sDocTxtExplanation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to States of groups and devices.
        /// </summary>
        public static string sDocTxtGroupAndDeviceState {
            get {
                return ResourceManager.GetString("sDocTxtGroupAndDeviceState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group types.
        /// </summary>
        public static string sDocTxtGroupType {
            get {
                return ResourceManager.GetString("sDocTxtGroupType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Individual address.
        /// </summary>
        public static string sDocTxtIndividualAddress {
            get {
                return ResourceManager.GetString("sDocTxtIndividualAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manufacturer.
        /// </summary>
        public static string sDocTxtManufacturer {
            get {
                return ResourceManager.GetString("sDocTxtManufacturer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string sDocTxtName {
            get {
                return ResourceManager.GetString("sDocTxtName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No groups are projected..
        /// </summary>
        public static string sDocTxtNoProjectedGroups {
            get {
                return ResourceManager.GetString("sDocTxtNoProjectedGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No sensor channels are projected..
        /// </summary>
        public static string sDocTxtNoProjectedSensorChannels {
            get {
                return ResourceManager.GetString("sDocTxtNoProjectedSensorChannels", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No single devices are projected..
        /// </summary>
        public static string sDocTxtNoProjectedSingleDevices {
            get {
                return ResourceManager.GetString("sDocTxtNoProjectedSingleDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are no unassigned devices..
        /// </summary>
        public static string sDocTxtNoUnassignedDevices {
            get {
                return ResourceManager.GetString("sDocTxtNoUnassignedDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are no unassigned sensors..
        /// </summary>
        public static string sDocTxtNoUnassignedSensors {
            get {
                return ResourceManager.GetString("sDocTxtNoUnassignedSensors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unassigned devices.
        /// </summary>
        public static string sDocTxtNotAssignedDevices {
            get {
                return ResourceManager.GetString("sDocTxtNotAssignedDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unassigned sensors.
        /// </summary>
        public static string sDocTxtNotAssignedSensors {
            get {
                return ResourceManager.GetString("sDocTxtNotAssignedSensors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order number.
        /// </summary>
        public static string sDocTxtOrderNumber {
            get {
                return ResourceManager.GetString("sDocTxtOrderNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print date.
        /// </summary>
        public static string sDocTxtPrintDate {
            get {
                return ResourceManager.GetString("sDocTxtPrintDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print time.
        /// </summary>
        public static string sDocTxtPrintTime {
            get {
                return ResourceManager.GetString("sDocTxtPrintTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string sDocTxtProject {
            get {
                return ResourceManager.GetString("sDocTxtProject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Projected single devices.
        /// </summary>
        public static string sDocTxtProjectedDevices {
            get {
                return ResourceManager.GetString("sDocTxtProjectedDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Projected groups.
        /// </summary>
        public static string sDocTxtProjectedGroups {
            get {
                return ResourceManager.GetString("sDocTxtProjectedGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Projected sensor channels.
        /// </summary>
        public static string sDocTxtProjectedSensorChannels {
            get {
                return ResourceManager.GetString("sDocTxtProjectedSensorChannels", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Secure mode.
        /// </summary>
        public static string sDocTxtSecureStateName {
            get {
                return ResourceManager.GetString("sDocTxtSecureStateName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Secure.
        /// </summary>
        public static string sDocTxtSecureStateValueSecure {
            get {
                return ResourceManager.GetString("sDocTxtSecureStateValueSecure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not secure.
        /// </summary>
        public static string sDocTxtSecureStateValueUnsecure {
            get {
                return ResourceManager.GetString("sDocTxtSecureStateValueUnsecure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel types.
        /// </summary>
        public static string sDocTxtSensorChannelType {
            get {
                return ResourceManager.GetString("sDocTxtSensorChannelType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor instance types.
        /// </summary>
        public static string sDocTxtSensorInstanceType {
            get {
                return ResourceManager.GetString("sDocTxtSensorInstanceType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor states.
        /// </summary>
        public static string sDocTxtSensorState {
            get {
                return ResourceManager.GetString("sDocTxtSensorState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ECG.
        /// </summary>
        public static string sEvgBaseName {
            get {
                return ResourceManager.GetString("sEvgBaseName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration documentation.
        /// </summary>
        public static string sFilterTextDocumentation {
            get {
                return ResourceManager.GetString("sFilterTextDocumentation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ({0}).
        /// </summary>
        public static string sFormatColourTypeShort {
            get {
                return ResourceManager.GetString("sFormatColourTypeShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string sFormatSensorInstanceContainerName {
            get {
                return ResourceManager.GetString("sFormatSensorInstanceContainerName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version {0}.
        /// </summary>
        public static string sFormatVersion {
            get {
                return ResourceManager.GetString("sFormatVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome to {0}.
        /// </summary>
        public static string sFormatWelcome {
            get {
                return ResourceManager.GetString("sFormatWelcome", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}.{1}.{2}.
        /// </summary>
        public static string sFormat_Version_ETS {
            get {
                return ResourceManager.GetString("sFormat_Version_ETS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B+TW.
        /// </summary>
        public static string sGroupTypeBrightnessAndColourTemperatureShort {
            get {
                return ResourceManager.GetString("sGroupTypeBrightnessAndColourTemperatureShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B+RGB.
        /// </summary>
        public static string sGroupTypeBrightnessAndRgbShort {
            get {
                return ResourceManager.GetString("sGroupTypeBrightnessAndRgbShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B+RGBW.
        /// </summary>
        public static string sGroupTypeBrightnessAndRgbwShort {
            get {
                return ResourceManager.GetString("sGroupTypeBrightnessAndRgbwShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B+XY.
        /// </summary>
        public static string sGroupTypeBrightnessAndXyCoordinatesShort {
            get {
                return ResourceManager.GetString("sGroupTypeBrightnessAndXyCoordinatesShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B.
        /// </summary>
        public static string sGroupTypeBrightnessShort {
            get {
                return ResourceManager.GetString("sGroupTypeBrightnessShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The commissioning of the DALI devices was canceled..
        /// </summary>
        public static string sHintCommissionDevicesCanceled {
            get {
                return ResourceManager.GetString("sHintCommissionDevicesCanceled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The commissioning of the DALI devices failed..
        /// </summary>
        public static string sHintCommissionDevicesFinishedError {
            get {
                return ResourceManager.GetString("sHintCommissionDevicesFinishedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The DALI devices have been commissioned..
        /// </summary>
        public static string sHintCommissionDevicesFinishedOk {
            get {
                return ResourceManager.GetString("sHintCommissionDevicesFinishedOk", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Commissioning the DALI devices....
        /// </summary>
        public static string sHintCommissionDevicesProgress {
            get {
                return ResourceManager.GetString("sHintCommissionDevicesProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} requires ETS version {1}, but ETS version {2} is in use. Some functions m....
        /// </summary>
        public static string sHintEtsVersionConflict {
            get {
                return ResourceManager.GetString("sHintEtsVersionConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration could not be exported..
        /// </summary>
        public static string sHintExportFinishedError {
            get {
                return ResourceManager.GetString("sHintExportFinishedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration has been exported to '{0}'..
        /// </summary>
        public static string sHintExportFinishedOk {
            get {
                return ResourceManager.GetString("sHintExportFinishedOk", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration could not be imported. {0}.
        /// </summary>
        public static string sHintImportFinishedError {
            get {
                return ResourceManager.GetString("sHintImportFinishedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration has been imported..
        /// </summary>
        public static string sHintImportFinishedOk {
            get {
                return ResourceManager.GetString("sHintImportFinishedOk", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Importing the configuration... {0}%.
        /// </summary>
        public static string sHintImportProgress {
            get {
                return ResourceManager.GetString("sHintImportProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The DALI system is addressed for central control only; there are no groups or....
        /// </summary>
        public static string sHintInfoAddressingForCentralControl {
            get {
                return ResourceManager.GetString("sHintInfoAddressingForCentralControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DALI sensors are not enabled for this DALI system..
        /// </summary>
        public static string sHintInfoDaliSensorsNotEnabled {
            get {
                return ResourceManager.GetString("sHintInfoDaliSensorsNotEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DALI sensors are disabled in the parameters of this DALI system..
        /// </summary>
        public static string sHintInfoDisabledDaliSensors {
            get {
                return ResourceManager.GetString("sHintInfoDisabledDaliSensors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The DALI sensor channels could not be loaded from the ETS project..
        /// </summary>
        public static string sHintInfoErrorLoadingDaliSensorChannelsFromEtsProject {
            get {
                return ResourceManager.GetString("sHintInfoErrorLoadingDaliSensorChannelsFromEtsProject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device's parameters report an error for this DALI system. Correct the par....
        /// </summary>
        public static string sHintInfoErrorState {
            get {
                return ResourceManager.GetString("sHintInfoErrorState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI devices was canceled..
        /// </summary>
        public static string sHintSearchDevicesCanceled {
            get {
                return ResourceManager.GetString("sHintSearchDevicesCanceled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI devices failed..
        /// </summary>
        public static string sHintSearchDevicesFinishedError {
            get {
                return ResourceManager.GetString("sHintSearchDevicesFinishedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI devices is complete..
        /// </summary>
        public static string sHintSearchDevicesFinishedOk {
            get {
                return ResourceManager.GetString("sHintSearchDevicesFinishedOk", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI devices is complete. No new DALI devices were found..
        /// </summary>
        public static string sHintSearchDevicesFinishedWarning {
            get {
                return ResourceManager.GetString("sHintSearchDevicesFinishedWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Canceling the search for DALI devices....
        /// </summary>
        public static string sHintSearchDevicesPendingCancelation {
            get {
                return ResourceManager.GetString("sHintSearchDevicesPendingCancelation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI devices is complete..
        /// </summary>
        public static string sHintSearchDevicesProgressCompleted {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating the DALI devices found....
        /// </summary>
        public static string sHintSearchDevicesProgressCreateDaliRealDevices {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressCreateDaliRealDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading the device types of the DALI devices....
        /// </summary>
        public static string sHintSearchDevicesProgressReadDaliDeviceTypes {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressReadDaliDeviceTypes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading the long addresses of the DALI devices....
        /// </summary>
        public static string sHintSearchDevicesProgressReadDaliLongAddresses {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressReadDaliLongAddresses", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading the details of the DALI device types....
        /// </summary>
        public static string sHintSearchDevicesProgressReadSubInfoOfDaliDeviceTypes {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressReadSubInfoOfDaliDeviceTypes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching for DALI devices....
        /// </summary>
        public static string sHintSearchDevicesProgressSearchDaliEvgs {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressSearchDaliEvgs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating the data....
        /// </summary>
        public static string sHintSearchDevicesProgressUpdateData {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressUpdateData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating the project device id....
        /// </summary>
        public static string sHintSearchDevicesProgressUpdateProjectDeviceId {
            get {
                return ResourceManager.GetString("sHintSearchDevicesProgressUpdateProjectDeviceId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors was canceled..
        /// </summary>
        public static string sHintSearchSensorsCanceled {
            get {
                return ResourceManager.GetString("sHintSearchSensorsCanceled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed..
        /// </summary>
        public static string sHintSearchSensorsFinishedError {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: the gateway has no valid individual address..
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorIndividualAddress {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorIndividualAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: the gateway refused the function call..
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorInvalidGatewayFunctionCallError {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorInvalidGatewayFunctionCallError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: the DALI power supply is switched off..
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorInvalidGatewayFunctionCallStandbyPowerOff {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorInvalidGatewayFunctionCallStandbyPowerOff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: the device found is not the expected DALI....
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorInvalidHardwareType {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorInvalidHardwareType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: the gateway belongs to a different project..
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorInvalidProjectDeviceId {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorInvalidProjectDeviceId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: no connection to the gateway is available..
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorNoConnectionAvailable {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorNoConnectionAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors failed: the gateway did not respond..
        /// </summary>
        public static string sHintSearchSensorsFinishedErrorNoResponseReceived {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedErrorNoResponseReceived", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors finished successfully..
        /// </summary>
        public static string sHintSearchSensorsFinishedOk {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedOk", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors finished, but no DALI sensors were found..
        /// </summary>
        public static string sHintSearchSensorsFinishedWarning {
            get {
                return ResourceManager.GetString("sHintSearchSensorsFinishedWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Canceling the search for DALI sensors....
        /// </summary>
        public static string sHintSearchSensorsPendingCancelation {
            get {
                return ResourceManager.GetString("sHintSearchSensorsPendingCancelation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The search for DALI sensors is complete..
        /// </summary>
        public static string sHintSearchSensorsProgressCompleted {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating the DALI sensors found....
        /// </summary>
        public static string sHintSearchSensorsProgressCreateDaliRealSensors {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressCreateDaliRealSensors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading the long addresses of the DALI sensors....
        /// </summary>
        public static string sHintSearchSensorsProgressReadDaliLongAddresses {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressReadDaliLongAddresses", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading the instance types of the DALI sensors....
        /// </summary>
        public static string sHintSearchSensorsProgressReadDaliSensorInstanceTypes {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressReadDaliSensorInstanceTypes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading the details of the DALI sensor instance types....
        /// </summary>
        public static string sHintSearchSensorsProgressReadSubInfoOfDaliSensorInstanceTypes {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressReadSubInfoOfDaliSensorInstanceTypes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching for DALI sensors....
        /// </summary>
        public static string sHintSearchSensorsProgressSearchDaliSensors {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressSearchDaliSensors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating the data....
        /// </summary>
        public static string sHintSearchSensorsProgressUpdateData {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressUpdateData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating the project device id....
        /// </summary>
        public static string sHintSearchSensorsProgressUpdateProjectDeviceId {
            get {
                return ResourceManager.GetString("sHintSearchSensorsProgressUpdateProjectDeviceId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resetting the DALI devices failed..
        /// </summary>
        public static string sMessageCallResetDaliEvgsFailure {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliEvgsFailure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The DALI devices have been reset..
        /// </summary>
        public static string sMessageCallResetDaliEvgsSuccess {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliEvgsSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All DALI devices of this DALI system will be reset and all assignments will b....
        /// </summary>
        public static string sMessageCallResetDaliEvgsWarningDoProceed {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliEvgsWarningDoProceed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The gateway holds the data of a different project. Resetting the DALI devices....
        /// </summary>
        public static string sMessageCallResetDaliEvgsWarningInvalidProjectDeviceIdDoProceed {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliEvgsWarningInvalidProjectDeviceIdDoProceed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The DALI sensors could not be reset..
        /// </summary>
        public static string sMessageCallResetDaliSensorsFailure {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliSensorsFailure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The DALI sensors were reset..
        /// </summary>
        public static string sMessageCallResetDaliSensorsSuccess {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliSensorsSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All DALI sensors of this DALI system will be reset and their assignments remo....
        /// </summary>
        public static string sMessageCallResetDaliSensorsWarningDoProceed {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliSensorsWarningDoProceed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The gateway holds the data of a different project. Resetting the DALI sensors....
        /// </summary>
        public static string sMessageCallResetDaliSensorsWarningInvalidProjectDeviceIdDoProceed {
            get {
                return ResourceManager.GetString("sMessageCallResetDaliSensorsWarningInvalidProjectDeviceIdDoProceed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration documentation could not be created..
        /// </summary>
        public static string sMessageCreateConfigDocumentationFailure {
            get {
                return ResourceManager.GetString("sMessageCreateConfigDocumentationFailure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The gateway holds the data of a different project. Commissioning will replace....
        /// </summary>
        public static string sMessageDaliCommissioningWarningInvalidProjectDeviceIdDoProceed {
            get {
                return ResourceManager.GetString("sMessageDaliCommissioningWarningInvalidProjectDeviceIdDoProceed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Instance .
        /// </summary>
        public static string sPrefixDaliRealSensorInstanceNumber {
            get {
                return ResourceManager.GetString("sPrefixDaliRealSensorInstanceNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor.
        /// </summary>
        public static string sSensorBaseName {
            get {
                return ResourceManager.GetString("sSensorBaseName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Encoder.
        /// </summary>
        public static string sSensorInstanceNameEncoder {
            get {
                return ResourceManager.GetString("sSensorInstanceNameEncoder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generic.
        /// </summary>
        public static string sSensorInstanceNameGeneric {
            get {
                return ResourceManager.GetString("sSensorInstanceNameGeneric", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generic (manufacturer-specific).
        /// </summary>
        public static string sSensorInstanceNameGenericDratalix {
            get {
                return ResourceManager.GetString("sSensorInstanceNameGenericDratalix", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lightness.
        /// </summary>
        public static string sSensorInstanceNameLightness {
            get {
                return ResourceManager.GetString("sSensorInstanceNameLightness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Presence.
        /// </summary>
        public static string sSensorInstanceNamePresence {
            get {
                return ResourceManager.GetString("sSensorInstanceNamePresence", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Push button.
        /// </summary>
        public static string sSensorInstanceNamePushButton {
            get {
                return ResourceManager.GetString("sSensorInstanceNamePushButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: blinds.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorBlinds {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorBlinds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: encoder.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorEncoder {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorEncoder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: lightness sensor.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorLightness {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorLightness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: lights (switch and dim).
        /// </summary>
        public static string sToolTipAppSensorTypeSensorLights {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorLights", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: presence detector.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorPresence {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorPresence", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: presence detector with lightness sensor.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorPresenceAndLightness {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorPresenceAndLightness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: rotary encoder.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorRotaryEncoder {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorRotaryEncoder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: rotary encoder for lights.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorRotaryLights {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorRotaryLights", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: scene.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorScene {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorScene", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sensor channel type: switch.
        /// </summary>
        public static string sToolTipAppSensorTypeSensorSwitch {
            get {
                return ResourceManager.GetString("sToolTipAppSensorTypeSensorSwitch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assigned, commissioning required.
        /// </summary>
        public static string sToolTipAssigned {
            get {
                return ResourceManager.GetString("sToolTipAssigned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Commissioned.
        /// </summary>
        public static string sToolTipCommissioned {
            get {
                return ResourceManager.GetString("sToolTipCommissioned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Universal: any DALI device type.
        /// </summary>
        public static string sToolTipDeviceTypeUniversal {
            get {
                return ResourceManager.GetString("sToolTipDeviceTypeUniversal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brightness.
        /// </summary>
        public static string sToolTipGroupTypeBrightness {
            get {
                return ResourceManager.GetString("sToolTipGroupTypeBrightness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brightness and colour temperature.
        /// </summary>
        public static string sToolTipGroupTypeBrightnessAndColourTemperature {
            get {
                return ResourceManager.GetString("sToolTipGroupTypeBrightnessAndColourTemperature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brightness and colour (RGB).
        /// </summary>
        public static string sToolTipGroupTypeBrightnessAndRgb {
            get {
                return ResourceManager.GetString("sToolTipGroupTypeBrightnessAndRgb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brightness and colour (RGBW).
        /// </summary>
        public static string sToolTipGroupTypeBrightnessAndRgbw {
            get {
                return ResourceManager.GetString("sToolTipGroupTypeBrightnessAndRgbw", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brightness and colour (XY coordinates).
        /// </summary>
        public static string sToolTipGroupTypeBrightnessAndXyCoordinates {
            get {
                return ResourceManager.GetString("sToolTipGroupTypeBrightnessAndXyCoordinates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not assigned.
        /// </summary>
        public static string sToolTipNotAssigned {
            get {
                return ResourceManager.GetString("sToolTipNotAssigned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All sensor instances assigned.
        /// </summary>
        public static string sToolTipSensorAssignmentStateAssigned {
            get {
                return ResourceManager.GetString("sToolTipSensorAssignmentStateAssigned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No sensor instance assigned.
        /// </summary>
        public static string sToolTipSensorAssignmentStateNotAssigned {
            get {
                return ResourceManager.GetString("sToolTipSensorAssignmentStateNotAssigned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some sensor instances assigned.
        /// </summary>
        public static string sToolTipSensorAssignmentStatePartiallyAssigned {
            get {
                return ResourceManager.GetString("sToolTipSensorAssignmentStatePartiallyAssigned", resourceCulture);
            }
        }
    }
}
