using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.Knx.Ets.Sdk.Project;



namespace Dratalix.CS.DaliGwDca
{
	/// <summary>
	/// The real DALI device manager class to manage the real DALI devices (ECGs) of one DALI system: loading them from the
	/// ETS project and from the gateway, storing them, and deciding whether the gateway needs a commissioning.
	/// </summary>
	public class DaliRealDeviceManager : DaliDeviceManager, IDaliRealDeviceManager
	{

		#region Private Constants

		/// <summary>
		/// The names of the real DALI device properties that are stored in the ETS project; a change of one of them is saved at once.
		/// </summary>
		private static readonly HashSet<string> s_hsStoredPropertyNames = new HashSet<string>
		{
			nameof(IDaliRealDevice.Name),
			nameof(IDaliRealDevice.AssignedName),
			nameof(IDaliRealDevice.ShortAddress),
			nameof(IDaliRealDevice.AssignedShortAddress),
			nameof(IDaliRealDevice.LongAddress),
			nameof(IDaliRealDevice.CommissioningState),
			nameof(IDaliRealDevice.DaliDeviceTypeAndSubInfos)
		};

		#endregion

		#region Protected Fields

		/// <summary>
		/// A protected core field : device communication settings to be used (default: <c>null</c>, can only be set thorugh call <c>Init()</c>).
		/// </summary>
		protected IDeviceCommunication m_deviceCommunication;

		#endregion

		#region Private Fields

		/// <summary>
		/// A private core field : Information, whether we use the ETS projected name for the real DALI devices or not.
		/// <para>Default: <c>false</c> means we use the common name (user controlled).</para>
		/// </summary>
		private bool m_fUseProjectedName;

		/// <summary>
		/// Whether the gateway needs a commissioning, as found by the last call of <c>CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag()</c>.
		/// </summary>
		private bool m_fIsCommissioningRequired;

		/// <summary>
		/// The load DALI devices from gateway worker (background thread based).
		/// <para />(default: <c>null</c>)
		/// </summary>
		private ILoadDaliRealDevicesFromGatewayWorker m_loadDaliDevicesFromGatewayWorker;

		/// <summary>
		/// The load DALI real devices from ETS project worker (background thread based).
		/// <para />(default: <c>null</c>)
		/// </summary>
		private ILoadDaliRealDevicesFromEtsProjectWorker m_loadDaliRealDevicesFromEtsProjectWorker;

		#endregion

		#region Events

		/// <inheritdoc />
		public event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;

		/// <inheritdoc />
		public event System.EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;

		/// <inheritdoc />
		public event System.EventHandler<RealDeviceChangedEventArgs> RealDeviceChanged;

		/// <inheritdoc />
		public event System.EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DaliRealDeviceManager" /> class.
		/// </summary>
		/// <param name="_log">The log</param>
		/// <param name="_project">The ETS project</param>
		/// <param name="_device">The DALI gateway (DALI) device</param>
		/// <param name="_eDaliSystem">The evaluated DALI system (DALI system 1 or DALI system 2)</param>
		/// <param name="_databaseManager">The database manager to save / load the commissioning data of the DALI-GW</param>
		public DaliRealDeviceManager(ILogger _log,
									 IProject _project,
									 IDevice _device,
									 EnumDaliSystem _eDaliSystem,
									 IDatabaseManager _databaseManager) : base(_log, _project, _device, _eDaliSystem, _databaseManager)
		{

			#region Init the members

			// Stays null until Init supplies the communication object.
			m_deviceCommunication = null;
			// Default is the user-controlled Name; UseProjectedName switches renames to
			// AssignedName.
			m_fUseProjectedName = false;
			// Nothing loaded, nothing to commission.
			m_fIsCommissioningRequired = false;

			#endregion Init the members


			// Init load DALI devices from gateway worker
			InitLoadDaliDevicesFromGatewayWorker();

			// Init load DALI real devices from ETS project worker
			InitLoadDaliDevicesFromEtsProjectWorker();
		}

		#endregion

		#region public Properties

		/// <inheritdoc />
		public bool IsWorkerBusy => GetIsWorkerBusy();

		/// <inheritdoc />
		public bool MultiAssignedDaliRealDeviceExists => GetEnumerableOfDaliRealDevices().Any(realDevice => realDevice.CountAssignedVirtualDevices > 1);

		/// <inheritdoc />
		public bool IsCommissioningRequired => m_fIsCommissioningRequired;

		/// <inheritdoc />
		public bool UseProjectedName
		{
			get => m_fUseProjectedName;
			set => m_fUseProjectedName = value;
		}
		#endregion Properties


		#region public Methods

		/// <inheritdoc />
		public void Init(IDeviceCommunication _deviceCommunication)
		{
			if (_deviceCommunication == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_deviceCommunication)}' must not be 'null']");
			}

