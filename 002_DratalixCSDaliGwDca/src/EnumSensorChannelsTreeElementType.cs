namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Kind of a node in the sensor channels tree (see Helper.SensorChannelsTreeElementTag).
   /// </summary>
   public enum EnumSensorChannelsTreeElementType {
      tetUnknown = 0,
      tetDaliSensorChannel,
      tetDaliRealSensorInstanceContainer
   }
}
