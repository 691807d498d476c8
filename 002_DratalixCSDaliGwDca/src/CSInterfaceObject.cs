using System;

namespace Dratalix.CS.DaliGwDca
{
	/// <summary>
	/// Describes one interface object of a device. Index 255 and version 65535 are the markers for
	/// invalid.
	/// </summary>
	public class CSInterfaceObject : IInterfaceObject
	{
		public	const byte				bINTERFACE_OBJECT_INDEX_INVALID = 255;
		
		public	const ushort			wINTERFACE_OBJECT_TYPE_INVALID = 65535;
		
		public	const string			sDEFAULT_NAME = null;
		public	const EnumbLoadState	eDEFAULT_LOAD_STATE = EnumbLoadState.Unloaded;			// 0
		
		public	const ushort			wVERSION_INVALID = 65535;
		

		// Properties


		public byte						ObjectIndex
		{
			get { return m_bObjectIndex; }
			set { m_bObjectIndex = value; }
		}
		
		public string					ObjectName
		{
			get { return m_sObjectName; }
			set { m_sObjectName = value; }
		}
		
		public EnumbLoadState			LoadState
		{
			get { return m_eLoadState; }
			set { m_eLoadState = value; }
		}
		
		public ushort					Version
		{
			get { return m_wVersion; }
			set { m_wVersion = value; }
		}
		

		// Instance


		private	byte					m_bObjectIndex;
		private string					m_sObjectName;
		private	EnumbLoadState			m_eLoadState;
		private	ushort					m_wVersion;
		

		public CSInterfaceObject() : this(bINTERFACE_OBJECT_INDEX_INVALID)
		{
		}

		public CSInterfaceObject(byte _bObjectIndex) : this(_bObjectIndex, sDEFAULT_NAME, eDEFAULT_LOAD_STATE, wVERSION_INVALID)
		{
		}

		public CSInterfaceObject(byte _bObjectIndex, string _sObjectName, EnumbLoadState _eLoadState, ushort _wVersion)
		{
			m_bObjectIndex = _bObjectIndex;
			m_sObjectName = _sObjectName;
			m_eLoadState = _eLoadState;
			m_wVersion = _wVersion;
		}

		//// Helper routines ////

		public static bool IsValidVersion(ushort _wVersion)
		{
			bool							fIsValid;

			fIsValid = _wVersion != wVERSION_INVALID;

			return(fIsValid);
		}
	}


	//// CSInterfaceObjectDevice
	
	public class CSInterfaceObjectDevice : CSInterfaceObject, IInterfaceObjectDevice
	{
		/// <summary>
		/// The device object always sits at interface object index 0.
		/// </summary>
		public	const byte				bINTERFACE_OBJECT_INDEX_DEVICE = 0;

		// Implements IInterfaceObjectDevice

		public ushort					ManufacturerId
		{
			get { return m_wManufacturerId; }
		}

		public byte[]					HardwareType
		{
			get { return m_baHardwareType; }
		}

		public byte[]					SerialNumber
		{
			get { return m_baSerialNumber; }
		}

		public byte[]					SwVersion
		{
			get { return m_baSwVersion; }
		}
		
		public byte[]					BuildId
		{
			get { return m_baBuildId; }
		}
		
		public ushort					SchemaVersion
		{
			get { return m_wSchemaVersion; }
		}
		
		public string					UserStackVersion
		{
			get { return m_sUserStackVersion; }
		}
		
		public string					UserApplicationVersion
		{
			get { return m_sUserApplicationVersion; }
		}
		
		// Instance

		private	ushort					m_wManufacturerId;
		private byte[]					m_baHardwareType;
		private byte[]					m_baSerialNumber;
		private byte[]					m_baSwVersion;
		private byte[]					m_baBuildId;
		private	ushort					m_wSchemaVersion;
		private string					m_sUserStackVersion;
		private string					m_sUserApplicationVersion;
		


