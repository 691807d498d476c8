namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte values 0 to 9 follow the DT number in each name; 254 and 255 sit outside that range, so
   /// treat them separately from real device types.
   /// </summary>
   public enum EnumDaliDeviceType : byte {
      DT0_FluorescentlampControlGear = 0,
      DT1_SelfContainedEmergencyControlGear = 1,
      DT2_DischargeLlampControlGear = 2,
      DT3_LowVoltageHalogenLampControlGear = 3,
      DT4_IncandescentLampDimmer = 4,
      DT5_10V_DC_Converter = 5,
      DT6_LED_LampControlGear = 6,
      DT7_SwitchingControlGear = 7,
      DT8_ColourControlGear = 8,
      DT9_Sequenzer = 9,
      Universal = 254,
      Unused = 255
   }
}
