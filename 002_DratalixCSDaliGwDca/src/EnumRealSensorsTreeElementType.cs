namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Kind of a node in the real sensors tree (see Helper.RealSensorsTreeElementTag).
   /// </summary>
   public enum EnumRealSensorsTreeElementType {
      tetUnknown = 0,
      tetDaliRealSensor,
      tetDaliRealSensorInstance
   }
}