			// The gateway worker takes this field when a load starts, so Init must run before
			// DoLoadDaliDevicesFromGateway or the worker gets null.
			m_deviceCommunication = _deviceCommunication;
		}

		/// <inheritdoc />
		public void DoCancelLoadDaliDevicesFromGateway()
		{
			m_loadDaliDevicesFromGatewayWorker?.DoCancel();
		}

		/// <inheritdoc />
		public void DoCancelLoadDaliDevicesFromEtsProject()
		{
			m_loadDaliRealDevicesFromEtsProjectWorker?.DoCancel();
		}

		/// <inheritdoc />
		public void DoCancelWorker()
		{
			DoCancelLoadDaliDevicesFromGateway();
			DoCancelLoadDaliDevicesFromEtsProject();
		}

		/// <inheritdoc />
		public void DoCancelWorkerIfIsBusy()
		{
			if (IsLoadDaliDevicesFromGatewayWorkerBusy())
			{
				DoCancelLoadDaliDevicesFromGateway();
			}

			if (IsLoadDaliDevicesFromEtsProjectWorkerBusy())
			{
				DoCancelLoadDaliDevicesFromEtsProject();
			}
		}

		/// <inheritdoc />
		public bool IsLoadDaliDevicesFromGatewayWorkerBusy()
		{
			// The field is null after dispose.
			return m_loadDaliDevicesFromGatewayWorker.IsBusy;
		}

		/// <summary>
		/// Gets whether the load of the real DALI devices from the ETS project is running.
		/// </summary>
		public bool IsLoadDaliDevicesFromEtsProjectWorkerBusy()
		{
			// The field is null after dispose.
			return m_loadDaliRealDevicesFromEtsProjectWorker.IsBusy;
		}

		/// <inheritdoc />
		public void AddDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{
			#region Check arguments

			if (_liDaliRealDevices == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliRealDevices)}' must not be 'null']");
			}

			if (_liDaliRealDevices.Count == 0)
			{
				throw new System.ArgumentException($"Argument is not valid. ['{nameof(_liDaliRealDevices)}' must not be empty]");
			}

			#endregion Check arguments


			// Add real devices from the list to the DALI devices cache and register all property changed events
			// for the real devices of this list
			AddDaliDevicesFromListToCacheAndRegisterPropertyChangedEventForDaliRealDevices(_liDaliRealDevices);

			// Save all real DALI devices of this list to the database
			m_databaseManager.SaveDaliRealDevicesToDatabase(m_eDaliSystem, _liDaliRealDevices);
		}

		/// <inheritdoc />
		public void CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag()
		{
			// The gateway needs a commissioning as long as any real DALI device is not commissioned: a newly found one
			// ('dcsNotCommissioned') or one whose assignments changed ('dcsCommissioningRequired').
			bool fIsCommissioningRequired = GetEnumerableOfDaliRealDevices().Any(realDevice => realDevice.CommissioningState != EnumDaliDeviceCommissioningState.dcsCommissioned);

			// Changed?
			if (fIsCommissioningRequired != m_fIsCommissioningRequired)
			{

				// Set the flag
				m_fIsCommissioningRequired = fIsCommissioningRequired;

				LogDebugMsg("Commissioning required: {0}", m_fIsCommissioningRequired);

				// Fire event
				FireEventCommissioningRequiredChanged(m_fIsCommissioningRequired);
			}
		}

		/// <inheritdoc />
		public bool CheckAndCorrectReplacedDaliRealDevice(IDaliRealDevice _daliRealDeviceToCheck)
		{

			#region Check arguments

			if (_daliRealDeviceToCheck == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDeviceToCheck)}' must not be 'null']");
			}

			#endregion Check arguments


			// The real DALI device that was found at this short address before
			IDaliRealDevice daliRealDevice = GetDaliRealDeviceFromShortAddress(_daliRealDeviceToCheck.ShortAddress);

			// No device at this short address, or the same ECG (same long address)?
			if ((daliRealDevice == null) ||
				(daliRealDevice == _daliRealDeviceToCheck) ||
				(daliRealDevice.LongAddress == _daliRealDeviceToCheck.LongAddress))
			{
				// Not replaced!
				return false;
			}

			// A replacement must be the same kind of ECG: the same device types in the same order
			if (!daliRealDevice.DaliDeviceTypeAndSubInfos.Select(typeAndSubInfo => typeAndSubInfo.DaliDeviceType)
				.SequenceEqual(_daliRealDeviceToCheck.DaliDeviceTypeAndSubInfos.Select(typeAndSubInfo => typeAndSubInfo.DaliDeviceType)))
			{
				// Not replaced, but another kind of ECG!
				return false;
			}

			LogInfoMsg("Real DALI device replaced - No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6} -> LA: 0x{4:X6}",
				daliRealDevice.InstanceNumber,
				daliRealDevice.Name,
				daliRealDevice.ShortAddress,
				daliRealDevice.LongAddress,
				_daliRealDeviceToCheck.LongAddress);


			#region Correct the real DALI device: it keeps its name, number and assignments, but takes the data of the new ECG

			daliRealDevice.BeginUpdate();
			daliRealDevice.LongAddress = _daliRealDeviceToCheck.LongAddress;
			daliRealDevice.DaliDeviceTypeAndSubInfos = _daliRealDeviceToCheck.DaliDeviceTypeAndSubInfos;
			// The gateway has to learn the new long address
			daliRealDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
			daliRealDevice.EndUpdate();

			#endregion Correct the real DALI device: it keeps its name, number and assignments, but takes the data of the new ECG


			// Save the corrected real DALI device
			SaveDaliRealDevice(daliRealDevice);

			// Replaced and corrected!
			return true;
		}

		/// <inheritdoc />
		public IDaliRealDevice GetDaliRealDeviceFromAssignedShortAddress(byte _bShortAddress)
		{
			// The first real DALI device with this assigned (projected) short address, otherwise null
			return GetEnumerableOfDaliRealDevices().FirstOrDefault(realDevice => realDevice.AssignedShortAddress == _bShortAddress);
		}

		/// <inheritdoc />
		public IDaliRealDevice GetDaliRealDeviceFromShortAddress(byte _bShortAddress)
		{
			// The first real DALI device with this (measured) short address, otherwise null
			return GetEnumerableOfDaliRealDevices().FirstOrDefault(realDevice => realDevice.ShortAddress == _bShortAddress);
		}

		/// <summary>
		/// Gets the information, whether the given real DALI device list contains a real DALI device with the given long address.
		/// </summary>
		public static bool HasRealDeviceWithLongAddress(uint _nLongAddress, IEnumerable<IDaliRealDevice> _liDaliRealDevices)
		{

			#region Check arguments

			if (_liDaliRealDevices == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliRealDevices)}' must not be 'null']");
			}

			#endregion Check arguments


			// Return the result
			return _liDaliRealDevices.Any(daliRealDevice => daliRealDevice.LongAddress == _nLongAddress);
		}

		/// <inheritdoc />
		public int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices)
		{

			// Use the overlaod method without filtering
			return GetDaliRealDevices(ref _liDaliRealDevices,
				null, null, null);
		}

		/// <inheritdoc />
		public int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices,
			bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init retrun value
			int nCount = 0;


			// Create a new real DALI device list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liDaliRealDevices);

			// Loop over all real DALI devices
			foreach (IDaliRealDevice realDevice in GetEnumerableOfDaliRealDevices())
			{

				// Should filter?
				if (IsMatchDaliDevice(realDevice, _fnIsSelected, _enState, _enCommissioningState))
				{

					// Matched!
					_liDaliRealDevices.Add(realDevice);

					// Increment the return value
					nCount++;
				}
			}


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);


			// Return the count of the elements in the given real DALI devices list
			return nCount;
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevices()
		{
			return GetDaliBaseDevices().OfType<IDaliRealDevice>();
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesMatch(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
		{
			return GetEnumerableOfDaliRealDevices().Where(realDevice => realDevice.IsMatchDaliDevice(_fnIsSelected, _enState, _enCommissioningState));
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByInstanceNumber()
		{
			return GetEnumerableOfDaliRealDevices().OrderBy(device => device.InstanceNumber);
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByName()
		{
			return GetEnumerableOfDaliRealDevices().OrderBy(device => device.Name);
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByShortAddress()
		{
			return GetEnumerableOfDaliRealDevices().OrderBy(device => device.ShortAddress);
		}

		/// <inheritdoc />
		public int GetSelectedDaliRealDevices(ref List<IDaliRealDevice> _liSelectedDaliRealDevices)
		{
			// All selected real DALI devices, in any state
			return GetDaliRealDevices(ref _liSelectedDaliRealDevices, true, null, null);
		}

		/// <inheritdoc />
		public void DoLoadDaliDevicesFromGateway(
			IDatabaseManager _databaseManager,
			EnumDaliSystem _eDaliSystem,
			IDaliAssignmentManager _daliAssignmentManager,
			IDaliRealDeviceManager _daliRealDeviceManager,
			bool _fCompatibilityMode,
			bool _fPartialCommissioning,
			bool _fAdaptionBrightness)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Do search the DALI devices in the gateway (background thread)
			m_loadDaliDevicesFromGatewayWorker.DoLoadDaliRealDevicesFromGateway(
				m_device,
				_databaseManager,
				m_deviceCommunication,
				_eDaliSystem,
				_daliAssignmentManager,
				_daliRealDeviceManager,
				_fCompatibilityMode,
				_fPartialCommissioning,
				_fAdaptionBrightness);


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		/// <inheritdoc />
		public void DoLoadRealDaliDevicesFromEtsProject()
		{

			// NOTE:
			// Needs to set the state else we get not the 'Loaded' state event fired and the complete event will not fire
			m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;


			// Create worker argument
			var loadDaliRealDevicesFromEtsProjectWorkerArgs = new LoadDaliRealDevicesFromEtsProjectWorkerArgs(m_databaseManager, m_eDaliSystem);

			// Do load real DALI devices from ETS project (background thread)
			m_loadDaliRealDevicesFromEtsProjectWorker.DoLoadDaliRealDevicesFromEtsProjectAsync(loadDaliRealDevicesFromEtsProjectWorkerArgs);
		}

		/// <inheritdoc />
		public void FilterExistingAndNewDaliRealDevices(List<IDaliRealDevice> _liAllFoundDaliRealDevices,
			int _nNumberOfNewFoundDaliRealDevices,
			ref List<IDaliRealDevice> _liChangedDaliRealDevices,
			ref List<IDaliRealDevice> _liExistingDaliRealDevices,
			ref List<IDaliRealDevice> _liNewDaliRealDevices)
		{

			#region Create or clear

			CSHelper.CreateOrClearList(ref _liChangedDaliRealDevices);
			CSHelper.CreateOrClearList(ref _liExistingDaliRealDevices);
			CSHelper.CreateOrClearList(ref _liNewDaliRealDevices);

			#endregion Create or clear


			#region Filter

			// Loop over all found real DALI devices
			foreach (IDaliRealDevice realDaliDevice in _liAllFoundDaliRealDevices)
			{

				// Filter changed, existing and new real DALI devices
				FilterExistingAndNewDaliRealDevice(realDaliDevice,
					_liAllFoundDaliRealDevices,
					ref _liChangedDaliRealDevices,
					ref _liExistingDaliRealDevices,
					ref _liNewDaliRealDevices);
			}

			#endregion Filter


			#region Add information about not unique long address to log

			// Get count of undetected real DALI devices: the gateway counts a replaced ECG as a new one too.
			int nCountOfUndetectedControlGear = _liChangedDaliRealDevices.Count + _liNewDaliRealDevices.Count - _nNumberOfNewFoundDaliRealDevices;

			// Has undetected real DALI devices?
			if (nCountOfUndetectedControlGear > 0)
			{
				LogWarningMsg($"Undetermined real DALI devices added as new device [{nCountOfUndetectedControlGear}]");
			}

			#endregion Add information about not unique long address to log
		}

		/// <inheritdoc />
		public void FillFoundRealDevicesLists(ref Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber,
			ref Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber,
			ref Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
		{

			#region Create or clear

			CreateOrClearDictionary(ref _dicDaliDeviceTypesWithEvgNumber);
			CreateOrClearDictionary(ref _dicSubInfosOfDaliDeviceTypesWithEvgNumber);
			CreateOrClearDictionary(ref _dicLongAddressesWithEvgNumber);

			#endregion Create or clear


			// Loop over all real DALI devices
			foreach (IDaliRealDevice realDaliDevice in GetEnumerableOfDaliRealDevicesOrderByInstanceNumber())
			{

				// The EVG number is the short address the ECG gets in the gateway
				byte bEvgNumber = realDaliDevice.GetShortAddressForAssignment();

				// No valid EVG number?
				if ((bEvgNumber < DaliConst.bEVG_NO_MIN) || (bEvgNumber > DaliConst.bEVG_NO_MAX))
				{
					LogWarningMsg("Real DALI device without valid short address skipped - No.: {0,2}, Name: {1}, SA: 0x{2:X2}",
						realDaliDevice.InstanceNumber, realDaliDevice.Name, bEvgNumber);
					continue;
				}

				// Add the device types, sub infos and long address under the same EVG number
				_dicDaliDeviceTypesWithEvgNumber.Add(bEvgNumber, DaliRealDevice.CreateListDaliDeviceTypes(realDaliDevice.DaliDeviceTypeAndSubInfos));
				_dicSubInfosOfDaliDeviceTypesWithEvgNumber.Add(bEvgNumber, DaliRealDevice.CreateListSubInformationOfDaliDeviceTypes(realDaliDevice.DaliDeviceTypeAndSubInfos));
				_dicLongAddressesWithEvgNumber.Add(bEvgNumber, realDaliDevice.LongAddress);
			}
		}

		/// <inheritdoc />
		public void InitNewDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{

			// Get next free instance numbers
			List<uint> liNextFreeInstanceNumbers = GetNextFreeInstanceNumbers(_liDaliRealDevices.Count);
			// Indexes the free-number list in step with the devices
			var iCounter = 0;


			// Loop over all real DALI devices from parameter
			foreach (IDaliRealDevice realDaliDevice in _liDaliRealDevices)
			{

				// get the next instance number to init the real DALI device member WITH
				uint instanceNumber = liNextFreeInstanceNumbers.ElementAt(iCounter);

				// Save the next real DALI device number (1 to 64) from next free real DALI device numbers
				realDaliDevice.InstanceNumber = instanceNumber;


				#region init default (assigned) name of real DALI device

				// Get real DALI device name (default format from instance number)
				string sName = HelperDevicesViews.GetDaliRealDeviceNameFromInstanceNumber(instanceNumber);

				realDaliDevice.Name = sName;
				realDaliDevice.AssignedName = sName;

				#endregion init default (assigned) name of real DALI device


				// Increment the counter
				iCounter++;
			}
		}

		/// <inheritdoc />
		public bool CanRemoveAllSelectedDaliRealDevices()
		{

			// Init return value
			bool fRet = false;

			// Count the number of selected real DALI devices
			int nCountSelected = CountSelectedDaliDevices();

			// Any real DALI device selected?
			if (nCountSelected > 0)
			{

				// Get the list of selected and NOT assigned real DALI devices
				List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();
				int nCountSelectedAndNotAssigned = GetSelectedNotAssignedDaliRealDevices(ref liDaliRealDevices);

				// Removal is allowed only if no selected device is still assigned
				if (nCountSelected == nCountSelectedAndNotAssigned)
				{
					fRet = true;
				}
			}

			// Return the result
			return fRet;
		}

		/// <inheritdoc />
		public void RemoveAllDaliRealDevices()
		{

			#region Create and fill

			// Create a new real DALI devices list
			List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();

			// Get DALI real devices
			GetDaliRealDevices(ref liDaliRealDevices);

			// Count of all real DALI devices
			int nCount = liDaliRealDevices.Count;

			#endregion Create and fill


			#region Remove the DALI real devices, which NOT assigned

			// Remove
			int nCountOfRemoved = RemoveNotAssignedDaliRealDevices(liDaliRealDevices);

			// Should be the same count of real DALI devices as the count of removed ones
			if (nCount != nCountOfRemoved)
			{

				// The information related all real DALI devices can NOT removed (Check assignments)
				throw new System.Exception("Error: Couldn't remove all DALI devices (Check assignments!)");
			}

			#endregion Remove the DALI real devices, which NOT assigned
		}

		/// <inheritdoc />
		public int RemoveAllSelectedNotAssignedDaliRealDevices()
		{

			// Create a new DALI real device list
			List<IDaliRealDevice> liSelectedNotAssignedDaliRealDevices = new List<IDaliRealDevice>();

			// Get selected and NOT assigned DALI real devices
			GetSelectedNotAssignedDaliRealDevices(ref liSelectedNotAssignedDaliRealDevices);

			// Remove the selected DALI real devices, which NOT assigned
			return RemoveNotAssignedDaliRealDevices(liSelectedNotAssignedDaliRealDevices);
		}

		/// <inheritdoc />
		public bool RemoveNotAssignedDaliRealDevice(IDaliRealDevice _daliRealDevice)
		{

			// Still assigned?
			if (_daliRealDevice.IsAssigned)
			{

				// Return as NOT removed
				return false;
			}

			// Remove DALI device from cache
			return RemoveDaliRealDeviceFromCacheAndUnregisterPropertyChangedEvent(_daliRealDevice);
		}

		/// <inheritdoc />
		public int RemoveNotAssignedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{

			// Counts only devices that were not assigned and were actually found in the cache
			int nCount = 0;

			// Remove the DALI devices, which NOT assigned
			foreach (IDaliRealDevice daliRealDevice in _liDaliRealDevices)
			{

				// NOT still assigned?
				if (RemoveNotAssignedDaliRealDevice(daliRealDevice))
				{

					// Remove succeeded!
					nCount++;
				}
			}

			return nCount;
		}

		/// <inheritdoc />
		public string RenameDaliRealDevice(IDaliRealDevice _daliRealDevice, string _sName)
		{

			#region Check arguments

			if (_daliRealDevice == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");
			}

			#endregion Check arguments

			string sName;

			// With the projected name on, the user edits AssignedName; otherwise Name. Both
			// paths truncate to the byte limit that the device parameters give.
			if (UseProjectedName)
			{
				sName = RenameDaliRealDeviceAssignedName(_daliRealDevice, _sName);
			}
			else
			{
				sName = RenameDaliRealDeviceName(_daliRealDevice, _sName);
			}

			return sName;
		}

		/// <inheritdoc />
		public void SaveDaliRealDevice(IDaliRealDevice _realDevice)
		{

			// Debug function call
			LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, $"\"{_realDevice.Name}\"");


			// Save the given real DALI device to database
			m_databaseManager.SaveDaliRealDeviceToDatabase(m_eDaliSystem, _realDevice);
		}

		/// <summary>
		/// Dispose all resources that this instance may use.
		/// </summary>
		/// <param name="_fDisposing">A signal, whether its called directly or by the GC</param>
		protected override void Dispose(bool _fDisposing)
		{

			// Already disposed?
			if (Disposed)
			{
				return;
			}

			// Disposing?
			if (_fDisposing)
			{

				// Dispose all things owned by reference or not supporting a dispose method
				DisposeWorker();
			}

			// Call the base class
			base.Dispose(_fDisposing);
		}

		#endregion public Methods


		#region privat Methods

		/// <summary>
		/// Dispose all resources of workers (this instance) might use.
		/// </summary>
		private void DisposeWorker()
		{

			// Load DALI devices from gateway worker registered?
			if (m_loadDaliDevicesFromGatewayWorker != null)
			{
				UnregisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(m_loadDaliDevicesFromGatewayWorker);
				m_loadDaliDevicesFromGatewayWorker.Dispose();
				m_loadDaliDevicesFromGatewayWorker = null;
			}

			// Load real DALI devices from ETS project worker registered?
			if (m_loadDaliRealDevicesFromEtsProjectWorker != null)
			{
				UnregisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(m_loadDaliRealDevicesFromEtsProjectWorker);
				m_loadDaliRealDevicesFromEtsProjectWorker.Dispose();
				m_loadDaliRealDevicesFromEtsProjectWorker = null;
			}
		}

		/// <summary>
		/// Gets the information, whether any worker is busy or not.
		/// </summary>
		private bool GetIsWorkerBusy()
		{
			return IsLoadDaliDevicesFromGatewayWorkerBusy() || IsLoadDaliDevicesFromEtsProjectWorkerBusy();
		}

		/// <summary>
		/// Inits the load DALI devices from gateway worker (background thread).
		/// </summary>
		private void InitLoadDaliDevicesFromGatewayWorker()
		{

			// Was already created?
			if (m_loadDaliDevicesFromGatewayWorker != null)
			{
				return;
			}

			// Create worker to load DALI devices from gateway
			m_loadDaliDevicesFromGatewayWorker = new LoadDaliRealDevicesFromGatewayWorker(m_log);

			// Register event handlers of worker
			RegisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(m_loadDaliDevicesFromGatewayWorker);
		}

		/// <summary>
		/// Inits the load DALI real devices from ETS project worker (background thread).
		/// </summary>
		private void InitLoadDaliDevicesFromEtsProjectWorker()
		{

			// Was already created?
			if (m_loadDaliRealDevicesFromEtsProjectWorker != null)
			{
				return;
			}

			// Create worker to load real DALI devices from ETS project
			m_loadDaliRealDevicesFromEtsProjectWorker = new LoadDaliRealDevicesFromEtsProjectWorker(m_log);

			// Register event handlers of worker
			RegisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(m_loadDaliRealDevicesFromEtsProjectWorker);
		}

		/// <summary>
		/// Registers the event handler of load DALI real devices from gateway worker (background thread based).
		/// </summary>
		private void RegisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(ILoadDaliRealDevicesFromGatewayWorker _loadDaliDevicesFromGatewayWorker)
		{

			// Not given?
			if (_loadDaliDevicesFromGatewayWorker == null)
			{
				return;
			}

			// Unregister first (prevent registering multiple times)
			UnregisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(_loadDaliDevicesFromGatewayWorker);

			_loadDaliDevicesFromGatewayWorker.CompleteEvent += OnLoadDaliDevicesFromGatewayWorker_CompleteEvent;
			_loadDaliDevicesFromGatewayWorker.ProgressChangedEvent += OnLoadDaliDevicesFromGatewayWorker_ProgressChangedEvent;
			_loadDaliDevicesFromGatewayWorker.DebugMessageEvent += OnDebugMessageEvent;
		}

		/// <summary>
		/// Unregisters the event handler of load DALI real devices from gateway worker (background thread based).
		/// </summary>
		private void UnregisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(ILoadDaliRealDevicesFromGatewayWorker _loadDaliDevicesFromGatewayWorker)
		{

			// Not given?
			if (_loadDaliDevicesFromGatewayWorker == null)
			{
				return;
			}

			_loadDaliDevicesFromGatewayWorker.CompleteEvent -= OnLoadDaliDevicesFromGatewayWorker_CompleteEvent;
			_loadDaliDevicesFromGatewayWorker.ProgressChangedEvent -= OnLoadDaliDevicesFromGatewayWorker_ProgressChangedEvent;
			_loadDaliDevicesFromGatewayWorker.DebugMessageEvent -= OnDebugMessageEvent;
		}

		/// <summary>
		/// Registers the event handler of load DALI real devices from ETS project worker (background thread based).
		/// </summary>
		private void RegisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(ILoadDaliRealDevicesFromEtsProjectWorker _loadDaliRealDevicesFromEtsProjectWorker)
		{

			// Not given?
			if (_loadDaliRealDevicesFromEtsProjectWorker == null)
			{
				return;
			}

			// Unregister first (prevent registering multiple times)
			UnregisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(_loadDaliRealDevicesFromEtsProjectWorker);

			_loadDaliRealDevicesFromEtsProjectWorker.CompleteEvent += OnLoadDaliRealDevicesFromEtsProjectCompleteEvent;
			_loadDaliRealDevicesFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliRealDevicesFromEtsProjectProgressChangedEvent;
			_loadDaliRealDevicesFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;
		}

		/// <summary>
		/// Unregisters the load DALI real devices from ETS project worker (background thread based).
		/// </summary>
		private void UnregisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(ILoadDaliRealDevicesFromEtsProjectWorker _loadDaliRealDevicesFromEtsProjectWorker)
		{

			// Not given?
			if (_loadDaliRealDevicesFromEtsProjectWorker == null)
			{
				return;
			}

			_loadDaliRealDevicesFromEtsProjectWorker.CompleteEvent -= OnLoadDaliRealDevicesFromEtsProjectCompleteEvent;
			_loadDaliRealDevicesFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliRealDevicesFromEtsProjectProgressChangedEvent;
			_loadDaliRealDevicesFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;
		}

		/// <summary>
		/// Gets the information, whether the real DALI devices of this manager contain one with the given long address.
		/// </summary>
		private bool HasRealDeviceWithLongAddress(uint _nLongAddress)
		{
			return HasRealDeviceWithLongAddress(_nLongAddress, GetEnumerableOfDaliRealDevices());
		}

		/// <summary>
		/// Creates a new dictionary, or clears the given one of any content.
		/// </summary>
		private static void CreateOrClearDictionary<TValue>(ref Dictionary<int, TValue> _dictionary)
		{
			if (_dictionary == null)
			{
				_dictionary = new Dictionary<int, TValue>();
			}
			else
			{
				_dictionary.Clear();
			}
		}

		/// <summary>
		/// EventHandler for CompleteEvent of LoadDaliDevicesFromGatewayWorker: forwarded unchanged.
		/// </summary>
		protected void OnLoadDaliDevicesFromGatewayWorker_CompleteEvent(object sender, RunWorkerCompletedEventArgs e)
		{
			FireLoadDaliDevicesFromGatewayCompleteEvent(e);
		}

		/// <summary>
		/// Progress events are forwarded as is and do not change the manager state.
		/// </summary>
		protected void OnLoadDaliDevicesFromGatewayWorker_ProgressChangedEvent(object sender, ProgressChangedEventArgs e)
		{
			FireLoadDaliDevicesFromGatewayProgressChangedEvent(e);
		}

		/// <summary>
		/// EventHandler for CompleteEvent of LoadDaliRealDevicesFromEtsProjectWorker.
		/// </summary>
		/// <param name="sender">Source unknown</param>
		/// <param name="e">Contains event data.</param>
		private void OnLoadDaliRealDevicesFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
		{

			#region Error / Cancelled

			// Error or cancelled?
			if ((e.Error != null) || e.Cancelled)
			{

				// The DALI device manager is in state 'Unkown' now
				m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
			}
			#endregion Error / Cancelled

			// Ok, no error!
			else
			{

				// Get the result of this worker
				LoadDaliRealDevicesFromEtsProjectWorkerResult loadDaliRealDevicesFromEtsProjectWorkerResult = e.Result as LoadDaliRealDevicesFromEtsProjectWorkerResult;

				// Load real DALI devices done!
				LogInfoMsg($"Real DALI devices loaded [{loadDaliRealDevicesFromEtsProjectWorkerResult.DaliRealDevices.Count}]:");

				// The per-device listing is built only when debug logging is on
				if (m_log.IsDebugEnabled)
				{

					// Loop over all loaded real DALI devices
					foreach (IDaliRealDevice realDaliDevice in loadDaliRealDevicesFromEtsProjectWorkerResult.DaliRealDevices)
					{
						LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, Types: {4}, Comm.State: {5}",
							realDaliDevice.InstanceNumber,
							realDaliDevice.Name,
							realDaliDevice.ShortAddress,
							realDaliDevice.LongAddress,
							string.Join(", ", realDaliDevice.DaliDeviceTypeAndSubInfos.Select(typeAndSubInfo => typeAndSubInfo.DaliDeviceType)),
							realDaliDevice.CommissioningState.ToString());
					}

					// Debug info end
					ShowDebugMsgNewLine();
				}


				// Fill DALI devices cache with DALI devices from real DALI devices list and register all property
				// changed events
				FillDaliDevicesCacheWithDaliDevicesFromListAndRegisterPropertyChangedEventForDaliRealDevices(
					loadDaliRealDevicesFromEtsProjectWorkerResult.DaliRealDevices);

				// Whether the loaded devices need a commissioning of the gateway
				CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();
			}

			// Fire complete event (only when loaded)
			if (m_eDaliDeviceManagerState == EnumDaliDeviceManagerState.Loaded)
			{
				FireLoadDaliDevicesFromEtsProjectCompleteEvent(e);
			}
		}

		/// <summary>
		/// EventHandler for ProgressChangedEvent of LoadDaliRealDevicesFromEtsProjectWorker.
		/// </summary>
		/// <param name="sender">Source unknown</param>
		/// <param name="e">Contains event data.</param>
		private void OnLoadDaliRealDevicesFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
		{

			// Is currently loaded
			m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

			// Forward event and its event args
			FireLoadDaliDevicesFromEtsProjectProgressChangedEvent(e);
		}

		/// <summary>
		/// Adds the DALI devices from list to cache and registers the property changed events for all DALI real devices.
		/// </summary>
		/// <param name="_liDaliRealDevices">The list of all DALI real devices</param>
		private void AddDaliDevicesFromListToCacheAndRegisterPropertyChangedEventForDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{

			// Currently loaded anything?
			m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

			// Add real devices from the list to the DALI devices cache
			m_daliDevicesCache.AddDaliDevicesFromListToCache(_liDaliRealDevices);

			// Register property changed events for real devices for this list
			RegisterPropertyChangedEventForDaliRealDevices(_liDaliRealDevices);

			// Is all loaded
			m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loaded;
		}

		/// <summary>
		/// Fills the DALI devices cache with DALI devices from list and registers the property changed event for all DALI real devices.
		/// </summary>
		/// <param name="_liDaliRealDevices">The list of all DALI real devices</param>
		private void FillDaliDevicesCacheWithDaliDevicesFromListAndRegisterPropertyChangedEventForDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{

			// Currently loaded anything?
			m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

			// Unregister the property changed events for real devices of internal cache
			UnregisterPropertyChangedEventForDaliRealDevices(m_daliDevicesCache.GetDaliRealDevices());

			// Fill the DALI devices cache with DALI devices from real DALI devices list
			m_daliDevicesCache.FillDaliDevicesCacheWithDaliDevicesFromList(_liDaliRealDevices);

			// Register property changed events for real devices of internal cache
			RegisterPropertyChangedEventForDaliRealDevices(m_daliDevicesCache.GetDaliRealDevices());

			// Is all loaded
			m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loaded;
		}

		/// <summary>
		/// Removes the DALI real device from cache and unregisters the property changed event for this DALI real device.
		/// </summary>
		/// <param name="_realDevice">The real DALI device</param>
		/// <returns>Returns <c>TRUE</c> if removing was succeed otherwise <c>FALSE<c>.</returns>
		private bool RemoveDaliRealDeviceFromCacheAndUnregisterPropertyChangedEvent(IDaliRealDevice _realDevice)
		{

			// Remove the real device from cache
			bool fRet = m_daliDevicesCache.RemoveDaliDevice(_realDevice);

			// Remove succeed?
			if (fRet)
			{

				// Unsubscribe property changed event for the given DALI real device
				UnregisterPropertyChangedEventForDaliRealDevice(_realDevice);


				#region Update database, reset everything on removing

				// Reset short address while removing: frees the slot of the device in the ETS project
				_realDevice.ShortAddress = DaliConst.bETS_SHORT_ADDRESS_INVALID;

				// Save to database
				SaveDaliRealDevice(_realDevice);

				#endregion Update database, reset everything on removing
			}

			// Return the result
			return fRet;
		}

		/// <summary>
		/// Registers the property changed events for all <see cref="IDaliRealDevice"/>s of the given list.
		/// </summary>
		private void RegisterPropertyChangedEventForDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{
			foreach (IDaliRealDevice daliRealDevice in _liDaliRealDevices)
			{
				RegisterPropertyChangedEventForDaliRealDevice(daliRealDevice);
			}
		}

		/// <summary>
		/// Unregisters the property changed events for all <see cref="IDaliRealDevice"/>s of the given list.
		/// </summary>
		private void UnregisterPropertyChangedEventForDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
		{
			foreach (IDaliRealDevice daliRealDevice in _liDaliRealDevices)
			{
				UnregisterPropertyChangedEventForDaliRealDevice(daliRealDevice);
			}
		}

		/// <summary>
		/// Registers the property changed event for the given DALI real device.
		/// </summary>
		private void RegisterPropertyChangedEventForDaliRealDevice(IDaliRealDevice _realDevice)
		{

			// To prevent double registering, unregister first the event here
			UnregisterPropertyChangedEventForDaliRealDevice(_realDevice);

			_realDevice.PropertyChanged += OnDaliRealDevice_PropertyChanged;
		}

		/// <summary>
		/// Unregisters the property changed event for the given DALI real device.
		/// </summary>
		private void UnregisterPropertyChangedEventForDaliRealDevice(IDaliRealDevice _realDevice)
		{
			_realDevice.PropertyChanged -= OnDaliRealDevice_PropertyChanged;
		}

		/// <summary>
		/// Filters the changed, existing and new DALI real devices.
		/// <para />A found device with a known long address exists already. A found device at the short address of a known device
		/// whose long address was not found any more has changed (maybe a replaced ECG). Any other found device is new.
		/// </summary>
		/// <param name="_foundDaliRealDevice">The found DALI real device we want to filter</param>
		/// <param name="_liAllFoundDaliRealDevices">All found DALI real devices</param>
		/// <param name="_liChangedDaliRealDevices">IN-OUT: List of changed DALI real devices</param>
		/// <param name="_liExistingDaliRealDevices">IN-OUT: List of existing DALI real devices</param>
		/// <param name="_liNewDaliRealDevices">IN-OUT: List of new DALI real devices</param>
		private void FilterExistingAndNewDaliRealDevice(IDaliRealDevice _foundDaliRealDevice,
			List<IDaliRealDevice> _liAllFoundDaliRealDevices,
			ref List<IDaliRealDevice> _liChangedDaliRealDevices,
			ref List<IDaliRealDevice> _liExistingDaliRealDevices,
			ref List<IDaliRealDevice> _liNewDaliRealDevices)
		{

			// Found an already existing real DALI device?
			if (HasRealDeviceWithLongAddress(_foundDaliRealDevice.LongAddress))
			{
				_liExistingDaliRealDevices.Add(_foundDaliRealDevice);
				return;
			}

			// The known real DALI device at the same short address
			IDaliRealDevice knownDaliRealDevice = GetDaliRealDeviceFromShortAddress(_foundDaliRealDevice.ShortAddress);

			// Its ECG was not found any more, but another one at its short address?
			if ((knownDaliRealDevice != null) &&
				!HasRealDeviceWithLongAddress(knownDaliRealDevice.LongAddress, _liAllFoundDaliRealDevices))
			{
				_liChangedDaliRealDevices.Add(_foundDaliRealDevice);
				return;
			}

			// Add it to the new found real DALI devices
			_liNewDaliRealDevices.Add(_foundDaliRealDevice);
		}

		/// <summary>
		/// Gets the next (more than one) <b>free</b> DALI real device numbers.
		/// </summary>
		/// <param name="_nCount">The count of the numbers needed</param>
		/// <returns>One (or more) free DALI real device numbers (1 to 64)</returns>
		private List<uint> GetNextFreeInstanceNumbers(int _nCount)
		{

			// Init retrun value
			List<uint> liNextFreeInstanceNumbers = new List<uint>();

			// Get in-use-list
			List<uint> liSortedUsedInstanceNumbers = GetSortedUsedInstanceNumbers();


			// Is there any free number?
			if (liSortedUsedInstanceNumbers.Count + _nCount <= DaliConst.nINSTANCE_NUMBER_MAX)
			{

				// Loop over all 64 available DALI real device numbers
				for (uint i = DaliConst.nINSTANCE_NUMBER_MIN; i <= DaliConst.nINSTANCE_NUMBER_MAX; i++)
				{

					// Is the number not in use?
					if (liSortedUsedInstanceNumbers.Contains(i) == false)
					{

						// Add number to return value
						liNextFreeInstanceNumbers.Add(i);

						// Got the number of needed free numbers?
						if (liNextFreeInstanceNumbers.Count == _nCount)
						{
							break;
						}
					}
				}
			}


			// Found less free numbers than needed?
			if (liNextFreeInstanceNumbers.Count < _nCount)
			{

				// No free number found! Log this
				string sErrorText = $"Overflow. [To many instance numbers]";
				LogErrorMsg(sErrorText);

				// And throw exception
				throw new System.OverflowException(sErrorText);
			}


			// Return the next required free numbers
			return liNextFreeInstanceNumbers;
		}

		/// <summary>
		/// Gets the 'InUse'-list of all 'InstanceNumber's of known (loaded) <see cref="IDaliRealDevice"/>s.
		/// </summary>
		private List<uint> GetSortedUsedInstanceNumbers()
		{
			return GetEnumerableOfDaliRealDevicesOrderByInstanceNumber().Select(realDaliDevice => realDaliDevice.InstanceNumber).ToList();
		}

		/// <summary>
		/// EventHandler for <see cref="IDaliRealDevice"/> / <see cref="INotifyPropertyChanged"/>. Occures, if any property has changed at <c>sender</c> (<see cref="IDaliRealDevice"/>).
		/// <para />A stored property is saved at once, a changed commissioning state updates the commissioning flag, and <paramref name="e"/> is
		/// forwarded to this instance corresponding event <see cref="RealDeviceChanged"/>.
		/// </summary>
		/// <param name="sender">Contains the <see cref="IDaliRealDevice"/> object</param>
		/// <param name="e">Contains event data.</param>
		private void OnDaliRealDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{

			// Events from any sender that is not a real device are ignored.
			IDaliRealDevice realDevice = sender as IDaliRealDevice;

			// Not given?
			if (realDevice == null)
			{
				return;
			}


			#region Save the real DALI device to database

			// Stored property?
			if (s_hsStoredPropertyNames.Contains(e.PropertyName))
			{

				// Update database
				SaveDaliRealDevice(realDevice);
			}

			#endregion Save the real DALI device to database

			// Commissioning state?
			if (e.PropertyName == nameof(IDaliRealDevice.CommissioningState))
			{

				// Update the commissioning flag
				CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();
			}

			// Fire event
			FireEventRealDeviceChanged(realDevice, e);
		}

		/// <summary>
		/// Raised after a real device's property change has been handled.
		/// </summary>
		private void FireEventRealDeviceChanged(IDaliRealDevice _daliRealDevice, PropertyChangedEventArgs _propertyChangedEventArgs = null)
		{
			RealDeviceChanged?.Invoke(this, new RealDeviceChangedEventArgs(_daliRealDevice, _propertyChangedEventArgs));
		}

		/// <summary>
		/// Raised when the commissioning flag of this DALI system has changed.
		/// </summary>
		private void FireEventCommissioningRequiredChanged(bool _fIsCommissioningRequired)
		{
			CommissioningRequiredChanged?.Invoke(this, new CommissioningRequiredChangedEventArgs(m_eDaliSystem, _fIsCommissioningRequired));
		}

		/// <summary>
		/// Fires the load DALI devices from gateway complete event.
		/// </summary>
		protected void FireLoadDaliDevicesFromGatewayCompleteEvent(RunWorkerCompletedEventArgs e)
		{
			LoadDaliDevicesFromGatewayCompleteEvent?.Invoke(this, e);
		}

		/// <summary>
		/// Fires the load DALI devices from gateway progress changed event.
		/// </summary>
		protected void FireLoadDaliDevicesFromGatewayProgressChangedEvent(ProgressChangedEventArgs e)
		{
			LoadDaliDevicesFromGatewayProgressChangedEvent?.Invoke(this, e);
		}


		#region Set a name to real DALI device

		/// <summary>
		/// Renames the assigned name of the given real DALI device, cut to the byte limit of its parameter.
		/// </summary>
		/// <param name="_daliRealDevice">The real DALI device</param>
		/// <param name="_sName">The assigned name to set</param>
		/// <returns>Returns the name that was set</returns>
		private string RenameDaliRealDeviceAssignedName(IDaliRealDevice _daliRealDevice, string _sName)
		{

			// Get name string as return value (changed if the length doesn't match)
			string sName = _sName;

			// Get count of max. bytes of the UTF-8 text of the assigned name
			long nMaxByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber).GetAssignedNameMaxSizeInByte();

			// Too long?
			if (nMaxByte < CSHelper.GetUtf8ByteLengthFromString(_sName))
			{
				// Shorten the text to the maximum number of bytes
				sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int) nMaxByte);
			}

			// Set the name string
			_daliRealDevice.AssignedName = sName;

			// And, return the name string
			return sName;
		}

		/// <summary>
		/// Renames the given real DALI device, cut to the byte limit of its parameter.
		/// </summary>
		/// <param name="_daliRealDevice">The real DALI device</param>
		/// <param name="_sName">The name to set</param>
		/// <returns>Returns the name that was set</returns>
		private string RenameDaliRealDeviceName(IDaliRealDevice _daliRealDevice, string _sName)
		{

			// Get name string as return value (changed if the length doesn't match)
			string sName = _sName;

			// Get count of max. bytes of the UTF-8 text of the name
			long nMaxByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber).GetNameMaxSizeInByte();

			// Too long?
			if (nMaxByte < CSHelper.GetUtf8ByteLengthFromString(_sName))
			{
				// Shorten the text to the maximum number of bytes
				sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int) nMaxByte);
			}

			// Set the name string
			_daliRealDevice.Name = sName;

			// And, return the name string
			return sName;
		}

		/// <summary>
		/// Gets the selected and NOT assigned DALI real devices.
		/// </summary>
		/// <param name="_liSelectedNotAssignedDevices">A list of selected and NOT assigned real DALI devices</param>
		/// <returns>The count of devices found.</returns>
		private int GetSelectedNotAssignedDaliRealDevices(ref List<IDaliRealDevice> _liSelectedNotAssignedDevices)
		{
			return GetDaliRealDevices(ref _liSelectedNotAssignedDevices,
				true, EnumDaliDeviceState.dsNotAssigned, null);
		}

		#endregion Set a name to real DALI device

		#endregion privat Methods
	}
}
