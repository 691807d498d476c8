// Stand-in for the KNX-to-DALI gateway hardware (not rebuilt): the bus device that belongs to a
// project device made by GatewayApplicationProgram.CreateDevice, with its device object (index 0)
// and one interface object per DALI system (0x0B, 0x0C) answering as the plug-in reads, writes and
// polls them. On each DALI line a caller puts ECGs and DALI-2 sensors; a function written to
// 0xD1 is carried out on them at once (searches, address and group updates, resets, lock), and
// the DALI test function property 0xD5 switches, dims and colours them, keeps scenes, blinks ECGs
// and identifies sensors. No bus timing, no DALI frames.
using System;
using System.Collections.Generic;
using System.Linq;
using Knx.Ets.Common.Types;
using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.Network
{
   public class DaliGateway
   {
      public const byte bPID_HARDWARE_TYPE = 78;

      private const int nMAX_APDU_LENGTH = 254;

      public DaliGateway(Device _device)
      {
         ApplicationProgram program = _device.Hardware2Program.ApplicationProgram;
         BusDevice = new BusDevice(Convert.ToUInt16(program.MaskVersion.Id.Substring(3), 16), nMAX_APDU_LENGTH);

         InterfaceObject deviceObject = BusDevice.AddInterfaceObject(0);
         deviceObject.AddProperty(bPID_HARDWARE_TYPE, PropType.PDT_GENERIC_06, 1, program.HardwareType);
         deviceObject.AddProperty(12, PropType.PDT_UNSIGNED_INT, 1, new[] { (byte)(program.Manufacturer.KnxManufacturerId >> 8), (byte)program.Manufacturer.KnxManufacturerId });
         deviceObject.AddProperty(11, PropType.PDT_GENERIC_06, 1, new byte[] { 0x00, 0xFA, 0x12, 0x34, 0x56, 0x78 });
         deviceObject.AddProperty(25, PropType.PDT_VERSION, 1, new byte[] { 0x01, 0x00 });
         deviceObject.AddProperty(201, PropType.PDT_GENERIC_10, 1, new byte[] { 1, 0, 0, 1, 4, 0, 0, 0, 0, 1 });
         deviceObject.AddProperty(202, PropType.PDT_UNSIGNED_INT, 1, new byte[] { 0x00, 0x01 });

         Lines = new[] { new DaliLine(_device, BusDevice.AddInterfaceObject(0x0B), 0), new DaliLine(_device, BusDevice.AddInterfaceObject(0x0C), 1) };
      }

      public BusDevice BusDevice { get; }

      /// <summary>DALI systems 1 and 2.</summary>
      public DaliLine[] Lines { get; }
   }

   /// <summary>A device on a DALI line: its long address and the short address it has.</summary>
   public abstract class DaliLineDevice
   {
      protected DaliLineDevice(uint _nLongAddress, byte _bShortAddress)
      {
         LongAddress = _nLongAddress;
         ShortAddress = _bShortAddress;
      }

      public uint LongAddress { get; }
      /// <summary>1-64; 0 = none.</summary>
      public byte ShortAddress { get; set; }
   }

   public class DaliEcg : DaliLineDevice
   {
      /// <param name="_baDeviceTypes">Up to 10 DALI device types (0-9, 0xFE).</param>
      /// <param name="_baSubInfos">The sub information of each device type (DT8: colour sub-type).</param>
      public DaliEcg(uint _nLongAddress, byte[] _baDeviceTypes, byte[] _baSubInfos, byte _bShortAddress = 0)
         : base(_nLongAddress, _bShortAddress)
      {
         DeviceTypes = _baDeviceTypes;
         SubInfos = _baSubInfos;
      }

      public byte[] DeviceTypes { get; }
      public byte[] SubInfos { get; }
      /// <summary>The gateway groups (1-32) that the last group update gave it.</summary>
      public HashSet<int> Groups { get; } = new HashSet<int>();
      public bool IsOn { get; set; }
      /// <summary>In %.</summary>
      public byte Brightness { get; set; }
      /// <summary>In K.</summary>
      public ushort ColourTemperature { get; set; }
      /// <summary>0 RGB, 1 RGBW.</summary>
      public byte ColourType { get; set; }
      /// <summary>W in bits 24-31, R 16-23, G 8-15, B 0-7.</summary>
      public uint Colour { get; set; }
      public bool IsBlinking { get; set; }
   }

   public class DaliSensor : DaliLineDevice
   {
      /// <param name="_baInstanceTypes">Up to 32 instance types (0 generic ... 4 light).</param>
      /// <param name="_baSubInfos">Two bytes per instance: additional information, resolution.</param>
      public DaliSensor(uint _nLongAddress, byte[] _baInstanceTypes, byte[] _baSubInfos, byte _bShortAddress = 0)
         : base(_nLongAddress, _bShortAddress)
      {
         InstanceTypes = _baInstanceTypes;
         SubInfos = _baSubInfos;
      }

      public byte[] InstanceTypes { get; }
      public byte[] SubInfos { get; }
      public bool IsIdentifying { get; set; }
   }

   /// <summary>
   /// One DALI system of the gateway: its interface object and the devices on its line.
   /// </summary>
   public class DaliLine
   {
      private const byte bPID_COMMISSIONING = 0xD1;
      private const byte bPID_LONG_ADDRESSES = 0xD2;
      private const byte bPID_GROUPS = 0xD3;
      private const byte bPID_PROJECT_DEVICE_ID = 0xD4;
      private const byte bPID_TEST = 0xD5;
      private const byte bPID_DEVICE_TYPES = 0xD6;
      private const byte bPID_SUB_INFOS = 0xD7;
      private const byte bPID_SENSOR_LONG_ADDRESSES = 0xD8;
      private const byte bPID_SENSOR_INSTANCE_TYPES = 0xD9;
      private const byte bPID_SENSOR_SUB_INFOS = 0xDA;
      private const int nADDRESSES = 64;
      private const int nINSTANCES = 32;
      private const byte bALL = 0xFF;
      private const byte bSTATE_COMPLETE = 0x01;
      private const byte bSTATE_ERROR = 0x02;
      private const byte bRESULT_INVALID_FUNCTION_CALL = 0xFF;
      private const byte bRESULT_INVALID_ACCESS = 0xFD;

      private readonly Device m_device;
      private readonly uint m_nParameterOffset;
      private readonly Dictionary<byte, List<(DaliEcg Ecg, bool IsOn, byte Brightness)>> m_dicScenes = new Dictionary<byte, List<(DaliEcg, bool, byte)>>();
      private byte? m_bErrorState;

      internal DaliLine(Device _device, InterfaceObject _interfaceObject, uint _nSystem)
      {
         m_device = _device;
         m_nParameterOffset = _nSystem * 30000;
         InterfaceObject = _interfaceObject;
         _interfaceObject.AddProperty(bPID_COMMISSIONING, PropType.PDT_GENERIC_04, 1).Written = (s, c) => OnCommissioning();
         _interfaceObject.AddProperty(bPID_LONG_ADDRESSES, PropType.PDT_GENERIC_03, nADDRESSES, Fill(nADDRESSES * 3, 0xFF));
         _interfaceObject.AddProperty(bPID_GROUPS, PropType.PDT_GENERIC_08, 32);
         _interfaceObject.AddProperty(bPID_PROJECT_DEVICE_ID, PropType.PDT_GENERIC_06, 1, Fill(6, 0xFF));
         _interfaceObject.AddProperty(bPID_DEVICE_TYPES, PropType.PDT_GENERIC_10, nADDRESSES, Fill(nADDRESSES * 10, 0xFF));
         _interfaceObject.AddProperty(bPID_SUB_INFOS, PropType.PDT_GENERIC_10, nADDRESSES);
         _interfaceObject.AddProperty(bPID_SENSOR_LONG_ADDRESSES, PropType.PDT_GENERIC_03, nADDRESSES, Fill(nADDRESSES * 3, 0xFF), false);
         _interfaceObject.AddProperty(bPID_SENSOR_INSTANCE_TYPES, PropType.PDT_GENERIC_01, nADDRESSES * nINSTANCES, Fill(nADDRESSES * nINSTANCES, 0xFF), false);
         _interfaceObject.AddProperty(bPID_SENSOR_SUB_INFOS, PropType.PDT_GENERIC_02, nADDRESSES * nINSTANCES, null, false);
         _interfaceObject.AddFunctionProperty(bPID_TEST).CommandHandler = OnDaliTest;
      }

      public InterfaceObject InterfaceObject { get; }
      public List<DaliEcg> Ecgs { get; } = new List<DaliEcg>();
      public List<DaliSensor> Sensors { get; } = new List<DaliSensor>();

      /// <summary>
      /// The error the gateway reports for this DALI system (e.g. 3 = standby power off) instead of
      /// carrying out functions; null = none.
      /// </summary>
      public byte? ErrorState
      {
         get { return m_bErrorState; }
         set
         {
            m_bErrorState = value;
            if (value.HasValue)
               SetState(bRESULT_INVALID_FUNCTION_CALL, 0, 0, value.Value);
         }
      }

      public ulong ProjectDeviceId
      {
         get { return Property(bPID_PROJECT_DEVICE_ID).Value.Aggregate(0UL, (l, b) => (l << 8) | b); }
         set
         {
            for (int i = 0; i < 6; i++)
               Property(bPID_PROJECT_DEVICE_ID).Value[i] = (byte)(value >> (8 * (5 - i)));
         }
      }

      public DaliEcg Ecg(byte _bShortAddress)
      {
         return Ecgs.SingleOrDefault(e => e.ShortAddress == _bShortAddress);
      }

      /// <summary>
      /// The long address that 0xD2 (or 0xD8) holds for a short address; 0xFFFFFF = none.
      /// </summary>
      public uint LongAddressAt(byte _bPropertyId, int _nShortAddress)
      {
         byte[] ba = Property(_bPropertyId).Read((ushort)_nShortAddress, 1);
         return (uint)((ba[0] << 16) | (ba[1] << 8) | ba[2]);
      }

      private InterfaceObjectProperty Property(byte _bPropertyId)
      {
         return InterfaceObject.GetProperty(_bPropertyId);
      }

      private void SetState(byte _bFunction, byte _b1, byte _b2, byte _bState)
      {
         byte[] baState = { _bFunction, _b1, _b2, _bState };
         Array.Copy(baState, Property(bPID_COMMISSIONING).Value, 4);
      }

      private void OnCommissioning()
      {
         byte[] baCommand = (byte[])Property(bPID_COMMISSIONING).Value.Clone();
         if (m_bErrorState.HasValue)
         {
            ErrorState = m_bErrorState;
            return;
         }

         switch (baCommand[0])
         {
            case 0x01:
               SetState(0x01, (byte)Search(Ecgs, out int nNewEcgs), (byte)nNewEcgs, bSTATE_COMPLETE);
               WriteEcgTables();
               break;
            case 0x09:
               SetState(0x09, (byte)Search(Sensors, out int nNewSensors), (byte)nNewSensors, bSTATE_COMPLETE);
               WriteSensorTables();
               break;
            case 0x02:
               Fill(bPID_GROUPS, 0x00);
               SetState(0x02, 0, 0, bSTATE_COMPLETE);
               break;
            case 0x03:
               foreach (DaliEcg ecg in Ecgs.Where(e => e.ShortAddress != 0 && (baCommand[1] == bALL || e.ShortAddress == baCommand[1])))
               {
                  ecg.Groups.Clear();
                  ecg.Groups.UnionWith(Enumerable.Range(1, 32).Where(g => IsInGroup(g, ecg.ShortAddress)));
               }
               SetState(0x03, baCommand[1], 0, bSTATE_COMPLETE);
               break;
            case 0x04:
               UpdateShortAddresses(baCommand[1]);
               SetState(0x04, baCommand[1], baCommand[2], bSTATE_COMPLETE);
               break;
            case 0x05:
               Ecgs.ForEach(e => { e.ShortAddress = 0; e.Groups.Clear(); });
               Fill(bPID_LONG_ADDRESSES, 0xFF);
               Fill(bPID_DEVICE_TYPES, 0xFF);
               Fill(bPID_SUB_INFOS, 0x00);
               Fill(bPID_GROUPS, 0x00);
               SetState(0x05, 0, 0, bSTATE_COMPLETE);
               break;
            case 0x0B:
               Sensors.ForEach(s => s.ShortAddress = 0);
               WriteSensorTables();
               SetState(0x0B, 0, 0, bSTATE_COMPLETE);
               break;
            case 0x06:
               break;   // the lock reads back as written: [06,00,00,01] active, [06,00,00,00] free
            default:
               SetState(baCommand[0], 0, 0, bSTATE_ERROR);
               break;
         }
      }

      /// <summary>
      /// Gives each device without a short address the lowest free one; returns how many devices
      /// have one.
      /// </summary>
      private static int Search<T>(List<T> _devices, out int _nNew) where T : DaliLineDevice
      {
         _nNew = 0;
         foreach (T device in _devices.Where(d => d.ShortAddress == 0).ToList())
         {
            byte bFree = (byte)Enumerable.Range(1, nADDRESSES).FirstOrDefault(n => !_devices.Any(d => d.ShortAddress == n));
            if (bFree == 0)
               break;
            device.ShortAddress = bFree;
            _nNew++;
         }
         return _devices.Count(d => d.ShortAddress != 0);
      }

      private void WriteEcgTables()
      {
         Fill(bPID_LONG_ADDRESSES, 0xFF);
         Fill(bPID_DEVICE_TYPES, 0xFF);
         Fill(bPID_SUB_INFOS, 0x00);
         foreach (DaliEcg ecg in Ecgs.Where(e => e.ShortAddress != 0))
         {
            WriteLongAddress(bPID_LONG_ADDRESSES, ecg.ShortAddress, ecg.LongAddress);
            Array.Copy(ecg.DeviceTypes, 0, Property(bPID_DEVICE_TYPES).Value, (ecg.ShortAddress - 1) * 10, ecg.DeviceTypes.Length);
            Array.Copy(ecg.SubInfos, 0, Property(bPID_SUB_INFOS).Value, (ecg.ShortAddress - 1) * 10, ecg.SubInfos.Length);
         }
      }

      private void WriteSensorTables()
      {
         Fill(bPID_SENSOR_LONG_ADDRESSES, 0xFF);
         Fill(bPID_SENSOR_INSTANCE_TYPES, 0xFF);
         Fill(bPID_SENSOR_SUB_INFOS, 0x00);
         foreach (DaliSensor sensor in Sensors.Where(s => s.ShortAddress != 0))
         {
            WriteLongAddress(bPID_SENSOR_LONG_ADDRESSES, sensor.ShortAddress, sensor.LongAddress);
            Array.Copy(sensor.InstanceTypes, 0, Property(bPID_SENSOR_INSTANCE_TYPES).Value, (sensor.ShortAddress - 1) * nINSTANCES, sensor.InstanceTypes.Length);
            Array.Copy(sensor.SubInfos, 0, Property(bPID_SENSOR_SUB_INFOS).Value, (sensor.ShortAddress - 1) * nINSTANCES * 2, sensor.SubInfos.Length);
         }
      }

      /// <summary>
      /// Moves each ECG whose long address 0xD2 holds to that short address (all, or the one given);
      /// an ECG that had the address before loses it.
      /// </summary>
      private void UpdateShortAddresses(byte _bShortAddress)
      {
         IEnumerable<int> shortAddresses = (_bShortAddress == bALL) ? Enumerable.Range(1, nADDRESSES) : new[] { (int)_bShortAddress };
         foreach (int n in shortAddresses)
         {
            uint nLongAddress = LongAddressAt(bPID_LONG_ADDRESSES, n);
            DaliEcg ecg = Ecgs.FirstOrDefault(e => e.LongAddress == nLongAddress);
            if (ecg == null)
               continue;
            Ecgs.Where(e => e.ShortAddress == n).ToList().ForEach(e => e.ShortAddress = 0);
            ecg.ShortAddress = (byte)n;
         }
      }

      private bool IsInGroup(int _nGroup, int _nShortAddress)
      {
         return (Property(bPID_GROUPS).Value[(_nGroup - 1) * 8 + (_nShortAddress - 1) / 8] & (1 << ((_nShortAddress - 1) % 8))) != 0;
      }

      private byte OnDaliTest(byte[] _baCommand, ref byte[] _baReturned)
      {
         _baReturned = new byte[0];
         if (m_bErrorState.HasValue)
         {
            _baReturned = new[] { m_bErrorState.Value };
            return bRESULT_INVALID_FUNCTION_CALL;
         }

         byte[] c = _baCommand;
         switch (c[0])
         {
            case 0x02:
               Selected(Ecgs, c).ForEach(e => e.IsBlinking = (c[9] == 1));
               break;
            case 0x50:
               Selected(Sensors, c).ForEach(s => s.IsIdentifying = (c[9] == 1));
               break;
            case 0x0A:
               Switch(c[1] == bALL ? Ecgs : EcgList(c[1]), c[2]);
               break;
            case 0x0C:
               SetBrightness(EcgList(c[1]), c[2]);
               break;
            case 0x0F:
               EcgList(c[1]).ForEach(e => e.ColourTemperature = (ushort)((c[2] << 8) | c[3]));
               SetBrightness(EcgList(c[1]), c[4]);
               break;
            case 0x11:
               SetColour(EcgList(c[1]), c, 2);
               SetBrightness(EcgList(c[1]), c[7]);
               break;
            case 0x14:
               Switch(Channel(c[1], c[2]), c[3]);
               break;
            case 0x16:
               SetBrightness(Channel(c[1], c[2]), c[3]);
               break;
            case 0x19:
               Channel(c[1], c[2]).ForEach(e => e.ColourTemperature = (ushort)((c[3] << 8) | c[4]));
               break;
            case 0x1B:
               SetColour(Channel(c[1], c[2]), c, 3);
               break;
            case 0x28:
               if (m_dicScenes.TryGetValue(c[1], out var scene))
                  scene.ForEach(s => { s.Ecg.IsOn = s.IsOn; s.Ecg.Brightness = s.Brightness; });
               break;
            case 0x29:
               m_dicScenes[c[1]] = Ecgs.Where(e => e.ShortAddress != 0).Select(e => (e, e.IsOn, e.Brightness)).ToList();
               break;
            default:
               return bRESULT_INVALID_ACCESS;
         }
         return c[0];
      }

      private List<DaliEcg> EcgList(byte _bShortAddress)
      {
         return Ecgs.Where(e => e.ShortAddress == _bShortAddress).ToList();
      }

      /// <summary>
      /// A group channel (type 0, 1-32) reaches the ECGs that 0xD3 puts in that group; a single
      /// device channel (type 1, 1-64) the ECG at the short address of that single device in the
      /// project device's parameters, as the gateway has them after a download.
      /// </summary>
      private List<DaliEcg> Channel(byte _bType, byte _bChannel)
      {
         if (_bType == 0)
            return Ecgs.Where(e => e.ShortAddress != 0 && IsInGroup(_bChannel, e.ShortAddress)).ToList();

         string sParameter = string.Format("_P-{0}_R-1", 90101 + m_nParameterOffset + (_bChannel - 1) * 100);
         object oShortAddress = m_device.ParameterInstanceRefs.Single(p => p.ParameterRef.Id.EndsWith(sParameter)).Value;
         return EcgList(Convert.ToByte(oShortAddress));
      }

      /// <summary>
      /// The devices whose short address is set in the 8-byte mask of bytes 1-8, highest address
      /// first (byte 8 bit 0 = short address 1).
      /// </summary>
      private static List<T> Selected<T>(List<T> _devices, byte[] _baCommand) where T : DaliLineDevice
      {
         return _devices.Where(d => d.ShortAddress != 0 && (_baCommand[8 - (d.ShortAddress - 1) / 8] & (1 << ((d.ShortAddress - 1) % 8))) != 0).ToList();
      }

      private static void Switch(List<DaliEcg> _ecgs, byte _bOn)
      {
         foreach (DaliEcg ecg in _ecgs)
         {
            ecg.IsOn = (_bOn == 1);
            if (ecg.IsOn && ecg.Brightness == 0)
               ecg.Brightness = 100;
         }
      }

      private static void SetBrightness(List<DaliEcg> _ecgs, byte _bBrightness)
      {
         _ecgs.ForEach(e => { e.Brightness = _bBrightness; e.IsOn = (_bBrightness > 0); });
      }

      /// <summary>Colour type, R, G, B, W from the given index on.</summary>
      private static void SetColour(List<DaliEcg> _ecgs, byte[] _baCommand, int _nIndex)
      {
         byte[] c = _baCommand;
         _ecgs.ForEach(e =>
         {
            e.ColourType = c[_nIndex];
            e.Colour = ((uint)c[_nIndex + 4] << 24) | ((uint)c[_nIndex + 1] << 16) | ((uint)c[_nIndex + 2] << 8) | c[_nIndex + 3];
         });
      }

      private void WriteLongAddress(byte _bPropertyId, int _nShortAddress, uint _nLongAddress)
      {
         byte[] baValue = Property(_bPropertyId).Value;
         int nOffset = (_nShortAddress - 1) * 3;
         baValue[nOffset] = (byte)(_nLongAddress >> 16);
         baValue[nOffset + 1] = (byte)(_nLongAddress >> 8);
         baValue[nOffset + 2] = (byte)_nLongAddress;
      }

      private void Fill(byte _bPropertyId, byte _bValue)
      {
         byte[] baValue = Property(_bPropertyId).Value;
         for (int i = 0; i < baValue.Length; i++)
            baValue[i] = _bValue;
      }

      private static byte[] Fill(int _nLength, byte _bValue)
      {
         return Enumerable.Repeat(_bValue, _nLength).ToArray();
      }
   }
}
