// Stand-in for ETS's SDK (Knx.Ets.Sdk.Project): the catalogue side of a device: product,
// hardware-to-program link, application program (with the hardware type its load procedure
// compares and its options), manufacturer and mask version.
using System.Collections.Generic;

namespace Knx.Ets.Sdk.Project
{
   public class Product
   {
      public Product(string _sText, string _sOrderNumber)
      {
         Text = _sText;
         OrderNumber = _sOrderNumber;
      }

      public string Text { get; }
      public string OrderNumber { get; }
   }

   public class Hardware2Program
   {
      public Hardware2Program(ApplicationProgram _applicationProgram)
      {
         ApplicationProgram = _applicationProgram;
      }

      public ApplicationProgram ApplicationProgram { get; }
   }

   public class Manufacturer
   {
      public Manufacturer(string _sName, ushort _wKnxManufacturerId)
      {
         Name = _sName;
         KnxManufacturerId = _wKnxManufacturerId;
      }

      public string Name { get; }
      public ushort KnxManufacturerId { get; }
   }

   /// <summary>
   /// The device's system profile, e.g. id "MV-07B0".
   /// </summary>
   public class MaskVersion
   {
      public MaskVersion(string _sId, string _sName)
      {
         Id = _sId;
         Name = _sName;
      }

      public string Id { get; }
      public string Name { get; }
   }

   public class ApplicationProgram
   {
      public ApplicationProgram(Manufacturer _manufacturer, ushort _wApplicationNumber, byte _bApplicationVersion, MaskVersion _maskVersion)
      {
         Manufacturer = _manufacturer;
         ApplicationNumber = _wApplicationNumber;
         ApplicationVersion = _bApplicationVersion;
         MaskVersion = _maskVersion;
         Fingerprint = string.Empty;
      }

      public Manufacturer Manufacturer { get; }
      public ushort ApplicationNumber { get; }
      public byte ApplicationVersion { get; }
      public MaskVersion MaskVersion { get; }
      public string Fingerprint { get; set; }

      /// <summary>
      /// The 6 bytes of the hardware type (device object, property 78) that the program's load
      /// procedure compares with the device before a download; null where it compares none.
      /// </summary>
      public byte[] HardwareType { get; set; }

      /// <summary>
      /// The program's option that the device answers the extended memory services.
      /// </summary>
      public bool SupportsExtendedMemoryServices { get; set; }

      /// <summary>
      /// Earlier application versions whose data this version takes over.
      /// </summary>
      public List<byte> ReplacesVersions { get; } = new List<byte>();
   }
}
