// Stand-in for ETS's SDK (Knx.Ets.Sdk.Project.Project): the open project with its devices, the
// add-in data stored in it and the bus its devices are reached on.
using System.Collections.Generic;
using Knx.Ets.Sdk.Network;

namespace Knx.Ets.Sdk.Project
{
   public class Project : DomObject
   {
      public Project(string _sId, string _sName) : base(_sId)
      {
         Name = _sName;
      }

      public string Name { get; set; }

      public List<Device> Devices { get; } = new List<Device>();

      public AddInDataCollection AddInData { get; } = new AddInDataCollection();

      /// <summary>
      /// The bus behind the tool's connection: devices answer there at their individual address.
      /// </summary>
      public KnxBus Bus { get; } = new KnxBus();

      /// <summary>
      /// Opens a device-management session to the project device, reached on Bus at its
      /// individual address. The session is not connected yet.
      /// </summary>
      public IDeviceManagement CreateDeviceManagement(Device _device, bool _fCreateProjectReferences)
      {
         return new DeviceManagement(Bus, _device, _fCreateProjectReferences);
      }
   }
}
