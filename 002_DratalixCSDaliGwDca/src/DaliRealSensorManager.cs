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
	/// The is the real DALI sensor manager class to manage related DALI real sensors and its real DALI sensor instances.
	/// </summary>
	public class DaliRealSensorManager : DaliSensorManager, IDaliRealSensorManager
	{

		#region Protected Fields

		/// <summary>
		/// A protected core field : device communication settings to be used (default: <c>null</c>, can only be set thorugh call <c>Init()</c>).
		/// </summary>
		protected IDeviceCommunication m_deviceCommunication;

		#endregion

		#region Private Fields

		/// <summary>
		/// A private core field : Information, whether we use the ETS projected name format "({0}) Real DALI-2 sensor: '{1}'/{2}, Parent: '{3}'" for the assined name of DALI real sensors or not.
		/// <para>Default: <c>false</c> means we use the common assigned name (user controlled).</para>
		/// </summary>
		private bool m_fUseProjectedName;

		/// <summary>
		/// The load DALI sensors from gateway worker (background thread based).
		/// <para />(default: <c>null</c>)
		/// </summary>
		private ILoadDaliRealSensorsFromGatewayWorker m_loadDaliSensorsFromGatewayWorker;

		/// <summary>
		/// The load DALI real sensors from ETS project worker (background thread based).
		/// <para />(default: <c>null</c>)
		/// </summary>
		private ILoadDaliRealSensorsFromEtsProjectWorker m_loadDaliRealSensorsFromEtsProjectWorker;

		#endregion

		#region Events

		/// <inheritdoc />
		public event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliSensorsFromGatewayCompleteEvent;

		/// <inheritdoc />
		public event System.EventHandler<ProgressChangedEventArgs> LoadDaliSensorsFromGatewayProgressChangedEvent;

		/// <inheritdoc />
		public event System.EventHandler<RealSensorChangedEventArgs> RealSensorChanged;

		/// <inheritdoc />
		public event System.EventHandler<RealSensorInstanceChangedEventArgs> RealSensorInstanceChanged;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DaliRealSensorManager" /> class.
		/// </summary>
		/// <param name="_log">The log</param>
		/// <param name="_project">The ETS project</param>
		/// <param name="_device">The DALI gateway (DALI) device</param>
		/// <param name="_eDaliSystem">The evaluated DALI system (DALI system 1 or DALI system 2)</param>
		/// <param name="_databaseManager">The database manager to save / load the commissioning data of the DALI-GW</param>
		public DaliRealSensorManager(ILogger _log,
									 IProject _project,
									 IDevice _device,
									 EnumDaliSystem _eDaliSystem,
									 IDatabaseManager _databaseManager) : base(_log, _project, _device, _eDaliSystem, _databaseManager)
		{

			#region Init the members

			// Stays null until Init supplies the communication object; handler registration
			// depends on it.
			m_deviceCommunication = null;
			// Default is the user-controlled Name; UseProjectedName switches renames to
			// AssignedName.
			m_fUseProjectedName = false;

			#endregion Init the members


			// Init load DALI sensors from gateway worker
			InitLoadDaliSensorsFromGatewayWorker();

			// Init load DALI real sensors from ETS project worker
			InitLoadDaliSensorsFromEtsProjectWorker();
		}

		#endregion

		#region public Properties

		/// <inheritdoc />
		public bool IsWorkerBusy => GetIsWorkerBusy();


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
			// Init is the only place the communication object is set. A second call registers
			// handlers on the new object without removing them from the previous one.
			if (_deviceCommunication == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_deviceCommunication)}' must not be 'null']");
			}

			// The gateway worker takes this field when a load starts, so Init must run before
			// DoLoadDaliSensorsFromGateway or the worker gets null.
			m_deviceCommunication = _deviceCommunication;

			// Register event handler of device communication
			RegisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
		}

		/// <inheritdoc />
		public int CountSelectedDaliRealSensors()
		{
			// The selected sensors are collected into a temporary list only to get the count; the
			// list itself is thrown away.
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

			List<IDaliRealSensor> liSelected = new List<IDaliRealSensor>();
			// Only the selection filter applies here; the assignment state is not checked.
			int nCount = GetSelectedDaliRealSensors(ref liSelected);

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

			return nCount;
		}

		/// <inheritdoc />
		public void DoCancelLoadDaliSensorsFromGateway()
		{
			// The null-conditional call makes cancelling a no-op after dispose, unlike the busy
			// checks.
			m_loadDaliSensorsFromGatewayWorker?.DoCancel();
		}

		/// <inheritdoc />
		public void DoCancelLoadDaliSensorsFromEtsProject()
		{

			m_loadDaliRealSensorsFromEtsProjectWorker?.DoCancel();
		}

		/// <inheritdoc />
		public void DoCancelWorker()
		{
			DoCancelLoadDaliSensorsFromGateway();
			DoCancelLoadDaliSensorsFromEtsProject();
		}

		/// <inheritdoc />
		public void DoCancelWorkerIfIsBusy()
		{
			if (IsLoadDaliSensorsFromGatewayWorkerBusy())
			{
				DoCancelLoadDaliSensorsFromGateway();
			}

			if (IsLoadDaliSensorsFromEtsProjectWorkerBusy())
			{
				DoCancelLoadDaliSensorsFromEtsProject();
			}
		}

		/// <inheritdoc />
		public bool IsLoadDaliSensorsFromGatewayWorkerBusy()
		{
			// Throws NullReferenceException once DisposeWorker has cleared the field, so
			// IsWorkerBusy and DoCancelWorkerIfIsBusy must not be called after Dispose.
			return m_loadDaliSensorsFromGatewayWorker.IsBusy;
		}

		/// <inheritdoc />
		public bool IsLoadDaliSensorsFromEtsProjectWorkerBusy()
		{
			// Same as above: the field is null after dispose.
			return m_loadDaliRealSensorsFromEtsProjectWorker.IsBusy;
		}

		/// <inheritdoc />
		public void AddDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{
			#region Check arguments

			if (_liDaliRealSensors == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliRealSensors)}' must not be 'null']");
			}

			if (_liDaliRealSensors.Count == 0)
			{
				throw new System.ArgumentException($"Argument is not valid. ['{nameof(_liDaliRealSensors)}' must not be empty]");
			}

			#endregion Check arguments


			// Add real sensors from the list to the DALI sensors cache and register all property changed events
			// for the real sensors of this list
			AddDaliSensorsFromListToCacheAndRegisterPropertyChangedEventForDaliRealSensors(_liDaliRealSensors);

			// Save all real DALI sensors of this list to the database
			var measureTimeNow = System.DateTime.Now;
			// The cache is updated before saving, so if the save throws, the sensors stay in the
			// cache and keep their event handlers.
			m_databaseManager.SaveDaliRealSensorsToDatabase(m_eDaliSystem, _liDaliRealSensors);
			var timeSpanMeasuredTime = System.DateTime.Now - measureTimeNow;

			// Performance debug infos
			ShowDebugMsg("Performance Info:");
			// {0,10:N} right-aligns the milliseconds in ten characters with group separators and
			// two decimals, e.g. 1234.5 shows as "  1,234.50".
			ShowDebugMsg("'SaveRealSensorsToDatabase()'   | {0,10:N} [ms]", timeSpanMeasuredTime.TotalMilliseconds);
			ShowDebugMsg(string.Empty);
		}

		/// <inheritdoc />
		public IDaliRealSensor GetDaliRealSensorFromAssignedShortAddress(byte _bShortAddress)
		{

			// Init return value
			IDaliRealSensor daliRealSensor = null;

			// loop over all real sensors
			foreach (IDaliRealSensor realSensor in GetEnumerableOfDaliRealSensors())
			{

				// Has assigned short address?
				if (realSensor.ShortAddress == _bShortAddress)
				{

					// Found!
					daliRealSensor = realSensor;

					// End of loop!
					break;
				}
			}

			// Return the real DALI sensor with the assigned short address other wise null
			return daliRealSensor;
		}

		/// <inheritdoc />
		public IDaliRealSensor GetDaliRealSensorFromShortAddress(byte _bShortAddress)
		{
			// Lookup goes through the assigned short address. Several sensors may share a short
			// address, for example 0 after removal, and then the first one in cache order is
			// returned.
			return GetDaliRealSensorFromAssignedShortAddress(_bShortAddress);
		}

		/// <inheritdoc />
		public static bool HasRealSensorWithLongAddress(uint _nLongAddress, IEnumerable<IDaliRealSensor> _liDaliRealSensors)
		{

			#region Check arguments

			if (_liDaliRealSensors == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliRealSensors)}' must not be 'null']");
			}

			#endregion Check arguments


			// Init return value
			bool fRet = false;

			// Loop over all real DALI sensors
			foreach (IDaliRealSensor daliRealSensor in _liDaliRealSensors)
			{

				// Found?
				if (daliRealSensor.LongAddress == _nLongAddress)
				{

					// Evaluate return value as true
					fRet = true;

					// End of loop
					break;
				}
			}

			// Return return value
			return fRet;
		}

		/// <inheritdoc />
		public int GetDaliBaseSensors(ref List<IDaliBaseSensor> _liDaliBaseSensors,
			bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState)
		{
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

			// Create a new DALI base sensor list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liDaliBaseSensors);

			// Get DALI base sensors from cache
			int nCount = GetDaliBaseSensorsFromCache(ref _liDaliBaseSensors,
				_fnIsSelected, _enAssignmentState);

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

			// return the count of the found DALI base sensors
			return nCount;
		}

		/// <inheritdoc />
		public int GetDaliRealSensors(ref List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Use the overlaod method without filtering
			return GetDaliRealSensors(ref _liDaliRealSensors,
				null, null);
		}

		/// <inheritdoc />
		public int GetDaliRealSensors(ref List<IDaliRealSensor> _liDaliRealSensors,
			bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init retrun value
			int nCount = 0;


			// Create a new real DALI sensor list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liDaliRealSensors);

			// Loop over all real DALI sensors
			foreach (IDaliRealSensor realSensor in GetEnumerableOfDaliRealSensors())
			{

				// Should filter?
				if (IsMatchDaliBaseSensor(realSensor, _fnIsSelected, _enAssignmentState))
				{

					// Matched!
					_liDaliRealSensors.Add(realSensor);

					// Increment the return value
					nCount++;
				}
			}


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);


			// Return the count of the elements in the given real DALI sensors list
			return nCount;
		}

		/// <inheritdoc />
		public int GetDaliRealSensorInstances(ref List<IDaliRealSensorInstance> _liDaliRealSensorInstances,
			bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init retrun value
			int nCount = 0;


			// Create a new real DALI sensor instance list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liDaliRealSensorInstances);

			// Loop over all related real DALI sensor
			foreach (IDaliRealSensor realSensor in GetEnumerableOfDaliRealSensors())
			{

				// Loop over all possible real DALI sensor instances of related real DALI sensors
				foreach (IDaliRealSensorInstance realSensorInstance in realSensor.SensorInstances)
				{

					// Should filter?
					if (IsMatchDaliBaseSensor(realSensorInstance, _fnIsSelected, _enAssignmentState))
					{

						// Matched!
						_liDaliRealSensorInstances.Add(realSensorInstance);

						// Increment the return value
						nCount++;
					}
				}
			}


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);


			// Return the count of the elements in the given real DALI sensor instance list
			return nCount;
		}

		/// <inheritdoc />
		public IDaliRealSensorInstance GetDaliRealSensorInstance(
			byte _bEtsShortAddressOfSensor,
			uint _nInstanceNumberOfAssignedSensorInstance)
		{

			// Stays null when no sensor has the short address or the sensor has no instance with
			// the number.
			IDaliRealSensorInstance daliRealSensorInstance = null;

			// Lets try to get the real DALI sensor match the given address
			IDaliRealSensor daliRealSensor = GetDaliRealSensorFromShortAddress(_bEtsShortAddressOfSensor);
			if (daliRealSensor != null)
			{

				// Lets get the the real DALI sensor instance with the assigned instance number
				daliRealSensorInstance = daliRealSensor.GetDaliRealSensorInstance(_nInstanceNumberOfAssignedSensorInstance);
			}

			// Null means no sensor has the short address or that sensor has no instance with the
			// given number.
			return daliRealSensorInstance;
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensors()
		{
			// Cast throws InvalidCastException while enumerating if the cache holds a base sensor
			// that is not an IDaliRealSensor.
			return GetDaliBaseSensors().Cast<IDaliRealSensor>();
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsMatch(bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState)
		{
			return GetEnumerableOfDaliRealSensors().Where(realSensor => realSensor.IsMatch(_fnIsSelected, _enAssignmentState));
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsOrderByInstanceNumber()
		{
			// The used-number list for free-number allocation comes from this ordering, so the
			// free-number scan sees the numbers sorted.
			return GetEnumerableOfDaliRealSensors().OrderBy(device => device.InstanceNumber);
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsOrderByName()
		{
			return GetEnumerableOfDaliRealSensors().OrderBy(device => device.Name);
		}

		/// <inheritdoc />
		public IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsOrderByShortAddress()
		{
			return GetEnumerableOfDaliRealSensors().OrderBy(device => device.ShortAddress);
		}

		/// <inheritdoc />
		public int GetSelectedDaliRealSensors(ref List<IDaliRealSensor> _liSelectedDaliRealSensors)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init return value
			int nCount = 0;


			// Create a new selected real DALI sensor list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liSelectedDaliRealSensors);

			// Loop over all real DALI sensors
			nCount = GetDaliRealSensors(ref _liSelectedDaliRealSensors, true, null);


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);


			// Return the count of the elements in the selected real DALI sensors list
			return nCount;
		}

		/// <inheritdoc />
		public int GetSelectedDaliRealSensorInstances(ref List<IDaliRealSensorInstance> _liSelectedDaliRealSensorInstances)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init return value
			int nCount = 0;


			// Create a new selected real DALI sensor instance list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liSelectedDaliRealSensorInstances);

			// Loop over all real DALI sensor instances
			nCount = GetDaliRealSensorInstances(ref _liSelectedDaliRealSensorInstances, true, null);

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);


			// Return the count of the elements in the slected real DALI sensor instance list
			return nCount;
		}

		/// <inheritdoc />
		public void DoLoadDaliSensorsFromGateway(
			IDatabaseManager _databaseManager,
			EnumDaliSystem _eDaliSystem,
			IDaliSensorAssignmentManager _daliSensorAssignmentManager,
			IDaliRealSensorManager _daliRealSensorManager,
			bool _fPartialCommissioning)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init the load DALI-2 sensors from gateway worker
			m_loadDaliSensorsFromGatewayWorker.DoLoadDaliRealSensorsFromGateway(
				m_device,
				_databaseManager,
				m_deviceCommunication,
				_eDaliSystem,
				_daliSensorAssignmentManager,
				_daliRealSensorManager,
				_fPartialCommissioning);


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		/// <inheritdoc />
		public void DoLoadRealDaliSensorsFromEtsProject()
		{

			// NOTE:
			// Needs to set the state else we get not the 'Loaded' state event fired and the complete event will not fire
			m_eDaliSensorManagerState = EnumDaliSensorManagerState.Unknown;


			// Do load the DALI-2 sensors (real and virtual DALI-2 sensors) from ETS project
			DoLoadDaliRealSensorsFromEtsProject(m_eDaliSystem);
		}

		/// <inheritdoc />
		public void FilterExistingAndNewDaliRealSensors(List<IDaliRealSensor> _liAllFoundDaliRealSensors,
			int _nNumberOfNewFoundDaliRealSensors,
			ref List<IDaliRealSensor> _liExistingDaliRealSensors,
			ref List<IDaliRealSensor> _liNewDaliRealSensors)
		{

			#region Create or clear

			// Create a new existing real DALI sensor list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liExistingDaliRealSensors);

			// Create a new new real DALI sensor list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liNewDaliRealSensors);


			#endregion Create or clear


			#region Filter

			// Loop over all found real DALI sensors
			foreach (IDaliRealSensor realDaliSensor in _liAllFoundDaliRealSensors)
			{

				// Filter existing and new real DALI sensors
				FilterExistingAndNewDaliRealSensor(realDaliSensor,
					ref _liExistingDaliRealSensors,
					ref _liNewDaliRealSensors);
			}

			#endregion Filter


			#region Add information about not unique long address to log

			// Get count of undetected real DALI sensors ({0}).
			int nCountOfUndetectedControlGear = _liNewDaliRealSensors.Count - _nNumberOfNewFoundDaliRealSensors;

			// Has undetected ({0}) real DALI sensors?
			if (nCountOfUndetectedControlGear > 0)
			{

				// Evaluate message to log
				string sMessage = $"Undetermined real DALI sensors added as new sensor [{nCountOfUndetectedControlGear}]";

				// Add information as warning message
				LogWarningMsg(sMessage);
			}

			#endregion Add information about not unique long address to log
		}

		/// <inheritdoc />
		public void InitNewDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Get next free instance numbers
			List<uint> liNextFreeInstanceNumbers = GetNextFreeInstanceNumbers(_liDaliRealSensors.Count);
			// Indexes the free-number list in step with the sensors; both have the same length
			// because GetNextFreeInstanceNumbers returns exactly Count numbers or throws.
			var iCounter = 0;


			// Loop over all real DALI sensors from parameter
			foreach (IDaliRealSensor realDaliSensor in _liDaliRealSensors)
			{

				// get the next instance number to init the real DALI sensor member WITH
				uint instanceNumber = liNextFreeInstanceNumbers.ElementAt(iCounter);


				// Save the next real DALI sensor number (1 to 64) from next free real DALI sensor numbers
				realDaliSensor.InstanceNumber = instanceNumber;


				#region init default (assigned) name of real DALI sensor

				// Get real DALI sensor name (default format from instance number)
				string sName = HelperSensorsViews.GetDaliRealSensorNameFromInstanceNumber(instanceNumber);

				// Let us set the assigned name to real DALI sensor name (default format from instance number)
				realDaliSensor.Name = sName;

				// Let us set the assigned name to real DALI sensor name (default format from instance number))
				realDaliSensor.AssignedName = sName;

				#endregion init default (assigned) name of real DALI sensor


				// Loop over all possible real DALI sensor instances from real DALI sensor
				foreach (IDaliRealSensorInstance realDaliSensorInstance in realDaliSensor.SensorInstances)
				{

					// Inits a new real DALI sensor instance
					InitNewDaliRealSensorInstance(realDaliSensorInstance);
				}

				// Increment the counter
				iCounter++;
			}
		}

		/// <inheritdoc />
		public void InitNewDaliRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
		{

			// Get real DALI sensor instance name (default format from instance number)
			string sName = HelperSensorsViews.DaliRealSensorInstanceName(_daliRealSensorInstance);

			// Let us set the name to real DALI sensor instance name (default format)
			((IDaliBaseSensor)_daliRealSensorInstance).Name = sName;
		}

		/// <inheritdoc />
		public bool CanRemoveAllSelectedDaliRealSensors()
		{

			// Init return value
			bool fRet = false;

			// Count the number of selected real DALI sensors
			int nCountSelected = CountSelectedDaliRealSensors();

			// Any real DALI sensor selected?
			if (nCountSelected > 0)
			{

				// Get the list of selected and NOT assigned real DALI sensors
				List<IDaliRealSensor> liDaliRealSensors = new List<IDaliRealSensor>();
				// Counting selected-and-not-assigned against all selected means removal is allowed
				// only if no selected sensor is still assigned; one assigned sensor blocks the
				// whole set.
				int nCountSelectedAndNotAssigned = GetSelectedNotAssignedDaliRealSensors(ref liDaliRealSensors);

				// Can we remove all selected DALI real sensors. This is the case when the number of selected DALI real sensor
				// match the number of real DALI sensor selected and NOT assigned
				if (nCountSelected == nCountSelectedAndNotAssigned)
				{

					// Yes, we can remove all!
					fRet = true;
				}
			}

			// Return the result
			return fRet;
		}

		/// <inheritdoc />
		public void RemoveAllDaliRealSensors()
		{

			#region Create and fill

			// Create a new real DALI sensors list
			List<IDaliRealSensor> liDaliRealSensors = new List<IDaliRealSensor>();

			// Get DALI real sensors
			GetDaliRealSensors(ref liDaliRealSensors);

			// Count of all real DALI sensors
			int nCount = liDaliRealSensors.Count;

			#endregion Create and fill


			#region Remove the selected DALI real sensors, which NOT assigned

			// Remove
			int nCountOfRemoved = RemoveNotAssignedDaliRealSensors(liDaliRealSensors);

			// Should be the same coutn of selected real DALI sensors as the count of removed ones
			if (nCount != nCountOfRemoved)
			{

				// The information related all real DALI sensors can NOT removed (Check assignments)
				throw new System.Exception("Error: Couldn't remove all DALI-2 sensors (Check assignments!)");
			}

			#endregion Remove the selected DALI real sensors, which NOT assigned
		}

		/// <inheritdoc />
		public int RemoveAllSelectedNotAssignedDaliRealSensors()
		{

			#region Create and fill

			// Create a new DALI real sensor list
			List<IDaliRealSensor> liSelectedNotAssignedDaliRealSensors = new List<IDaliRealSensor>();

			// Get selected and NOT assigned DALI real sensors
			GetSelectedNotAssignedDaliRealSensors(ref liSelectedNotAssignedDaliRealSensors);

			#endregion Create and fill


			#region Remove all selected and NOT assigned DALI real sensors

			// Remove the selected DALI real sensors, which NOT assigned
			return RemoveNotAssignedDaliRealSensors(liSelectedNotAssignedDaliRealSensors);

			#endregion Remove all selected and NOT assigned DALI real sensors
		}

		/// <inheritdoc />
		public bool RemoveNotAssignedDaliRealSensor(IDaliRealSensor _daliRealSensor)
		{

			// Still assigned?
			if (_daliRealSensor.HasAssignedRealSensorInstance)
			{

				// Return as NOT removed
				return false;
			}

			// Remove DALI sensor from cache
			RemoveDaliRealSensorFromCacheAndUnregisterPropertyChangedEvent(_daliRealSensor);

			// Return as removed
			return true;
		}

		/// <inheritdoc />
		public int RemoveNotAssignedDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Counts only sensors that had no assigned instance and were actually found in the
			// cache; callers compare this with the list length to detect partial removal.
			int nCount = 0;

			// Remove the selected DALI sensors, which NOT assigned
			foreach (IDaliRealSensor daliRealSensor in _liDaliRealSensors)
			{

				// NOT still assigned?
				if (RemoveNotAssignedDaliRealSensor(daliRealSensor))
				{

					// Remove succeeded!
					nCount++;
				}
			}

			return nCount;
		}

		/// <inheritdoc />
		public string RenameDaliRealSensor(IDaliRealSensor _daliRealSensor, string _sName)
		{

			#region Check arguments

			if (_daliRealSensor == null)
			{
				throw new System.ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealSensor)}' must not be 'null']");
			}

			#endregion Check arguments

			string sName;

			// With the projected-name format on, the user edits AssignedName; otherwise Name. Both
			// paths truncate to the byte limit that the device parameters give for this sensor's
			// instance number.
			if (UseProjectedName)
			{
				sName = RenameDaliRealSensorAssignedName(_daliRealSensor, _sName);
			}
			else
			{
				sName = RenameDaliRealSensorName(_daliRealSensor, _sName);
			}

			return sName;
		}

		/// <inheritdoc />
		public void SaveDaliRealSensor(IDaliRealSensor _realSensor)
		{

			#region String concatenation for logging

			// Function call string concatenation for logging
			string sFunctionCallString = $"\"{_realSensor.Name}\"";

			#endregion String concatenation for logging


			// Debug function call
			LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sFunctionCallString);


			// Save the given real DALI sensor to database
			m_databaseManager.SaveDaliRealSensorToDatabase(m_eDaliSystem, _realSensor);
		}

		/// <inheritdoc />
		public void SaveDaliRealSensorInstance(IDaliRealSensorInstance _realSensorInstance)
		{

			#region String concatenation for logging

			// Function call string concatenation for logging
			string sFunctionCallString = $"\"{_realSensorInstance.Name}\"";

			#endregion String concatenation for logging


			// Debug function call
			LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sFunctionCallString);


			// Save the given real DALI sensor instance to database
			m_databaseManager.SaveDaliRealSensorInstanceToDatabase(m_eDaliSystem, _realSensorInstance);
		}

		/// <inheritdoc />
		public void UpdateAssignmentStateOfAllDaliRealSensors()
		{

			// Loop over all real DALI sensors
			foreach (IDaliRealSensor realSensor in GetEnumerableOfDaliRealSensors())
			{

				// Update real sensors assignment state
				realSensor.UpdateAssignmentState();
			}
		}

		/// <summary>
		/// Dispose all resources that this instance may use, but should also use <c>GC.SuppressFinalize(this);</c> in overriden version.
		/// </summary>
		/// <param name="_fDisposing">A signal, whether its called directly or by the GC</param>
		#pragma warning disable CC0091, CCN0017
		protected override void Dispose(bool _fDisposing)
		{

			#region checking signals

			// Already disposed?
			if (Disposed)
			{
				// We can return the call, because we have already executed the dispose method once!
				return;
			}

			// Disposing?
			if (_fDisposing)
			{

				// Dispose all things owned by reference or not supporting a dispose method
				DisposeWorker();


				#region Unregister event handler of device communication

				// Init may never have run, so the communication object can still be null here.
				if (m_deviceCommunication != null)
				{
					UnregisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
				}
				#endregion Unregister event handler of device communication
			}

			#endregion checking signals

			// Call the base class
			base.Dispose(_fDisposing);
		}
		#pragma warning restore CC0091, CCN0017

		#endregion public Methods


		#region privat Methods

		/// <summary>
		/// Dispose all resources of workers (this instance) might use.
		/// </summary>
		private void DisposeWorker()
		{

			#region Unregister event handlers

			// Load DALI sensors from gateway worker registered?
			if (m_loadDaliSensorsFromGatewayWorker != null)
			{

				// Unregister event handlers of worker
				UnregisterEventHandlerOfLoadDaliSensorsFromGatewayWorker(m_loadDaliSensorsFromGatewayWorker);

				// Dispose resources of worker
				m_loadDaliSensorsFromGatewayWorker.Dispose();
				// Clearing the field makes DisposeWorker safe to repeat and makes the
				// null-conditional cancel calls no-ops.
				m_loadDaliSensorsFromGatewayWorker = null;
			}

			// Load real DALI sensors from ETS project worker registered?
			if (m_loadDaliRealSensorsFromEtsProjectWorker != null)
			{

				// Unregister event handlers of worker
				UnregisterEventHandlerOfLoadDaliRealSensorsFromEtsProjectWorker(m_loadDaliRealSensorsFromEtsProjectWorker);

				// Dispose resources of worker
				m_loadDaliRealSensorsFromEtsProjectWorker.Dispose();
				// Same reasoning as for the gateway worker above.
				m_loadDaliRealSensorsFromEtsProjectWorker = null;
			}

			#endregion Unregister event handlers
		}

		/// <summary>
		/// Gets the information, whether any worker is busy or not.
		/// </summary>
		/// <returns>Returns <c>TRUE</c> if any worker is busy, otherwise <c>FALSE</c>.</returns>
		private bool GetIsWorkerBusy()
		{
			// Return the result
			return IsLoadDaliSensorsFromGatewayWorkerBusy() || IsLoadDaliSensorsFromEtsProjectWorkerBusy();
		}

		/// <summary>
		/// Inits the load DALI sensors from gateway worker (background thread).
		/// </summary>
		private void InitLoadDaliSensorsFromGatewayWorker()
		{

			// Was already created?
			if (m_loadDaliSensorsFromGatewayWorker != null)
			{

				// We can return the call, because we have already executed the init method once!
				return;
			}


			// Create worker to load DALI-2 sensors from gateway worker
			m_loadDaliSensorsFromGatewayWorker = new LoadDaliRealSensorsFromGatewayWorker(m_log);


			// Register event handlers of worker
			RegisterEventHandlerOfLoadDaliSensorsFromGatewayWorker(m_loadDaliSensorsFromGatewayWorker);
		}

		/// <summary>
		/// Inits the load DALI real sensors from ETS project worker (background thread).
		/// </summary>
		private void InitLoadDaliSensorsFromEtsProjectWorker()
		{

			// Was already created?
			if (m_loadDaliRealSensorsFromEtsProjectWorker != null)
			{

				// We can return the call, because we have already executed the init method once!
				return;
			}


			// Create worker to load real DALI sensors from ETS project worker
			m_loadDaliRealSensorsFromEtsProjectWorker = new LoadDaliRealSensorsFromEtsProjectWorker(m_log);


			// Register event handlers of worker
			RegisterEventHandlerOfLoadDaliRealSensorsFromEtsProjectWorker(m_loadDaliRealSensorsFromEtsProjectWorker);
		}

		/// <summary>
		/// Registers the event handler of device communication.
		/// </summary>
		/// <param name="_deviceCommunication">The associated device communication</param>
		private void RegisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
		{

			// Not given?
			if (_deviceCommunication == null)
			{
				// Passing null is tolerated so callers need no check of their own.
				return;
			}


			// Unregister event handler of device communication (prevent registering multiple times)
			UnregisterEventHandlerOfDeviceCommunication(_deviceCommunication);


			#region Register event handler of device communication

			// Register event handler of device communication
			_deviceCommunication.GatewayFunctions.GetDaliSystem(m_eDaliSystem).InvalidProjectDeviceIdDetected += OnGatewayFunctionsDaliSystem_InvalidProjectDeviceIdDetected;

			#endregion Register event handler of device communication
		}

		/// <summary>
		/// Unregisters the event handler of device communication.
		/// <para />NOTE: Call with NULL to prevent multiple registration while registration sequence.
		/// </summary>
		/// <param name="_deviceCommunication">The associated device communication</param>
		private void UnregisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
		{

			// Not given?
			if (_deviceCommunication == null)
			{
				// Removing first in Register keeps one subscription even after repeated
				// registration, because removing a handler that is not attached does nothing.
				return;
			}


			#region Unregister event handler of device communication

			// Unregister event handler of device communication
			_deviceCommunication.GatewayFunctions.GetDaliSystem(m_eDaliSystem).InvalidProjectDeviceIdDetected -= OnGatewayFunctionsDaliSystem_InvalidProjectDeviceIdDetected;

			#endregion Unregister event handler of device communication
		}

		/// <summary>
		/// Registers the event handler of load DALI real sensors from gateway worker (background thread based).
		/// </summary>
		/// <param name="_loadDaliSensorsFromGatewayWorker">The load DALI-2 real sensors from gateway worker (background thread based)</param>
		private void RegisterEventHandlerOfLoadDaliSensorsFromGatewayWorker(ILoadDaliRealSensorsFromGatewayWorker _loadDaliSensorsFromGatewayWorker)
		{

			// Not given?
			if (_loadDaliSensorsFromGatewayWorker == null)
			{
				// Registering a null worker does nothing.
				return;
			}


			// Unregister event handler of load DALI-2 real sensors from gateway worker (prevent registering multiple times)
			UnregisterEventHandlerOfLoadDaliSensorsFromGatewayWorker(_loadDaliSensorsFromGatewayWorker);


			#region Register event handler of load DALI-2 real sensors from gateway worker

			// Register event handler of load DALI-2 real sensors from gateway worker
			_loadDaliSensorsFromGatewayWorker.CompleteEvent += OnLoadDaliSensorsFromGatewayWorker_CompleteEvent;

			// Register event handler of load DALI-2 real sensors from gateway worker
			_loadDaliSensorsFromGatewayWorker.ProgressChangedEvent += OnLoadDaliSensorsFromGatewayWorker_ProgressChangedEvent;

			// Register event handler of load DALI-2 real sensors from gateway worker
			_loadDaliSensorsFromGatewayWorker.DebugMessageEvent += OnDebugMessageEvent;

			#endregion Register event handler of load DALI-2 real sensors from gateway worker
		}

		/// <summary>
		/// Unregisters the event handler of load DALI real sensors from gateway worker (background thread based).
		/// <para />NOTE: Call with NULL to prevent multiple registration while registration sequence.
		/// </summary>
		/// <param name="_loadDaliSensorsFromGatewayWorker">The load DALI real sensors from gateway worker (background thread based)</param>
		private void UnregisterEventHandlerOfLoadDaliSensorsFromGatewayWorker(ILoadDaliRealSensorsFromGatewayWorker _loadDaliSensorsFromGatewayWorker)
		{

			// Not given?
			if (_loadDaliSensorsFromGatewayWorker == null)
			{
				// Unregistering a null worker does nothing.
				return;
			}


			#region Unregister event handler of load DALI real sensors from gateway worker

			// Unregister event handler of load DALI real sensors from gateway worker
			_loadDaliSensorsFromGatewayWorker.CompleteEvent -= OnLoadDaliSensorsFromGatewayWorker_CompleteEvent;

			// Unregister event handler of load DALI real sensors from gateway worker
			_loadDaliSensorsFromGatewayWorker.ProgressChangedEvent -= OnLoadDaliSensorsFromGatewayWorker_ProgressChangedEvent;

			// Unregister event handler of load DALI real sensors from gateway worker
			_loadDaliSensorsFromGatewayWorker.DebugMessageEvent -= OnDebugMessageEvent;

			#endregion Unregister event handler of load DALI real sensors from gateway worker
		}

		/// <summary>
		/// Registers the event handler of load DALI real sensors from ETS project worker (background thread based).
		/// </summary>
		/// <param name="_loadDaliRealSensorsFromEtsProjectWorker">The load DALI real sensors from ETS project worker (background thread based)</param>
		private void RegisterEventHandlerOfLoadDaliRealSensorsFromEtsProjectWorker(ILoadDaliRealSensorsFromEtsProjectWorker _loadDaliRealSensorsFromEtsProjectWorker)
		{

			// Not given?
			if (_loadDaliRealSensorsFromEtsProjectWorker == null)
			{
				// Registering a null worker does nothing.
				return;
			}


			// Unregister event handler of load DALI real sensors from ETS project worker (prevent registering multiple times)
			UnregisterEventHandlerOfLoadDaliRealSensorsFromEtsProjectWorker(_loadDaliRealSensorsFromEtsProjectWorker);


			#region Register event handler of load DALI real sensors from ETS project worker

			// Register event handler of load DALI real sensors from ETS project worker
			_loadDaliRealSensorsFromEtsProjectWorker.CompleteEvent += OnLoadDaliRealSensorsFromEtsProjectCompleteEvent;

			// Register event handler of load DALI real sensors from ETS project worker
			_loadDaliRealSensorsFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliRealSensorsFromEtsProjectProgressChangedEvent;

			// Register event handler of ILoadDaliRealSensorsFromEtsProjectWorker
			_loadDaliRealSensorsFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;

			#endregion Register event handler of load DALI real sensors from ETS project worker
		}

		/// <summary>
		/// Unregisters the load DALI real sensors from ETS project worker (background thread based).
		/// <para />NOTE: Call with NULL to prevent multiple registration while registration sequence.
		/// </summary>
		/// <param name="_loadDaliRealSensorsFromEtsProjectWorker">The load DALI real sensors from ETS project worker (background thread based)</param>
		private void UnregisterEventHandlerOfLoadDaliRealSensorsFromEtsProjectWorker(ILoadDaliRealSensorsFromEtsProjectWorker _loadDaliRealSensorsFromEtsProjectWorker)
		{

			// Not given?
			if (_loadDaliRealSensorsFromEtsProjectWorker == null)
			{
				// Unregistering a null worker does nothing.
				return;
			}


			#region Unregister event handler of load DALI real sensors from ETS project worker

			// Unregister event handler of load DALI real sensors from ETS project worker
			_loadDaliRealSensorsFromEtsProjectWorker.CompleteEvent -= OnLoadDaliRealSensorsFromEtsProjectCompleteEvent;

			// Unregister event handler of load DALI real sensors from ETS project worker
			_loadDaliRealSensorsFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliRealSensorsFromEtsProjectProgressChangedEvent;

			// Unregister event handler of ILoadDaliRealSensorsFromEtsProjectWorker
			_loadDaliRealSensorsFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;

			#endregion Unregister event handler of load DALI real sensors from ETS project worker
		}

		/// <summary>
		/// Gets the information, whether is given real DALI sensor list contains a real DALI sensor with the parameter given long address.
		/// </summary>
		/// <param name="_nLongAddress">The long address, which should check for existance</param>
		/// <returns>Returns <c>TRUE</c> if the real DALI sensor has already a real DALI sensor with the same long address, otherwise <c>FALSE</c>.</returns>
		private bool HasRealSensorWithLongAddress(uint _nLongAddress)
		{

			// Return the result
			return HasRealSensorWithLongAddress(_nLongAddress, GetEnumerableOfDaliRealSensors());
		}

		/// <summary>
		/// Gets the DALI real sensors from cache. The sensors of given list will be cleared of its preceding contents first.
		/// </summary>
		/// <param name="_liDaliRealSensors">The real DALI sensor list</param>
		/// <param name="_fnIsSelected">The is selected filter to predict the collection of items (default: <c>NULL</c>)</param>
		/// <param name="_enAssignmentState">The assignment state filter to predict the collection of items (default: <c>NULL</c>)</param>
		/// <returns>The count of DALI real sensors found in DALI sensor manager</returns>
		private int GetDaliRealSensorsFromCache(ref List<IDaliRealSensor> _liDaliRealSensors,
			bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState)
		{

			// Filtering matches GetDaliRealSensors: a null filter value matches everything for
			// that criterion.
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Init retrun value
			int nCount = 0;


			// Create a new real DALI sensor list, or clear the given one of any content
			CSHelper.CreateOrClearList(ref _liDaliRealSensors);

			// Loop over all real DALI sensors
			foreach (IDaliRealSensor realSensor in GetEnumerableOfDaliRealSensors())
			{

				// Should filter?
				if (IsMatchDaliBaseSensor(realSensor, _fnIsSelected, _enAssignmentState))
				{

					// Matched!
					_liDaliRealSensors.Add(realSensor);

					// Increment the return value
					nCount++;
				}
			}


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);


			// Return the count of the real DALI sensors found by cache
			return nCount;
		}

		/// <summary>
		/// Do load DALI real sensors from ETS project of given ETS project (background thread).
		/// </summary>
		/// <param name="_eDaliSystem">The evaluated DALI system (DALI system 1 or DALI system 2)</param>
		private void DoLoadDaliRealSensorsFromEtsProject(EnumDaliSystem _eDaliSystem)
		{

			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


			// Create worker argument
			var loadDaliRealSensorsFromEtsProjectWorkerArgs = new LoadDaliRealSensorsFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);

			// Do load real DALI sensors from ETS project (background thread)
			m_loadDaliRealSensorsFromEtsProjectWorker.DoLoadDaliRealSensorsFromEtsProjectAsync(loadDaliRealSensorsFromEtsProjectWorkerArgs);


			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		/// <summary>
		/// EventHandler for CompleteEvent of LoadDaliSensorsFromGatewayWorker.
		/// 
		///  LoadDaliSensorsFromGatewayCompleteEvent -> LoadDaliSensorsFromGatewayCompleteEvent
		/// </summary>
		/// <param name="sender">Source unknown</param>
		/// <param name="e">Contains event data.</param>
		protected void OnLoadDaliSensorsFromGatewayWorker_CompleteEvent(object sender, RunWorkerCompletedEventArgs e)
		{

			#region Forward event and its event args

			// Gateway results are passed on unchanged. Unlike the project load, the state is not
			// checked and the cache is not filled here.
			FireLoadDaliSensorsFromGatewayCompleteEvent(e);
			#endregion Forward event and its event args
		}

		/// <summary>
		/// Progress events are forwarded as is and do not change the manager state.
		/// </summary>
		protected void OnLoadDaliSensorsFromGatewayWorker_ProgressChangedEvent(object sender, ProgressChangedEventArgs e)
		{

			#region Forward event and its event args

			// The event args instance is passed on unchanged, so subscribers see the worker's own
			// progress percentage and user state.
			FireLoadDaliSensorsFromGatewayProgressChangedEvent(e);
			#endregion Forward event and its event args
		}

		/// <summary>
		/// EventHandler for CompleteEvent of LoadDaliRealSensorsFromEtsProjectWorker.
		/// </summary>
		/// <param name="sender">Source unknown</param>
		/// <param name="e">Contains event data.</param>
		private void OnLoadDaliRealSensorsFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
		{

			#region Error / Cancelled

			// Error?
			if (e.Error != null)
			{

				// The DALI sensor manager is in state 'Unkown' now
				m_eDaliSensorManagerState = EnumDaliSensorManagerState.Unknown;
			}

			// Cancelled?
			else if (e.Cancelled)
			{

				// The DALI sensor manager is in state 'Unkown' now
				m_eDaliSensorManagerState = EnumDaliSensorManagerState.Unknown;
			}
			#endregion Error / Cancelled

			// Ok, no error!
			else
			{

				// Get the result of this worker
				LoadDaliRealSensorsFromEtsProjectWorkerResult loadDaliRealSensorsFromEtsProjectWorkerResult = e.Result as LoadDaliRealSensorsFromEtsProjectWorkerResult;

				// Load real DALI sensors done!
				string sMessage = $"Real DALI-2 sensors loaded [{loadDaliRealSensorsFromEtsProjectWorkerResult.DaliRealSensors.Count}]:";

				// add debug info
				LogInfoMsg(sMessage);

				// The per-sensor listing is built only when debug logging is on, so a large
				// project costs nothing extra at other log levels.
				if (m_log.IsDebugEnabled)
				{

					// Loop over all laoded real DALI sensors
					foreach (IDaliRealSensor realDaliSensor in loadDaliRealSensorsFromEtsProjectWorkerResult.DaliRealSensors)
					{
						#region log

						// SA is printed as two hex digits and LA as six, e.g. short address 5 and
						// long address 0x12AB34 give "SA: 0x05, LA: 0x12AB34".
						LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, Assign.State: {4}",
							realDaliSensor.InstanceNumber,
							realDaliSensor.Name,
							realDaliSensor.ShortAddress,
							realDaliSensor.LongAddress,
							realDaliSensor.AssignmentState.ToString());

						#endregion log
					}

					// Debug info end
					ShowDebugMsgNewLine();
				}


				// Fill DALI sensors cache with DALI sensors from real DALI sensors list and register all property
				// changed events 
				FillDaliSensorsCacheWithDaliSensorsFromListAndRegisterPropertyChangedEventForDaliRealSensors(
					loadDaliRealSensorsFromEtsProjectWorkerResult.DaliRealSensors);
			}

			// Fire complete event
			if (m_eDaliSensorManagerState == EnumDaliSensorManagerState.Loaded)
			{
				// The complete event is forwarded only when the state ended as Loaded. Error and
				// cancel leave it Unknown, so subscribers get no completion for those runs. A run
				// whose progress handler set Loading and whose result was never filled into the
				// cache also gets none.
				FireLoadDaliSensorsFromEtsProjectCompleteEvent(e);
			}
		}

		/// <summary>
		/// EventHandler for ProgressChangedEvent of LoadDaliRealSensorsFromEtsProjectWorker.
		/// </summary>
		/// <param name="sender">Source unknown</param>
		/// <param name="e">Contains event data.</param>
		private void OnLoadDaliRealSensorsFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
		{

			// Is currently loaded
			m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loading;


			#region Forward event and its event args

			// Progress is forwarded after the state is set to Loading, so handlers see Loading.
			FireLoadDaliSensorsFromEtsProjectProgressChangedEvent(e);
			#endregion Forward event and its event args
		}

		/// <summary>
		/// Adds the DALI sensors from list to cache and registers the property changed events for all DALI real sensors.
		/// </summary>
		/// <param name="_liDaliRealSensors">The list of all DALI real sensors</param>
		private void AddDaliSensorsFromListToCacheAndRegisterPropertyChangedEventForDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Currently loaded anything?
			m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loading;


			// Add real sensors from the list to the DALI sensors cache
			m_daliSensorsCache.AddDaliRealSensorsFromListToCache(_liDaliRealSensors);

			// Register property changed events for real sensors for this list
			RegisterPropertyChangedEventForDaliRealSensors(_liDaliRealSensors);


			// Is all loaded
			m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loaded;
		}

		/// <summary>
		/// Fills the DALI sensors cache with DALI sensors from list and registers the property changed event for all DALI real sensors.
		/// </summary>
		/// <param name="_liDaliRealSensors">The list of all DALI real sensors</param>
		private void FillDaliSensorsCacheWithDaliSensorsFromListAndRegisterPropertyChangedEventForDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Currently loaded anything?
			m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loading;


			#region Unregister Events, before clear of previous real DALI sensors in cache 

			// Unregister the property changed events for real sensors of internal cache
			UnregisterPropertyChangedEventForDaliRealSensors(m_daliSensorsCache.GetDaliRealSensors());

			#endregion Unregister Events, before clear of previous real DALI sensors in cache

			// Fill the DALI sensors cache with DALI sensors from real DALI sensors list
			m_daliSensorsCache.FillDaliSensorsCacheWithDaliSensorsFromList(_liDaliRealSensors);

			#region Register Events, after fill of current real DALI sensors in cache 

			// Register property changed events for real sensors of internal cache
			RegisterPropertyChangedEventForDaliRealSensors(m_daliSensorsCache.GetDaliRealSensors());

			#endregion Register Events, after fill of current real DALI sensors in cache 


			// Is all loaded
			m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loaded;
		}

		/// <summary>
		/// Removes the DALI real sensor from cache and unregisters the property changed event for this DALI real sensor.
		/// </summary>
		/// <param name="_realSensor">The real DALI sensor</param>
		/// <returns>Returns <c>TRUE</c> if removing was succeed otherwise <c>FALSE<c>.</returns>
		private bool RemoveDaliRealSensorFromCacheAndUnregisterPropertyChangedEvent(IDaliRealSensor _realSensor)
		{

			// Remove the real sensors from cache
			bool fRet = m_daliSensorsCache.RemoveDaliSensor(_realSensor);

			// Remove succeed?
			if (fRet)
			{

				// Unsubscribe property changed event for the given DALI real sensor
				UnregisterPropertyChangedEventForDaliRealSensor(_realSensor);


				#region Update database, reset everything on removing

				// Reset short address while removing
				_realSensor.ShortAddress = 0;

				// Save to database with new assigned name
				SaveDaliRealSensor(_realSensor);

				#endregion Update database, reset everything on removing
			}

			// Return the result
			return fRet;
		}

		/// <summary>
		/// Registers the property changed events for all <see cref="IDaliRealSensor"/>s of the given list.
		/// </summary>
		/// <param name="_liDaliRealSensors">The real DALI sensor list</param>
		private void RegisterPropertyChangedEventForDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Loop over all DALI real sensors to register the property changed event on
			foreach (IDaliRealSensor daliRealSensor in _liDaliRealSensors)
			{

				// Registers the property changed event for for all DALI real sensor instances of the given list.
				RegisterPropertyChangedEventForDaliRealSensor(daliRealSensor);
			}
		}

		/// <summary>
		/// Unregisters the property changed events for all <see cref="IDaliRealSensor"/>s of the given list.
		/// </summary>
		/// <param name="_liDaliRealSensors">The real DALI sensor list</param>
		private void UnregisterPropertyChangedEventForDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors)
		{

			// Loop over all DALI real sensors to register the property changed event on
			foreach (IDaliRealSensor daliRealSensor in _liDaliRealSensors)
			{

				// Register the property changed event for for all DALI real sensor instances of the given list.
				UnregisterPropertyChangedEventForDaliRealSensor(daliRealSensor);
			}
		}

		/// <summary>
		/// Registers the property changed events for all <see cref="IDaliRealSensorInstance"/>s of the given list.
		/// </summary>
		/// <param name="_liDaliRealSensorInstances">The real DALI sensor instance list</param>
		private void RegisterPropertyChangedEventForDaliRealSensorInstances(List<IDaliRealSensorInstance> _liDaliRealSensorInstances)
		{

			// Loop over all real DALI sensor instances to register the property changed event on
			foreach (IDaliRealSensorInstance daliRealSensorInstance in _liDaliRealSensorInstances)
			{

				// Registers the property changed event for for all DALI real sensor instances of the given list.
				RegisterPropertyChangedEventForDaliRealSensorInstance(daliRealSensorInstance);
			}
		}

		/// <summary>
		/// Unregisters the property changed events for all <see cref="IDaliRealSensorInstance"/>s of the given list.
		/// </summary>
		/// <param name="_liDaliRealSensorInstances">The real DALI sensor instance list</param>
		private void UnregisterPropertyChangedEventForDaliRealSensorInstances(List<IDaliRealSensorInstance> _liDaliRealSensorInstances)
		{

			// Loop over all real DALI sensor instances to register the property changed event on
			foreach (IDaliRealSensorInstance daliRealSensorInstance in _liDaliRealSensorInstances)
			{

				// Registers the property changed event for for all DALI real sensor instances of the given list.
				UnregisterPropertyChangedEventForDaliRealSensorInstance(daliRealSensorInstance);
			}
		}

		/// <summary>
		/// Registers the property changed events for for all DALI real sensor instances of the given list.
		/// </summary>
		/// <param name="_realSensor">The real DALI sensor</param>
		private void RegisterPropertyChangedEventForDaliRealSensor(IDaliRealSensor _realSensor)
		{

			// To prevent double registering, unregister first the event here
			UnregisterPropertyChangedEventForDaliRealSensor(_realSensor);


			// Register real DALI sensor instance changed event
			_realSensor.PropertyChanged += OnDaliRealSensor_PropertyChanged;


			// Registers the property changed event for for all DALI real sensor instances of the given list.
			RegisterPropertyChangedEventForDaliRealSensorInstances(_realSensor.SensorInstances);
		}

		/// <summary>
		/// Unregisters the property changed event for for all DALI real sensor instances of the given list.
		/// </summary>
		/// <param name="_realSensor">The real DALI sensor</param>
		private void UnregisterPropertyChangedEventForDaliRealSensor(IDaliRealSensor _realSensor)
		{

			// Unregister real DALI sensor instance changed event
			_realSensor.PropertyChanged -= OnDaliRealSensor_PropertyChanged;


			// UnRegisters the property changed event for for all DALI real sensor instances of the given list.
			UnregisterPropertyChangedEventForDaliRealSensorInstances(_realSensor.SensorInstances);
		}

		/// <summary>
		/// Registers the property changed event for for the given DALI real sensor instance.
		/// </summary>
		/// <param name="_realSensorInstance">The real DALI sensor instance</param>
		private void RegisterPropertyChangedEventForDaliRealSensorInstance(IDaliRealSensorInstance _realSensorInstance)
		{

			// To prevent double registering, unregister first the event here
			UnregisterPropertyChangedEventForDaliRealSensorInstance(_realSensorInstance);


			// Register real DALI sensor instance changed event
			_realSensorInstance.PropertyChanged += OnDaliRealSensorInstance_PropertyChanged;
		}

		/// <summary>
		/// Unregisters the property changed event for for the given DALI real sensor instance.
		/// </summary>
		/// <param name="_realSensorInstance">The real DALI sensor instance</param>
		private void UnregisterPropertyChangedEventForDaliRealSensorInstance(IDaliRealSensorInstance _realSensorInstance)
		{

			// Unregister real DALI sensor instance changed event
			_realSensorInstance.PropertyChanged -= OnDaliRealSensorInstance_PropertyChanged;
		}

		/// <summary>
		/// Filters the existing and new DALI real sensors (The name of this method was changed from 'FilterValidAndInvalidAddresses()').
		/// </summary>
		/// <param name="_foundDaliRealSensor">The maybe existing DALI real sensor we want to filter</param>
		/// <param name="_liExistingDaliRealSensors">IN-OUT: List of existing DALI real sensors</param>
		/// <param name="_liNewDaliRealSensors">IN-OUT: List of new DALI real sensors</param>
		private void FilterExistingAndNewDaliRealSensor(IDaliRealSensor _foundDaliRealSensor,
			ref List<IDaliRealSensor> _liExistingDaliRealSensors,
			ref List<IDaliRealSensor> _liNewDaliRealSensors)
		{

			// The long address is the identity used to tell a found sensor from a cached one. A
			// found sensor whose long address matches any cached sensor counts as existing, so two
			// found sensors with equal long addresses land in the same list.
			uint nLongAddress = _foundDaliRealSensor.LongAddress;

			#region Unique long address!

			// Found an already existing real DALI sensor?
			if (HasRealSensorWithLongAddress(nLongAddress))
			{

				// Add it to the existing DALI real sensors, because the value of its long address already exists
				_liExistingDaliRealSensors.Add(_foundDaliRealSensor);
			}

			#endregion Unique long address!

			#region Real DALI sensor not found by given long address!

			else
			{

				// Add it to the new found real DALI sensors
				_liNewDaliRealSensors.Add(_foundDaliRealSensor);
			}
			#endregion Real DALI sensor not found by given long address!
		}

		/// <summary>
		/// Gets the next (more than one) <b>free</b> DALI real sensor numbers.
		/// </summary>
		/// <param name="_nCount">The count of the in-use-numbers to evaluate</param>
		/// <returns>One (or more) free DALI real sensor numbers (1 to 64) from index '1'</returns>
		private List<uint> GetNextFreeInstanceNumbers(int _nCount)
		{

			#region Local members

			// Init retrun value
			List<uint> liNextFreeInstanceNumbers = new List<uint>();

			// Get in-use-list
			List<uint> liSortedUsedInstanceNumbers = GetSortedUsedInstanceNumbers();

			#endregion Local members


			#region Get next free real DALI sensor numbers

			#region There is a free number!

			// Is there any free number (length of in-use-list + count of free numbers needed lower of maximum '64')?
			if (liSortedUsedInstanceNumbers.Count + _nCount <= 64)
			{

				#region Guranteed max. 64 loops!

				// Loop over all 64 available DALI real sensor numbers
				for (uint i = 1; i <= 64; i++)
				{

					#region Number NOT found in in-use-list!

					// Is the number not in use?
					if (liSortedUsedInstanceNumbers.Contains(i) == false)
					{

						// Add number to return value
						liNextFreeInstanceNumbers.Add(i);


						// Got the number of needed free numbers?
						if (liNextFreeInstanceNumbers.Count == _nCount)
						{

							// End of loop!
							break;
						}
					}

					#endregion Number NOT found in in-use-list!
				}

				#endregion Guranteed max. 64 loops!
			}

			#endregion There is a free number!

			#endregion Get next free real DALI sensor numbers


			#region No free number!

			// Found less free numbers than needed?
			if (liNextFreeInstanceNumbers.Count < _nCount)
			{
				#region Done!

				// No free number found! Log this
				string sErrorText = $"Overflow. [To many instance numbers]";
				// This is reached both when the pre-check fails and when the 1..64 scan finds
				// fewer free numbers than requested. Example: 60 numbers used and 5 requested
				// gives 65 > 64, so nothing is handed out and the exception is thrown.
				LogErrorMsg(sErrorText);

				// And throw exception
				throw new System.OverflowException(sErrorText);

				#endregion Done!
			}

			#endregion No free number!


			// Return the next required free numbers
			return liNextFreeInstanceNumbers;
		}

		/// <summary>
		/// Gets the 'InUse'-list of all 'InstanceNumber's of known (loaded) <see cref="IDaliRealSensor"/>s.
		/// </summary>
		/// <returns>Returns the 'InUse'-list of all 'InstanceNumber's of known (loaded) <see cref="IDaliRealSensor"/>s</returns>
		private List<uint> GetSortedUsedInstanceNumbers()
		{

			#region Local members

			// Init return value
			List<uint> liUsedInstanceNumbers = new List<uint>();

			#endregion Local members


			// Loop over all real DALI sensors, which are are load
			foreach (IDaliRealSensor realDaliSensor in GetEnumerableOfDaliRealSensorsOrderByInstanceNumber())
			{

				// just add its instance number
				liUsedInstanceNumbers.Add(realDaliSensor.InstanceNumber);
			}


			// Return the result
			return liUsedInstanceNumbers;
		}

		/// <summary>
		/// EventHandler for <see cref="IDaliRealSensor"/> / <see cref="INotifyPropertyChanged"/>. Occures, if any property has changed at <c>sender</c> (<see cref="IDaliRealSensor"/>).
		/// <para />Forward <paramref name="e"/> to this instance corresponding event <see cref="RealSensorChanged"/>.
		/// </summary>
		/// <param name="sender">Contains the <see cref="IDaliRealSensor"/> object</param>
		/// <param name="e">Contains event data.</param>
		private void OnDaliRealSensor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{

			// Events from any sender that is not a real sensor are ignored.
			IDaliRealSensor realSensor = sender as IDaliRealSensor;

			// Not given?
			if (realSensor == null)
			{
				// Name and AssignedName changes are saved before the event is forwarded, so
				// subscribers see the change after it is stored.
				return;
			}


			#region Save the real DALI sensor to database

			// Name?
			if (e.PropertyName == "Name")
			{

				// Update database
				SaveDaliRealSensor(realSensor);
			}

			// AssignedName?
			else if (e.PropertyName == "AssignedName")
			{

				// Update database
				SaveDaliRealSensor(realSensor);
			}
			#endregion Save the real DALI sensor to database

			#region Forward event and its event args

			// Fire event
			FireEventRealSensorChanged(realSensor, e);

			#endregion Forward event and its event args
		}

		/// <summary>
		/// EventHandler for <see cref="IDaliRealSensorInstance"/> / <see cref="INotifyPropertyChanged"/>. Occures, if any property has changed at <c>sender</c> (<see cref="IDaliRealSensorInstance"/>).
		/// <para />Forward <paramref name="e"/> to this instance corresponding event <see cref="RealSensorInstanceChanged"/>.
		/// </summary>
		/// <param name="sender">Contains the <see cref="IDaliRealSensorInstance"/> object</param>
		/// <param name="e">Contains event data.</param>
		private void OnDaliRealSensorInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{

			// Events from any sender that is not a sensor instance are ignored.
			IDaliRealSensorInstance realSensorInstance = sender as IDaliRealSensorInstance;

			// Not given?
			if (realSensorInstance == null)
			{
				// A sender of another type neither triggers a save nor raises
				// RealSensorInstanceChanged.
				return;
			}


			#region Forward event and its event args

			// Fire event
			FireEventRealSensorInstanceChanged(realSensorInstance, e);

			#endregion Forward event and its event args
		}

		/// <summary>
		/// Called when DALI gateway detected an invalid project identifier.
		/// </summary>
		/// <param name="sender">Contains the related object, which has fired the event</param>
		/// <param name="e">Contains the event data</param>
		private void OnGatewayFunctionsDaliSystem_InvalidProjectDeviceIdDetected(object sender, InvalidProjectDeviceIdDetectedEventArgs e)
		{
		}

		#region Fire ... (CanFireRealSensorChanged)

		/// <summary>
		/// Raised after a real sensor's property change has been handled. The property args default
		/// to null, giving subscribers a change with no property name.
		/// </summary>
		private void FireEventRealSensorChanged(IDaliRealSensor _daliRealSensor, PropertyChangedEventArgs _propertyChangedEventArgs = null)
		{

			// Init event args
			var eventArgs = new RealSensorChangedEventArgs(_daliRealSensor, _propertyChangedEventArgs);

			// Valid event?
			RealSensorChanged?.Invoke(this, eventArgs);

		}
		#endregion Fire ... (CanFireRealSensorChanged)

		#region Fire ... (CanFireRealSensorInstanceChanged)

		/// <summary>
		/// Raised for every property change of a real sensor instance; instance changes are never
		/// saved here.
		/// </summary>
		private void FireEventRealSensorInstanceChanged(IDaliRealSensorInstance _daliRealSensorInstance, PropertyChangedEventArgs _propertyChangedEventArgs = null)
		{

			// Init event args
			var eventArgs = new RealSensorInstanceChangedEventArgs(_daliRealSensorInstance, _propertyChangedEventArgs);

			// Valid event?
			RealSensorInstanceChanged?.Invoke(this, eventArgs);
		}
		#endregion Fire ... (CanFireRealSensorInstanceChanged)

		#region Fire ... (ICanFireLoadDaliSensorsFromGatewayProgress)

		/// <summary>
		/// Fires the load DALI sensors from gateway complete event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected void FireLoadDaliSensorsFromGatewayCompleteEvent(RunWorkerCompletedEventArgs e)
		{

			// Fire event
			LoadDaliSensorsFromGatewayCompleteEvent?.Invoke(this, e);
		}

		/// <summary>
		/// Fires the load DALI sensors from gateway progress changed event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected void FireLoadDaliSensorsFromGatewayProgressChangedEvent(ProgressChangedEventArgs e)
		{

			// Fire event
			LoadDaliSensorsFromGatewayProgressChangedEvent?.Invoke(this, e);
		}

		#endregion Fire ... (ICanFireLoadDaliSensorsFromGatewayProgress)


		#region Set a name to real DALI sensor

		/// <summary>
		/// Renames the given real DALI sensor, if the length of the given assigned name isn't matching the required one.
		/// </summary>
		/// <param name="_daliRealSensor">The real DALI sensor</param>
		/// <param name="_sName">The assigned name (default ETS projected name) to evaluate</param>
		/// <returns>Returns the renamed sensor name</returns>
		private string RenameDaliRealSensorAssignedName(IDaliRealSensor _daliRealSensor, string _sName)
		{

			#region Local members

			// Get name string (with '_sName' local member) as return value ('Name' local variable will be changed if length doesn't match)
			string sName = _sName;

			// Get count of max. bytes of Unicode text of assigned name DPT_UTF-8 (14.033)
			// with DALI Gateway project identifier mask
			long nMaxByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealSensors.GetRealSensor(_daliRealSensor.InstanceNumber).GetAssignedNameMaxSizeInByte();


			// Convert _sName (current) to UTF-8 String check the size
			if (nMaxByte < CSHelper.GetUtf8ByteLengthFromString(_sName))
			{
				// Cast the name to the maximum number of bytes to shorten the text
				sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int) nMaxByte);
			}

			#endregion Local members


			// Set the name string
			_daliRealSensor.AssignedName = sName;

			// And, return the name string
			return sName;
		}

		/// <summary>
		/// Renames the given real DALI sensor, if the length of the parameter given name isn't matching the required one.
		/// </summary>
		/// <param name="_daliRealSensor">The real DALI sensor</param>
		/// <param name="_sName">The name to evaluate</param>
		/// <returns>Returns the renamed sensor name</returns>
		private string RenameDaliRealSensorName(IDaliRealSensor _daliRealSensor, string _sName)
		{

			#region Local members

			// Get name string (with '_sName' local member) as return value ('Name' local variable will be changed if length doesn't match)
			string sName = _sName;

			// Get count of max. bytes of Unicode text of name DPT_UTF-8 (16.000)
			long nMaxByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealSensors.GetRealSensor(_daliRealSensor.InstanceNumber).GetNameMaxSizeInByte();


			// Convert _sName (current) to UTF-8 String check the size
			if (nMaxByte < CSHelper.GetUtf8ByteLengthFromString(_sName))
			{

				// Cast the name to the maximum number of bytes to shorten the text
				sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int) nMaxByte);
			}

			#endregion Local members


			// Set the name string
			_daliRealSensor.Name = sName;


			// And, return the name string
			return sName;
		}

		/// <summary>
		/// Gets the selected and NOT assigned DALI real sensors.
		/// </summary>
		/// <param name="_liSelectedNotAssignedSensors">A list of selected and NOT assigned real DALI sensors</param>
		/// <returns>The count of sensors found.</returns>
		private int GetSelectedNotAssignedDaliRealSensors(ref List<IDaliRealSensor> _liSelectedNotAssignedSensors)
		{
			// Get list of all DALI sensors, which selected for Commissioning AND are NOT assigned
			return GetDaliRealSensors(ref _liSelectedNotAssignedSensors,
				true, EnumDaliSensorAssignmentState.dasNotAssigned);
		}

		#endregion Set a name to real DALI sensor

		#endregion privat Methods
	}
}
