using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Selection mask, one bit per device: ByteArrayValue holds the bytes lowest first (byte 0 =
   /// bits 0 to 7), GetBigEndianArray the same bytes highest first, as the gateway expects them.
   /// </summary>
   public class BitArrayExtended {
      private readonly byte[] m_baValue;

      public byte[] ByteArrayValue {
         get { return m_baValue; }
      }

      /// <summary>
      /// Keeps a copy, so later changes to the caller's array do not reach the mask.
      /// </summary>
      public BitArrayExtended( byte[] _baValue ) {
         m_baValue = (byte[])_baValue.Clone();
      }

      public byte[] GetBigEndianArray() {
         byte[] baResult = (byte[])m_baValue.Clone();
         Array.Reverse( baResult );

         return baResult;
      }
   }
}
