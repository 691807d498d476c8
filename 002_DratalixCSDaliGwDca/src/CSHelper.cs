using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Media.Imaging;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Small shared helpers: lists, byte and word conversions (multi-byte values are big-endian,
   /// as on the bus, unless a caller asks for little-endian), UTF-8 text limits, hex dumps,
   /// assembly information.
   /// </summary>
   public static class CSHelper {
      #region lists

      public static void CreateOrClearList<T>( ref List<T> _list ) {
         if ( _list == null ) {
            _list = new List<T>();
         }
         else {
            _list.Clear();
         }
      }

      public static int GetNumberOfElementsFromEnumerable( IEnumerable _enumerable ) {
         int nCount = 0;

         if ( _enumerable != null ) {
            foreach ( object o in _enumerable ) {
               nCount++;
            }
         }

         return nCount;
      }

      #endregion lists

      #region bytes and words

      public static ushort CreateWordOutOfTwoBytes( byte _bLoByte, byte _bHiByte ) {
         return (ushort)( ( _bHiByte << 8 ) | _bLoByte );
      }

      public static byte GetHiByteFromWord( this ushort _wValue ) {
         return (byte)( _wValue >> 8 );
      }

      public static byte GetLoByteFromWord( this ushort _wValue ) {
         return (byte)( _wValue & 0xFF );
      }

      /// <summary>
      /// Reads the big-endian word that starts at _nIndex.
      /// </summary>
      public static ushort GetWordFromByteArray( byte[] _baData, int _nIndex ) {
         return CreateWordOutOfTwoBytes( _baData[_nIndex + 1], _baData[_nIndex] );
      }

      public static byte[] To2ByteArray( ushort _wValue ) {
         return new byte[] { GetHiByteFromWord( _wValue ), GetLoByteFromWord( _wValue ) };
      }

      public static byte[] To3ByteArray( uint _nValue, bool _fLittleEndian ) {
         return ToByteArray( _nValue, 3, _fLittleEndian );
      }

      public static byte[] To6ByteArray( ulong _lValue, bool _fLittleEndian = false ) {
         return ToByteArray( _lValue, 6, _fLittleEndian );
      }

      /// <summary>
      /// Up to 4 bytes, e.g. the 3 bytes of a DALI long address.
      /// </summary>
      public static uint ToUInt32( byte[] _baData, bool _fLittleEndian ) {
         return (uint)ToUInt64( _baData, _fLittleEndian );
      }

      /// <summary>
      /// Up to 8 bytes, e.g. the 6 bytes of a project device id.
      /// </summary>
      public static ulong ToUInt64( byte[] _baData, bool _fLittleEndian = false ) {
         ulong lValue = 0;

         for ( int i = 0; i < _baData.Length; i++ ) {
            byte b = _fLittleEndian ? _baData[_baData.Length - 1 - i] : _baData[i];
            lValue = ( lValue << 8 ) | b;
         }

         return lValue;
      }

      private static byte[] ToByteArray( ulong _lValue, int _nSize, bool _fLittleEndian ) {
         byte[] baResult = new byte[_nSize];

         for ( int i = 0; i < _nSize; i++ ) {
            byte b = (byte)( _lValue >> ( 8 * i ) );
            if ( _fLittleEndian ) {
               baResult[i] = b;
            }
            else {
               baResult[_nSize - 1 - i] = b;
            }
         }

         return baResult;
      }

      public static byte[] CreateAndInitByteArray( int _nSize, byte _bValue ) {
         byte[] baResult = new byte[_nSize];

         for ( int i = 0; i < _nSize; i++ ) {
            baResult[i] = _bValue;
         }

         return baResult;
      }

      public static byte[] CreateAndInitByteArrayWith0xFF( int _nSize ) {
         return CreateAndInitByteArray( _nSize, 0xFF );
      }

      public static byte[] CreateAndInitByteArrayWithZero( int _nSize ) {
         return CreateAndInitByteArray( _nSize, 0x00 );
      }

      /// <summary>
      /// Two null arrays are equal, one null array is not. With _fCompareCommonLengthOnly the
      /// arrays may differ in length and only the common part is compared.
      /// </summary>
      public static bool ArraysEqual( byte[] _baFirst, byte[] _baSecond, bool _fCompareCommonLengthOnly ) {
         if ( ReferenceEquals( _baFirst, _baSecond ) ) {
            return true;
         }

         if ( _baFirst == null || _baSecond == null ) {
            return false;
         }

         if ( !_fCompareCommonLengthOnly && _baFirst.Length != _baSecond.Length ) {
            return false;
         }

         int nLength = Math.Min( _baFirst.Length, _baSecond.Length );
         for ( int i = 0; i < nLength; i++ ) {
            if ( _baFirst[i] != _baSecond[i] ) {
               return false;
            }
         }

         return true;
      }

      public static uint CalculatePercentValue( uint _nValue, uint _nValueAll ) {
         if ( _nValueAll == 0 ) {
            return 0;
         }

         return (uint)( (ulong)_nValue * 100 / _nValueAll );
      }

      #endregion bytes and words

      #region strings

      public static long GetUtf8ByteLengthFromString( this string _sText ) {
         return Encoding.UTF8.GetByteCount( _sText );
      }

      /// <summary>
      /// Cuts whole characters off the end until the UTF-8 form fits into _nMaxByteLength bytes;
      /// a surrogate pair is never split.
      /// </summary>
      public static string ShortenTextToUtf8ByteLength( this string _sText, int _nMaxByteLength ) {
         string sResult = _sText;

         while ( sResult.Length > 0 && Encoding.UTF8.GetByteCount( sResult ) > _nMaxByteLength ) {
            int nCut = ( sResult.Length >= 2 && char.IsLowSurrogate( sResult[sResult.Length - 1] ) ) ? 2 : 1;
            sResult = sResult.Substring( 0, sResult.Length - nCut );
         }

         return sResult;
      }

      /// <summary>
      /// Formats each byte with _sFormat, joined by _sSeparator; after every _nBytesPerLine bytes a
      /// new line starts (a value of 0 or less keeps everything on one line).
      /// </summary>
      public static string ConvertByteArrayToString( byte[] _baData, int _nBytesPerLine, string _sFormat, string _sSeparator ) {
         var sb = new StringBuilder();

         for ( int i = 0; i < _baData.Length; i++ ) {
            if ( i > 0 ) {
               sb.Append( ( _nBytesPerLine > 0 && i % _nBytesPerLine == 0 ) ? Environment.NewLine : _sSeparator );
            }
            sb.AppendFormat( _sFormat, _baData[i] );
         }

         return sb.ToString();
      }

      public static string ConvertByteArrayToHexString( byte[] _baData ) {
         return ConvertByteArrayToString( _baData, -1, "{0:X2}", " " );
      }

      /// <summary>
      /// Unless _fKeepZeroPadding is set, the zero bytes that pad a fixed-size field are dropped
      /// from the end.
      /// </summary>
      public static string ConvertByteArrayWithAsciiDataToString( byte[] _baData, bool _fKeepZeroPadding ) {
         string sText = Encoding.ASCII.GetString( _baData );

         return _fKeepZeroPadding ? sText : sText.TrimEnd( '\0' );
      }

      /// <summary>
      /// Example: { 1, 2, 3 } with radix 10 gives "1.2.3".
      /// </summary>
      public static string MakeVersionStringFromArray( byte[] _baVersion, int _nRadix ) {
         return string.Join( ".", _baVersion.Select( b => Convert.ToString( b, _nRadix ) ) );
      }

      /// <summary>
      /// Title, byte count and a hex dump with _nBytesPerLine bytes per line.
      /// </summary>
      public static string GetTitleWithRawDataString( string _sTitle, byte[] _baData, int _nBytesPerLine ) {
         if ( _baData == null ) {
            return _sTitle + "(null)";
         }

         return string.Format( "{0}({1} bytes){2}{3}", _sTitle, _baData.Length, Environment.NewLine,
                               ConvertByteArrayToString( _baData, _nBytesPerLine, "{0:X2}", " " ) );
      }

      /// <summary>
      /// The message of the exception followed by those of all its inner exceptions.
      /// </summary>
      public static List<string> GetListOfAllMessagesOfException( Exception _ex ) {
         var liMessages = new List<string>();

         for ( Exception ex = _ex; ex != null; ex = ex.InnerException ) {
            liMessages.Add( ex.Message );
         }

         return liMessages;
      }

      /// <summary>
      /// "&lt;project&gt;_&lt;individual address&gt;_&lt;device&gt;", with characters that a file
      /// name may not hold replaced by '_'.
      /// </summary>
      public static string GetDefaultFileName( IProject _project, IDevice _device ) {
         string sFileName = string.Format( "{0}_{1}_{2}", _project.Name, _device.IndividualAddressString, _device.Name );

         foreach ( char c in Path.GetInvalidFileNameChars() ) {
            sFileName = sFileName.Replace( c, '_' );
         }

         return sFileName;
      }

      #endregion strings

      #region assembly

      public static string GetDirectoryFromAssembly() {
         return Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
      }

      /// <summary>
      /// "Major.Minor.Build", or with _fWithBuildNumber the full four-part version.
      /// </summary>
      public static string GetVersionFromExecutingAssembly( bool _fWithBuildNumber ) {
         Version version = Assembly.GetExecutingAssembly().GetName().Version;

         return version.ToString( _fWithBuildNumber ? 4 : 3 );
      }

      /// <summary>
      /// Loads an image compiled as a resource into the named assembly.
      /// </summary>
      public static BitmapImage CreateBitmapImage( string _sAssemblyName, string _sPathImageResource ) {
         var bitmapImage = new BitmapImage();

         bitmapImage.BeginInit();
         bitmapImage.UriSource = new Uri( string.Format( "pack://application:,,,/{0};component/{1}", _sAssemblyName, _sPathImageResource ), UriKind.Absolute );
         bitmapImage.EndInit();

         return bitmapImage;
      }

      #endregion assembly
   }
}
