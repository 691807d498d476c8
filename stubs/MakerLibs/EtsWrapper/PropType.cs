// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Common.Types): KNX property data
// types as the wrapper names them, and the byte count of one element of each.
using Dratalix.Knx.Ets.Common.Types.Enumerations;

namespace Dratalix.Knx.Ets.Common.Types.Enumerations
{
   /// <summary>
   /// Same names and codes as the SDK's PropType.
   /// </summary>
   public enum PropType
   {
      PDT_UNSIGNED_CHAR = 0x02,
      PDT_UNSIGNED_INT  = 0x04,
      PDT_GENERIC_01    = 0x11,
      PDT_GENERIC_02    = 0x12,
      PDT_GENERIC_03    = 0x13,
      PDT_GENERIC_04    = 0x14,
      PDT_GENERIC_06    = 0x16,
      PDT_GENERIC_08    = 0x18,
      PDT_GENERIC_10    = 0x1A,
      PDT_VERSION       = 0x30
   }
}

namespace Dratalix.Knx.Ets.Common.Types
{
   public static class PropTypeExtensions
   {
      /// <summary>
      /// Bytes one element of the type takes in a property read.
      /// </summary>
      public static byte GetByteCountForReadAccess(this PropType _eType)
      {
         return (byte)global::Knx.Ets.Common.Types.PropTypeExtensions.GetElementSize(_eType.ToEts());
      }

      internal static global::Knx.Ets.Common.Types.PropType ToEts(this PropType _eType)
      {
         return (global::Knx.Ets.Common.Types.PropType)(int)_eType;
      }
   }
}
