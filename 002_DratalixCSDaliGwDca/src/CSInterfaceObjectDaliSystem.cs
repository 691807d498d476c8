using System;
using System.ComponentModel;
using System.Security.Cryptography;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The interface object of one DALI system of the gateway (object index 0x0B for DALI system 1,
    /// 0x0C for DALI system 2), with the search state and the project device id read from it. The
    /// static helpers start the searches of the DALI system and read their state and the project
    /// device id; they add the object index to the property access of CSPropertyAccessDaliSystem.
    /// </summary>
    public class CSInterfaceObjectDaliSystem : CSInterfaceObject, IInterfaceObjectDaliSystem
    {
        #region Constants

        /// <summary>
        /// The project device id has 6 bytes (48 bits).
        /// </summary>
        public const ulong lPROJECT_DEVICE_ID_MASK = 0xFFFFFFFFFFFF;

        #endregion Constants

        #region Fields

        private readonly EnumDaliSystem m_eDaliSystem;
        private readonly SearchDaliEvgsData m_searchDaliEvgsData;
        private readonly ulong m_lProjectDeviceId;

        #endregion Fields

        #region Properties

        public EnumDaliSystem DaliSystem
        {
            get { return m_eDaliSystem; }
        }

        /// <summary>
        /// The state of the DALI commissioning function when the object was read.
        /// </summary>
        public SearchDaliEvgsData SearchDaliEvgsData
        {
            get { return m_searchDaliEvgsData; }
        }

        public ulong ProjectDeviceId
        {
            get { return m_lProjectDeviceId; }
        }

        #endregion Properties

        #region Constructors

        public CSInterfaceObjectDaliSystem(byte _bObjectIndex, EnumDaliSystem _eDaliSystem, SearchDaliEvgsData _searchDaliEvgsData, ulong _lProjectDeviceId)
            : base(_bObjectIndex, sDEFAULT_NAME, EnumbLoadState.Loaded, wVERSION_INVALID)
        {
            m_eDaliSystem = _eDaliSystem;
            m_searchDaliEvgsData = _searchDaliEvgsData;
            m_lProjectDeviceId = _lProjectDeviceId;
        }

        #endregion Constructors

        #region Helper routines

        /// <summary>
        /// The interface object of a DALI system. Throws InvalidEnumArgumentException for a value
        /// that names no DALI system.
        /// </summary>
        public static EnumIntObjectDaliSystem GetIntObjectIdFromDaliSystemNo(EnumDaliSystem _eDaliSystem)
        {
            switch (_eDaliSystem)
            {
                case EnumDaliSystem.Dali1:
                    return EnumIntObjectDaliSystem.Dali1;
                case EnumDaliSystem.Dali2:
                    return EnumIntObjectDaliSystem.Dali2;
                default:
                    throw new InvalidEnumArgumentException(nameof(_eDaliSystem), (int)_eDaliSystem, typeof(EnumDaliSystem));
            }
        }

        /// <summary>
        /// Starts the search for DALI EVGs; its state is read with ReadSearchDaliEvgsData.
        /// </summary>
        public static void StartSearchDaliEvgs(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem,
            bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            CSPropertyAccessDaliSystem.WritePropertySearchDaliEvgs(_devMgmnt, (byte)_eIntObjectDaliSystem,
                _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);
        }

        /// <summary>
        /// Starts the search for DALI control devices (sensors); its state is read with
        /// ReadSearchDaliControlDevicesData.
        /// </summary>
        public static void StartSearchDaliControlDevices(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem,
            bool _fPartialCommissioning)
        {
            CSPropertyAccessDaliSystem.WritePropertySearchDaliControlDevices(_devMgmnt, (byte)_eIntObjectDaliSystem, _fPartialCommissioning);
        }

        /// <summary>
        /// The state of the DALI commissioning function as the reply of an EVG search. It is not
        /// valid (IsValid) while the gateway reports another function.
        /// </summary>
        public static SearchDaliEvgsData ReadSearchDaliEvgsData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            byte[] baData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, (byte)_eIntObjectDaliSystem);

            return new SearchDaliEvgsData(baData);
        }

        /// <summary>
        /// The state of the DALI commissioning function as the reply of a control device search. It
        /// is not valid (IsValid) while the gateway reports another function.
        /// </summary>
        public static SearchDaliControlDevicesData ReadSearchDaliControlDevicesData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            byte[] baData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, (byte)_eIntObjectDaliSystem);

            return new SearchDaliControlDevicesData(baData);
        }

        /// <summary>
        /// The project device id the DALI system holds, its 6 bytes read with the highest byte first.
        /// </summary>
        public static ulong ReadProjectDeviceIdOfDaliSystem(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            byte[] baData = CSPropertyAccessDaliSystem.ReadPropertyProjectDeviceId(_devMgmnt, (byte)_eIntObjectDaliSystem);

            return CSHelper.ToUInt64(baData, false);
        }

        /// <summary>
        /// The 6 bytes of the id in two-digit hex separated by spaces, highest byte first.
        /// </summary>
        public static string ConvertProjectDeviceIdToString(ulong _lProjectDeviceId)
        {
            return CSHelper.ConvertByteArrayToString(CSHelper.To6ByteArray(_lProjectDeviceId, false), 16, "{0:X2}", " ");
        }

        /// <summary>
        /// A new random 48-bit project device id. Neither the default of the parameters (0) nor
        /// the value of an unset gateway (all bits set) is returned.
        /// </summary>
        public static ulong GenerateProjectDeviceId()
        {
            byte[] baRandom = new byte[8];
            ulong lProjectDeviceId;

            using (var rng = RandomNumberGenerator.Create())
            {
                do
                {
                    rng.GetBytes(baRandom);
                    lProjectDeviceId = BitConverter.ToUInt64(baRandom, 0) & lPROJECT_DEVICE_ID_MASK;
                }
                while (lProjectDeviceId == DbConst.lPROJECT_DEVICE_ID_DEFAULT || lProjectDeviceId == lPROJECT_DEVICE_ID_MASK);
            }

            return lProjectDeviceId;
        }

        #endregion Helper routines
    }
}