		public CSInterfaceObjectDevice() : this(wVERSION_INVALID)
		{
		}

		/// <summary>
		/// Default buffers: 6 bytes for hardware type, 6 bytes for serial number and 10 bytes for
		/// software version. The 10-byte size is what the build-id slice at offset 6 needs.
		/// </summary>
		public CSInterfaceObjectDevice(ushort _wVersion) : this(_wVersion, 0, new byte[6], new byte[6], new byte[10], wVERSION_INVALID)
		{
		}

		public CSInterfaceObjectDevice(ushort _wVersion, ushort _wManufacturerId, byte[] _baHardwareType, byte[] _baSerialNumber, byte[] _baSwVersion, ushort _wSchemaVersion) : this(EnumbLoadState.Loaded, _wVersion, _wManufacturerId, _baHardwareType, _baSerialNumber, _baSwVersion, _wSchemaVersion)
		{
		}

		/// <summary>
		/// The software version must hold at least 10 bytes. Bytes 0 to 2 are the stack version,
		/// bytes 3 to 5 the application version and bytes 6 to 9 the build id. A shorter array
		/// makes Array.Copy throw here.
		/// </summary>
		public CSInterfaceObjectDevice(EnumbLoadState _eLoadState, ushort _wVersion, ushort _wManufacturerId, byte[] _baHardwareType, byte[] _baSerialNumber, byte[] _baSwVersion, ushort _wSchemaVersion) : base(bINTERFACE_OBJECT_INDEX_DEVICE, sDEFAULT_NAME, _eLoadState, _wVersion)
		{
			m_wManufacturerId = _wManufacturerId;
			m_baHardwareType = _baHardwareType;
			m_baSerialNumber = _baSerialNumber;
			m_baSwVersion = _baSwVersion;
			m_baBuildId = GetBuildIdFromSwVersion(m_baSwVersion);
			m_wSchemaVersion = _wSchemaVersion;
			m_sUserStackVersion = GetStackVersionAsStringFromSwVersion(m_baSwVersion);
			m_sUserApplicationVersion = GetAppVersionAsStringFromSwVersion(m_baSwVersion);
		}
		
		// Helper routines

		public static string ConvertHardwareTypeToString(ulong _lHardwareType)
		{
			// The hardware type is rendered as 6 bytes in two-digit hex separated by spaces.
			return (CSHelper.ConvertByteArrayToString(CSHelper.To6ByteArray(_lHardwareType, false), 16, "{0:X2}", " "));
		}
		
		private byte[] GetBuildIdFromSwVersion(byte[] _baSwVersion)
		{
			byte[]				baBuildId = new byte[4];
			Array.Copy(_baSwVersion, 6, baBuildId, 0, 4);

			return	baBuildId;
		}
		
		private byte[] GetStackVersionFromSwVersion(byte[] _baSwVersion)
		{
			byte[]				baStackVersion = new byte[3];
			Array.Copy(_baSwVersion, 0, baStackVersion, 0, 3);
			
			return baStackVersion;
		}
		
		private byte[] GetAppVersionFromSwVersion(byte[] _baSwVersion)
		{
			byte[]				baAppVersion = new byte[3];
			Array.Copy(_baSwVersion, 3, baAppVersion, 0, 3);

			return baAppVersion;
		}

		private string	GetStackVersionAsStringFromSwVersion(byte[] _baSwVersion)
		{
			string				sStackVersion = string.Empty;

			// Each byte becomes one decimal component of the version string.
			sStackVersion = CSHelper.MakeVersionStringFromArray(GetStackVersionFromSwVersion(_baSwVersion), 10);
			
			return sStackVersion;
		}
		
		private string	GetAppVersionAsStringFromSwVersion(byte[] _baSwVersion)
		{
			string				sAppVersion = string.Empty;

			sAppVersion = CSHelper.MakeVersionStringFromArray(GetAppVersionFromSwVersion(_baSwVersion), 10);
			
			return sAppVersion;
		}
	}

}
