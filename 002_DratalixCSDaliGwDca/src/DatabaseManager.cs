using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using Dratalix.CS.Base.Pattern;
using System;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca {
  using Helper.LegacyHelper;

  /// <summary>
  /// Wraps one ETS device: keeps a stored copy of its LastModified time, turns its PropertyChanged
  /// notifications into typed events, and writes commissioning results into the device parameters
  /// held by the DeviceParameterManager.
  /// </summary>
  public class DatabaseManager : DisposableBase, IDatabaseManager,
                                                 ICanFireEtsProgFlagChangedEvent, 
                                                 ICanFireDeviceLastModifiedChangedEvent, ICanFireDebugMsgEvent {
    private ILogger m_log;

    public event EventHandler<EtsProgFlagChangedEventArgs> EtsProgFlagChanged;
    public event EventHandler<DeviceLastModifiedChangedEventArgs> DeviceLastModifiedChanged;
    public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

    private readonly IProject      m_project;
    private IDevice                m_device;
    private IDeviceParameterManager m_deviceParameterManager = null;
    private Mutex m_accessMutex = null;
    private DateTime m_dtDeviceLastModified;

    public IDevice Device {
      get {
        return m_device;
      }
      set {
        m_device = value;
      }
    }

    public IProject Project {
      get {
        return m_project;
      }
    }

    public IDeviceParameterManager DeviceParameters {
      get {
        return m_deviceParameterManager;
      }
    }

    public Mutex AccessMutex {
      get {
        return m_accessMutex;
      }
    }

    public DateTime DeviceLastModified {
      get {
        return m_dtDeviceLastModified;
      }
    }

    /// <summary>
    /// Log, project and device must all be non-null. The parameter managers are built here over the
    /// device, so DeviceParameters is usable as soon as construction ends. The event handlers are
    /// not hooked up until Init is called.
    /// </summary>
    public DatabaseManager(ILogger _log, IProject _project, IDevice _device) {
      if (_log == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_log))
        );
      }

      if (_project == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_project))
        );
      }

      if (_device == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_device))
        );
      }

      m_log = _log;
      m_project = _project;
      m_device = _device;
      IParameterManager parameterManager = new ParameterManager(_log, _device);
      m_deviceParameterManager = new DeviceParameterManager(parameterManager);
      m_accessMutex = new Mutex();
      // The LastModified value is captured now, so the first LastModified notification after
      // construction is compared against this value.
      m_dtDeviceLastModified = _device.LastModified;
    }

    /// <summary>
    /// Runs once, because a second call returns early on Disposed. Handlers are removed before the
    /// parameter manager is disposed and set to null, because UnregisterEventHandlerOfMembers does
    /// nothing once that field is null.
    /// </summary>
    protected override void Dispose(bool _fDisposing) {
      if (Disposed) {
        return;
      }
      if (_fDisposing == true) {
        // free managed resources here.
        //
        UnregisterEventHandlerOfMembers();

        if (m_deviceParameterManager != null) {
          m_deviceParameterManager.Dispose();
          m_deviceParameterManager = null;
        }
        m_accessMutex?.Dispose();
      }
      base.Dispose(_fDisposing);
    }

    /// <summary>
    /// Must be called after construction, or no EtsProgFlagChanged, DeviceLastModifiedChanged or
    /// debug events are ever raised.
    /// </summary>
    public void Init() {
      RegisterEventHandlerOfMembers();
    }

    /// <summary>
    /// Does nothing after disposal. It unregisters before it registers, so calling Init more than
    /// once never attaches a handler twice.
    /// </summary>
    private void RegisterEventHandlerOfMembers() {
      if (m_deviceParameterManager == null) {
        return;
      }
      UnregisterEventHandlerOfMembers();
      RegisterEventHandlerDevicePropertyChanged();
      m_deviceParameterManager.DebugMessageEvent += OnDebugMessageEvent;
    }

    private void UnregisterEventHandlerOfMembers() {
      if (m_deviceParameterManager == null) {
        return;
      }
      UnregisterEventHandlerDevicePropertyChanged();
      m_deviceParameterManager.DebugMessageEvent -= OnDebugMessageEvent;
    }

    /// <summary>
    /// Removing the handler first keeps exactly one subscription, even when this is called again or
    /// after the Device setter has replaced the device.
    /// </summary>
    public void RegisterEventHandlerDevicePropertyChanged() {
      UnregisterEventHandlerDevicePropertyChanged();
      m_device.PropertyChanged += OnDevice_PropertyChanged;
    }

    /// <summary>
    /// Only the device currently held is affected. If Device was reassigned while a handler was
    /// attached, the old device keeps its handler.
    /// </summary>
    public void UnregisterEventHandlerDevicePropertyChanged() {
      m_device.PropertyChanged -= OnDevice_PropertyChanged;
    }

    /// <summary>
    /// Gets the combined ETS programming state of the Device (application
    /// program, communication part and parameters loaded).
    /// </summary>
    /// <returns>The combined programming state flags.</returns>
    public EnumEtsDeviceProgState GetEtsProgFlagsPrgParGrp() {
      // Bit 0 is the application program, bit 1 the communication part and bit 2 the parameters.
      // For example, all three loaded gives 1|2|4 = 7, and only the parameters loaded gives 4. The
      // individual address and medium flags are not included.
      int nAppProgLoaded = Convert.ToInt32(GetEtsProgFlagApplicationProgramLoaded());
      int nCommPartLoaded = Convert.ToInt32(GetEtsProgFlagCommunicationPartLoaded()) << 1;
      int nParamLoaded = Convert.ToInt32(GetEtsProgFlagParametersLoaded()) << 2;
      return (EnumEtsDeviceProgState)(0 | nAppProgLoaded | nCommPartLoaded | nParamLoaded);
    }

    /// <summary>
    /// Gets the flag that specifies, whether the Application of the Device are
    /// loaded, and the parameter metadata in ETS are created and set.
    /// </summary>
    /// <returns><b>true</b>(Loaded) or <b>false</b>(not loaded).</returns>
    public bool GetEtsProgFlagApplicationProgramLoaded() {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      return m_device.ApplicationProgramLoaded;
    }

    /// <summary>
    /// Sets the flag whether the Application of the Device are loaded, and the
    /// parameter metadata in ETS are created and set.
    /// </summary>
    /// <param name="_fValue">Value of the flag.</param>
    public void SetEtsProgFlagApplicationProgramLoaded(bool _fValue) {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      // The flag is written only when it differs, so an unchanged value raises no PropertyChanged
      // and therefore no EtsProgFlagChanged event.
      if (m_device.ApplicationProgramLoaded != _fValue) {
        m_device.ApplicationProgramLoaded = _fValue;
      }
    }

    /// <summary>
    /// Gets the flag that specifies, whether the Communication Part of the
    /// Device are loaded, and the parameter metadata in ETS are created and
    /// set.
    /// </summary>
    /// <returns><b>true</b>(Loaded) or <b>false</b>(not loaded).</returns>
    public bool GetEtsProgFlagCommunicationPartLoaded() {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      return m_device.CommunicationPartLoaded;
    }

    /// <summary>
    /// Sets the flag whether the Communication Part of the Device are loaded,
    /// and the parameter metadata in ETS are created and set.
    /// </summary>
    /// <param name="_fValue">Value of the flag.</param>
    public void SetEtsProgFlagCommunicationPartLoaded(bool _fValue) {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      if (m_device.CommunicationPartLoaded != _fValue) {
        m_device.CommunicationPartLoaded = _fValue;
      }
    }

    /// <summary>
    /// Gets the flag that specifies, whether the Device are addressed with a
    /// valid Individual Address.
    /// </summary>
    /// <returns><b>true</b>(Loaded) or <b>false</b>(not loaded).</returns>
    public bool GetEtsProgFlagIndividualAddressLoaded() {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      return m_device.IndividualAddressLoaded;
    }

    /// <summary>
    /// Sets the flag whether the Device are addressed with a valid Individual
    /// Address.
    /// </summary>
    /// <param name="_fValue">Value of the flag.</param>
    public void SetEtsProgFlagIndividualAddressLoaded(bool _fValue) {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      if (m_device.IndividualAddressLoaded != _fValue) {
        m_device.IndividualAddressLoaded = _fValue;
      }
    }

    /// <summary>
    /// Gets the flag that specifies, whether the Device are configured for at
    /// least one medium.
    /// </summary>
    /// <returns><b>true</b>(Loaded) or <b>false</b>(not loaded).</returns>
    public bool GetEtsProgFlagMediumConfigLoaded() {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      return m_device.MediumConfigLoaded;
    }

    /// <summary>
    /// Sets the flag whether the Device are configured for at least one medium.
    /// </summary>
    /// <param name="_fValue">Value of the flag.</param>
    public void SetEtsProgFlagMediumConfigLoaded(bool _fValue) {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      if (m_device.MediumConfigLoaded != _fValue) {
        m_device.MediumConfigLoaded = _fValue;
      }
    }

    /// <summary>
    /// Gets the flag that specifies, whether the Parameter values reflects the
    /// ETS parameter metadata.
    /// </summary>
    /// <returns><b>true</b>(Loaded) or <b>false</b>(not loaded).</returns>
    public bool GetEtsProgFlagParametersLoaded() {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      return m_device.ParametersLoaded;
    }

    /// <summary>
    /// Sets the flag whether the Parameter values reflects the ETS parameter
    /// metadata.
    /// </summary>
    /// <param name="_fValue">Value of the flag.</param>
    public void SetEtsProgFlagParametersLoaded(bool _fValue) {
      if (m_device == null) {
        throw new InvalidOperationException(
          String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]",
            nameof(m_device))
        );
      }
      if (m_device.ParametersLoaded != _fValue) {
        m_device.ParametersLoaded = _fValue;
      }
    }

    /// <summary>
    /// A LastModified notification is handled only as a timestamp change. Any other property name
    /// is checked against the five programming flags, and unknown names are ignored.
    /// </summary>
    private void OnDevice_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (!(sender is IDevice)) {
        return;
      }
      var device = sender as IDevice;
      //Event PropertyChanged is sometimes also used for "LastModified"!!!
      if (!CheckIfDeviceLastModifiedChangedAndFireChangedEvent(device, e.PropertyName)) {
        CheckIfDeviceEtsProgFlagChangedAndFireChangedEvent(device, e.PropertyName);
      }
    }

    public bool CheckIfDeviceLastModifiedChangedAndFireChangedEvent() {
      return CheckIfDeviceLastModifiedChangedAndFireChangedEvent(m_device);
    }
    /// <summary>
    /// An event fires only when the time really differs from the stored one. The stored value is
    /// updated before the event fires, so handlers that read DeviceLastModified see the new time.
    /// </summary>
    private bool CheckIfDeviceLastModifiedChangedAndFireChangedEvent(IDevice _device) {
      bool fRetVal = false;
      var dtOldValue = m_dtDeviceLastModified;
      var dtNewValue = _device.LastModified;
      if (dtOldValue != dtNewValue) {
        m_dtDeviceLastModified = dtNewValue;
        FireDeviceLastModifiedChangedEvent(dtNewValue, dtOldValue);
        fRetVal = true;
      }
      return fRetVal;
    }
    /// <summary>
    /// Returns true for any LastModified notification, even when the time was unchanged and no
    /// event fired, so that the flag check is skipped.
    /// </summary>
    private bool CheckIfDeviceLastModifiedChangedAndFireChangedEvent(IDevice _device, string _sPropertyName) {
      bool fRetVal = false;
        if (_sPropertyName == "LastModified") {
        CheckIfDeviceLastModifiedChangedAndFireChangedEvent(_device);
        fRetVal = true;
      }
      return fRetVal;
    }

    /// <summary>
    /// The event carries the value read from the device at notification time, not a value passed in
    /// by the caller.
    /// </summary>
    private bool CheckIfDeviceEtsProgFlagChangedAndFireChangedEvent(IDevice _device, string _sPropertyName) {
      bool fRetVal = false;
      switch (_sPropertyName) {
        case "ApplicationProgramLoaded":
          bool fApplicationProgramLoaded = _device.ApplicationProgramLoaded;
          FireEtsProgFlagChangedEvent(_sPropertyName, fApplicationProgramLoaded);
          fRetVal = true;
          break;
        case "CommunicationPartLoaded":
          bool fCommunicationPartLoaded = _device.CommunicationPartLoaded;
          FireEtsProgFlagChangedEvent(_sPropertyName, fCommunicationPartLoaded);
          fRetVal = true;
          break;
        case "IndividualAddressLoaded":
          bool fIndividualAddressLoaded = _device.IndividualAddressLoaded;
          FireEtsProgFlagChangedEvent(_sPropertyName, fIndividualAddressLoaded);
          fRetVal = true;
          break;
        case "MediumConfigLoaded":
          bool fMediumConfigLoaded = _device.MediumConfigLoaded;
          FireEtsProgFlagChangedEvent(_sPropertyName, fMediumConfigLoaded);
          fRetVal = true;
          break;
        case "ParametersLoaded":
          bool fParametersLoaded = _device.ParametersLoaded;
          FireEtsProgFlagChangedEvent(_sPropertyName, fParametersLoaded);
          fRetVal = true;
          break;
      }
      return fRetVal;
    }

    private void FireEtsProgFlagChangedEvent(string _sName, bool _fValue) {
      EtsProgFlagChangedEventArgs eventArgs = new EtsProgFlagChangedEventArgs(_sName, _fValue);
      FireEtsProgFlagChangedEvent(eventArgs);
    }

    private void FireEtsProgFlagChangedEvent(EtsProgFlagChangedEventArgs _eventArgs) {
      // The handler is read once into a null-conditional call, so it does not matter if a
      // subscriber detaches between the check and the call.
      EtsProgFlagChanged?.Invoke(this, _eventArgs);
    }

    private void FireDeviceLastModifiedChangedEvent(DateTime _dtNewValue, DateTime _dtOldValue) {
      DeviceLastModifiedChangedEventArgs eventArgs = new DeviceLastModifiedChangedEventArgs(_dtNewValue, _dtOldValue);
      FireDeviceLastModifiedChangedEvent(eventArgs);
    }

    private void FireDeviceLastModifiedChangedEvent(DeviceLastModifiedChangedEventArgs _eventArgs) {
      DeviceLastModifiedChanged?.Invoke(this, _eventArgs);
    }

    public byte GetProductVersion() {
      return DeviceParameters.Global.ProductVersion;
    }

    public bool HasSecondDaliSystem() {
      bool fRetVal = false;
      // Only the DaliSystem1And2 configuration counts as having a second system.
      if (DeviceParameters.Global.DaliSystemConfiguration == EnumDaliSystemConfiguration.DaliSystem1And2) {
        fRetVal = true;
      }
      return fRetVal;
    }

    /// <summary>
    /// Copies the name, short address, assignment and commissioning state into the parameter slot
    /// chosen by InstanceNumber. Errors are only logged and not rethrown. ClearModified runs only
    /// when every write succeeded, so a failed save keeps the object marked as modified.
    /// </summary>
    public void SaveDaliSingleDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_daliSingleDevice == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_daliSingleDevice))
        );
      }

      try {
        IDeviceParameterDaliSingleDevice deviceParameterDaliSingleDevice =
          m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliSingleDevices.GetSingleDevice(_daliSingleDevice.InstanceNumber);
        deviceParameterDaliSingleDevice.ShortAddress = _daliSingleDevice.ShortAddress;
        deviceParameterDaliSingleDevice.Name = _daliSingleDevice.Name;
        deviceParameterDaliSingleDevice.IsAssigned = _daliSingleDevice.IsAssigned;
        deviceParameterDaliSingleDevice.CommissioningState = _daliSingleDevice.CommissioningState;
        _daliSingleDevice.ClearModified();

      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving DALI single device '{0}' to database: {1}", _daliSingleDevice.Name, ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    private void CreateGroupAssignmentsAndSaveDaliGroupsGroupAssignmentsToDatabase(EnumDaliSystem _eDaliSystem, List<IDaliGroup> _liDaliGroups) {
      var liGroupAssignments = DaliVirtualDeviceManager.CreateListOfGroupAssignmentsFromDaliGroups(_liDaliGroups);
      SaveDaliGroupsGroupAssignmentsToDatabase(_eDaliSystem, liGroupAssignments);
    }
    /// <summary>
    /// A null or empty list throws. A failure while writing is only logged.
    /// </summary>
    public void SaveDaliGroupsEmptyContainersToDatabase(EnumDaliSystem _eDaliSystem, List<EmptyContainerTable> _liEmptyContainers) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_liEmptyContainers == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_liEmptyContainers))
        );
      }
      if (_liEmptyContainers.Count == 0) {
        throw new ArgumentException(
          String.Format("Argument is not valid. ['{0}' must not be empty]",
            nameof(_liEmptyContainers))
        );
      }

      try {
        // The whole list replaces the stored empty containers. Nothing is merged with what was
        // there before.
        m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliGroups.EmptyContainers = _liEmptyContainers;
      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving empty containers for DALI groups to database: {0}", ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }
    public void SaveDaliGroupsGroupAssignmentsToDatabase(EnumDaliSystem _eDaliSystem, List<GroupAssignmentTable> _liGroupAssignments) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_liGroupAssignments == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_liGroupAssignments))
        );
      }
      if (_liGroupAssignments.Count == 0) {
        throw new ArgumentException(
          String.Format("Argument is not valid. ['{0}' must not be empty]",
            nameof(_liGroupAssignments))
        );
      }

      try {
        // The whole list replaces the stored group assignments. Nothing is merged with what was
        // there before.
        m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliGroups.GroupAssignments = _liGroupAssignments;
      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving assignments for DALI groups to database: {0}", ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    public void SaveDaliGroupToDatabase(EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_daliGroup == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_daliGroup))
        );
      }

      try {
        // Only the group name is written to the slot chosen by InstanceNumber.
        IDeviceParameterDaliGroup modelGroup = m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliGroups.GetDaliGroup(_daliGroup.InstanceNumber);
        modelGroup.Name = _daliGroup.Name;
        _daliGroup.ClearModified();

      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving DALI group '{0}' to database: {1}", _daliGroup.Name, ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    public void SaveDaliSensorChannelToDatabase(EnumDaliSystem _eDaliSystem, IDaliSensorChannel _daliSensorChannel) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_daliSensorChannel == null) {
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_daliSensorChannel))
        );
      }

      try {
        IDeviceParameterDaliSensorChannel deviceParameterDaliSensorChannel =
          m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliSensorChannels.GetSensorChannel(_daliSensorChannel.InstanceNumber);
        deviceParameterDaliSensorChannel.Name = _daliSensorChannel.Name;

        // The first two containers go to parameter instances 1 and 2. Any further containers are
        // ignored.
        IDaliRealSensorInstanceContainer sensorInstanceContainer1 = null;
        if (_daliSensorChannel.SensorInstanceContainers.Count > 0) {
          sensorInstanceContainer1 = _daliSensorChannel.SensorInstanceContainers[0];
        }
        // A missing container is stored as type itUnused with 0xFFFF, meaning no assignment. A
        // container that exists but is unassigned also gets 0xFFFF, but its stored type is left
        // unchanged.
        if (sensorInstanceContainer1 != null) {//Instance1 Used
          if (sensorInstanceContainer1.IsAssigned) {//Instance1 Used and Assigned
            IDaliRealSensorInstance sensorAssigned1 = sensorInstanceContainer1.AssignedSensorInstance;
            deviceParameterDaliSensorChannel.Instance_1_Type = sensorAssigned1.Type;
            ushort nValueAssigned1 = GetValueForAssignedDaliRealSensorInstance(sensorAssigned1);
            deviceParameterDaliSensorChannel.Instance_1_AssignedDaliSensorInstance = nValueAssigned1;
          } else {//Instance1 Used, but not Assigned
            deviceParameterDaliSensorChannel.Instance_1_AssignedDaliSensorInstance = 0xFFFF;
          }
        } else {//Instance1 Unused
          deviceParameterDaliSensorChannel.Instance_1_Type = EnumDaliSensorInstanceType.itUnused;
          deviceParameterDaliSensorChannel.Instance_1_AssignedDaliSensorInstance = 0xFFFF;
        }
        IDaliRealSensorInstanceContainer sensorInstanceContainer2 = null;
        if (_daliSensorChannel.SensorInstanceContainers.Count > 1) {
          sensorInstanceContainer2 = _daliSensorChannel.SensorInstanceContainers[1];
        }
        if (sensorInstanceContainer2 != null) {//Instance2 Used
          if (sensorInstanceContainer2.IsAssigned) {//Instance2 Used and Assigned
            IDaliRealSensorInstance sensorAssigned2 = sensorInstanceContainer2.AssignedSensorInstance;
            deviceParameterDaliSensorChannel.Instance_2_Type = sensorAssigned2.Type;
            ushort nValueAssigned2 = GetValueForAssignedDaliRealSensorInstance(sensorAssigned2);
            deviceParameterDaliSensorChannel.Instance_2_AssignedDaliSensorInstance = nValueAssigned2;
          } else {//Instance2 Used, but not Assigned
            deviceParameterDaliSensorChannel.Instance_2_AssignedDaliSensorInstance = 0xFFFF;
          }
        } else {//Instance2 Unused
          deviceParameterDaliSensorChannel.Instance_2_Type = EnumDaliSensorInstanceType.itUnused;
          deviceParameterDaliSensorChannel.Instance_2_AssignedDaliSensorInstance = 0xFFFF;
        }
        _daliSensorChannel.ClearModified();

      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving DALI-2 sensor channel '{0}' to database: {1}", _daliSensorChannel.Name, ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }
    /// <summary>
    /// Packs the sensor instance number and the sensor's short address into one 16-bit word.
    /// InstanceNumber must fit in a byte, or Convert.ToByte throws, and that exception is caught
    /// and logged by the caller.
    /// </summary>
    private ushort GetValueForAssignedDaliRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance) {
      byte nShortAddress = _daliRealSensorInstance.DaliRealSensor.ShortAddress;
      return CSHelper.CreateWordOutOfTwoBytes(Convert.ToByte(_daliRealSensorInstance.InstanceNumber), nShortAddress);
    }

    /// <summary>
    /// Resets every stored real device of the chosen system to its defaults. Failures are only
    /// logged.
    /// </summary>
    public void DeleteDaliRealDevicesInDatabase(EnumDaliSystem _eDaliSystem) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      try {
        m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliRealDevices.ResetToDefault();

      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while deleting found devices in database: {0}", ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    /// <summary>
    /// A null or empty list throws. Each device is saved on its own, so a failure on one is logged
    /// and the loop goes on with the rest.
    /// </summary>
    public void SaveDaliRealDevicesToDatabase(EnumDaliSystem _eDaliSystem, List<IDaliRealDevice> _liDaliRealDevices) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_liDaliRealDevices == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_liDaliRealDevices))
        );
      }
      if (_liDaliRealDevices.Count == 0) {
        throw new ArgumentException(
          String.Format("Argument is not valid. ['{0}' must not be empty]",
            nameof(_liDaliRealDevices))
        );
      }

      foreach (IDaliRealDevice realDevice in _liDaliRealDevices) {
        SaveDaliRealDeviceToDatabase(_eDaliSystem, realDevice);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    public void SaveDaliRealDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealDevice _realDevice) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_realDevice == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
          nameof(_realDevice))
        );
      }

      try {
        IDeviceParameterDaliRealDevice deviceParameterDaliRealDevice =
          m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliRealDevices.GetRealDevice(_realDevice.InstanceNumber);

        deviceParameterDaliRealDevice.ShortAddress = _realDevice.ShortAddress;
        // Device types and sub infos are split into two separate parameter lists built from the
        // same source.
        deviceParameterDaliRealDevice.DeviceTypes = DaliRealDevice.CreateListDaliDeviceTypes(_realDevice.DaliDeviceTypeAndSubInfos);
        deviceParameterDaliRealDevice.SubInfos = DaliRealDevice.CreateListSubInformationOfDaliDeviceTypes(_realDevice.DaliDeviceTypeAndSubInfos);
        deviceParameterDaliRealDevice.Name = _realDevice.Name;
        deviceParameterDaliRealDevice.LongAddress = _realDevice.LongAddress;
        deviceParameterDaliRealDevice.CommissioningState = _realDevice.CommissioningState;
        deviceParameterDaliRealDevice.AssignedShortAddress = _realDevice.AssignedShortAddress;
        deviceParameterDaliRealDevice.AssignedName = _realDevice.AssignedName;
        _realDevice.ClearModified();
      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving real DALI device '{0}' to database: {1}", _realDevice.Name, ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    /// <summary>
    /// Resets every stored real sensor of the chosen system to its defaults. Failures are only
    /// logged.
    /// </summary>
    public void DeleteDaliRealSensorsInDatabase(EnumDaliSystem _eDaliSystem) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      try {
        m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliRealSensors.ResetToDefault();

      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while deleting found sensors in database: {0}", ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }
    /// <summary>
    /// A null or empty list throws. Each sensor is saved on its own, and a failure on one does not
    /// stop the others.
    /// </summary>
    public void SaveDaliRealSensorsToDatabase(EnumDaliSystem _eDaliSystem, List<IDaliRealSensor> _liDaliRealSensors) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_liDaliRealSensors == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_liDaliRealSensors))
        );
      }
      if (_liDaliRealSensors.Count == 0) {
        throw new ArgumentException(
          String.Format("Argument is not valid. ['{0}' must not be empty]",
            nameof(_liDaliRealSensors))
        );
      }

      foreach (IDaliRealSensor realSensor in _liDaliRealSensors) {
        SaveDaliRealSensorToDatabase(_eDaliSystem, realSensor);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    public void SaveDaliRealSensorToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealSensor _realSensor) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_realSensor == null) {
        throw new ArgumentNullException(
          String.Format("Argument is not valid. ['{0}' must not be 'null']",
          nameof(_realSensor))
        );
      }

      try {
        IDeviceParameterDaliRealSensor deviceParameterDaliRealSensor =
          m_deviceParameterManager.GetDaliSystem(_eDaliSystem).DaliRealSensors.GetRealSensor(_realSensor.InstanceNumber);

        deviceParameterDaliRealSensor.ShortAddress = _realSensor.ShortAddress;
        deviceParameterDaliRealSensor.LongAddress = _realSensor.LongAddress;
        deviceParameterDaliRealSensor.SensorInstanceTypes = DaliRealSensor.CreateListDaliSensorInstanceTypes(_realSensor);
        deviceParameterDaliRealSensor.SensorInstanceSubInfos = DaliRealSensor.CreateListSubInformationOfDaliSensorInstanceTypes(_realSensor);
        deviceParameterDaliRealSensor.Name = _realSensor.Name;
        deviceParameterDaliRealSensor.AssignedName = _realSensor.AssignedName;
        _realSensor.ClearModified();
      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving real DALI-2 sensor '{0}' to database: {1}", _realSensor.Name, ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    /// <summary>
    /// A container has no storage of its own, so the whole owning sensor channel is saved instead.
    /// A missing channel throws rather than being logged.
    /// </summary>
    public void SaveDaliRealSensorInstanceContainerToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_daliRealSensorInstanceContainer == null) {
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_daliRealSensorInstanceContainer))
        );
      }
      if (_daliRealSensorInstanceContainer.DaliSensorChannel == null) {
        throw new InvalidOperationException(
          string.Format("Incorrect property. ['{0}.{1}' is 'null', but it must be initialized before]",
            nameof(_daliRealSensorInstanceContainer), nameof(_daliRealSensorInstanceContainer.DaliSensorChannel))
        );
      }
      IDaliSensorChannel sensorChannel = _daliRealSensorInstanceContainer.DaliSensorChannel;
      SaveDaliSensorChannelToDatabase(_eDaliSystem, sensorChannel);

      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    public void SaveDaliRealSensorInstanceToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealSensorInstance _daliRealSensorInstance) {
      m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

      if (_daliRealSensorInstance == null) {
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']",
            nameof(_daliRealSensorInstance))
        );
      }
      if (_daliRealSensorInstance.DaliRealSensor == null) {
        throw new InvalidOperationException(
          string.Format("Incorrect property. ['{0}.{1}' is 'null', but it must be initialized before]",
            nameof(_daliRealSensorInstance), nameof(_daliRealSensorInstance.DaliRealSensor))
        );
      }

      try {
        IDaliRealSensor realSensor = _daliRealSensorInstance.DaliRealSensor;
        // The instance is marked as unmodified before its sensor is saved. If
        // SaveDaliRealSensorToDatabase fails, it logs the error itself, and the instance stays
        // cleared.
        _daliRealSensorInstance.ClearModified();
        //SensorInstanceTypes and SensorInstanceSubInfos are saved in DaliRealSensor...!
        SaveDaliRealSensorToDatabase(_eDaliSystem, realSensor);

      } catch (Exception ex) {
        string sErrorMsg = string.Format("Error while saving real DALI-2 sensor instance '{0}' to database: {1}", _daliRealSensorInstance.Name, ex.Message);
        LogErrorMsg(sErrorMsg);
      }
      m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
    }

    public void SaveCommissioningData(EnumDaliSystem _eDaliSystem, List<IDaliBaseDevice> _daliDevices) {
      throw new NotImplementedException("SaveCommissioningData");
    }

    protected void FireDebugMessageEvent (DebugMessageEventArgs e) {
      DebugMessageEvent?.Invoke(this, e);
    }
    /// <summary>
    /// Every save failure ends here and is logged as an error, not rethrown to the caller.
    /// </summary>
    private void LogErrorMsg(string _sFormat, params object[] _obj) {
      m_log.Error(_sFormat, _obj);
      ShowDebugMsg(_sFormat, _obj);
    }
    private void ShowDebugMsg(string _sFormat, params object[] _obj) {
    }
    void OnDebugMessageEvent(object sender, DebugMessageEventArgs e) {
    }
  }//class DatabaseManager
}//namespace Dratalix.CS.DaliGwDca
