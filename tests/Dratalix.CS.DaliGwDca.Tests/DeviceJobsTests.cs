using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dratalix.CS.DaliGwDca.Exceptions;
using Xunit;

namespace Dratalix.CS.DaliGwDca.Tests
{
    /// <summary>
    /// The device side of DALI system 1 (real devices, groups with their containers, single devices,
    /// scenes), stored in the ETS project and driven as CreateDcaUi joins the managers.
    /// </summary>
    public class DeviceJobsTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts from the
        /// constructor's parameter values and never sees another test's changes.
        /// </summary>
        private readonly GatewayProject gw = new GatewayProject();

        /// <summary>
        /// Group n's name sits at 100002 + 100 n, giving 100102 and 100202. The single device's
        /// values sit at 90101 to 90104, and its assignment is later read at 90105. The two tables
        /// split group 1's containers: a container moves from 97010 to 97011 when a device is
        /// assigned to it, so 97011 holds occupied containers and 97010 empty ones.
        /// </summary>
        public DeviceJobsTests()
        {
            gw[100080] = 2L;                                  // groups
            gw[100102] = "Living";
            gw[100202] = "Kitchen";
            gw[97011] = Table(1, 1);                          // group 1 holds the ECG at SA 1
            gw[97010] = Table(1, 3);                          // and an empty container at SA 3
            gw[90080] = 1L;                                   // one single device, DT8, not assigned
            gw[90101] = 10L;
            // The spot is DT8, which is why only the DT8 ECG 2 can later be assigned to it.
            gw[90102] = (long)EnumDaliDeviceType.DT8_ColourControlGear;
            gw[90103] = 0L;
            gw[90104] = "Spot";

            // ECG 1 at SA 1 fills group 1's occupied container, ECG 2 is the only DT8 device, and
            // ECG 3 at SA 5 is still uncommissioned; in the tests, Ecg(5) means this third device.
            RealDevice(1, 1, 0x010101, EnumDaliDeviceType.DT6_LED_LampControlGear, 0x00, "ECG 1", EnumDaliDeviceCommissioningState.dcsCommissioned);
            RealDevice(2, 2, 0x020202, EnumDaliDeviceType.DT8_ColourControlGear, SubInformationOfDaliDeviceType8.bFLAG_COLOUR_TEMPERATURE, "ECG 2", EnumDaliDeviceCommissioningState.dcsCommissioned);
            RealDevice(3, 5, 0x050505, EnumDaliDeviceType.DT6_LED_LampControlGear, 0x00, "ECG 3", EnumDaliDeviceCommissioningState.dcsNotCommissioned);
        }

        /// <summary>
        /// Writes one real device's seven parameters in a block of 100 per device number. Device 1
        /// uses 90111 to 90117 and device 2 starts at 90211, so device 2's state at p + 5 is 90216
        /// and device 3's long address at p + 4 is 90315, the numbers the tests check.
        /// </summary>
        private void RealDevice(uint _nNumber, byte _bShortAddress, uint _nLongAddress, EnumDaliDeviceType _eType, byte _bSubInfo, string _sName, EnumDaliDeviceCommissioningState _eState)
        {
            uint p = 90111 + (_nNumber - 1) * 100;
            gw[p] = (long)_bShortAddress;
            // Both the type and the sub-info are 10-byte arrays: the type byte followed by nine
            // 0xFF bytes, and the sub-info byte followed by nine zeros.
            gw[p + 1] = new[] { (byte)_eType }.Concat(Enumerable.Repeat((byte)0xFF, 9)).ToArray();
            gw[p + 2] = new[] { _bSubInfo }.Concat(new byte[9]).ToArray();
            gw[p + 3] = _sName;
            gw[p + 4] = (long)_nLongAddress;
            gw[p + 5] = (long)_eState;
            // Only device 1, the one group 1's table places at SA 1, gets its short address here;
            // the others get 0.
            gw[p + 6] = (long)(_nNumber == 1 ? _bShortAddress : 0);
        }

        /// <summary>A group table with the given short addresses in the given group.</summary>
        private static byte[] Table(int _nGroup, params int[] _shortAddresses)
        {
            // The 256 bytes give 8 bytes, or 64 bits, to each of 32 groups. A short address is
            // marked by bit (sa - 1) % 8 of byte (group - 1) * 8 + (sa - 1) / 8. For example,
            // group 1 with SA 3 sets 0x04 in byte 0, and group 2 with SA 10 sets bit 1 of byte 9.
            var ba = new byte[256];
            foreach (int sa in _shortAddresses)
            {
                ba[(_nGroup - 1) * 8 + (sa - 1) / 8] |= (byte)(1 << ((sa - 1) % 8));
            }
            return ba;
        }

        private static bool InTable(object _oTable, int _nGroup, int _nShortAddress)
        {
            // Reads the same bit that Table sets, so a test can check one short address of one
            // group in a table value taken from the project.
            return (((byte[])_oTable)[(_nGroup - 1) * 8 + (_nShortAddress - 1) / 8] & (1 << ((_nShortAddress - 1) % 8))) != 0;
        }

        /// <summary>
        /// Keeps the managers that Load joins together, so a test can reach each of them and the
        /// shared device communication. Ecg gives null for a short address that no device has, as
        /// the cancelled search shows.
        /// </summary>
        private sealed class Managers
        {
            public DatabaseManager Database;
            public DaliVirtualDeviceManager Virtual;
            public DaliRealDeviceManager Real;
            public DaliAssignmentManager Assignments;
            public DeviceCommunication DeviceCommunication;

            public IDaliGroup Group(uint _n) => Virtual.GetDaliGroupFromInstanceNumber(_n);
            public IDaliRealDevice Ecg(byte _bShortAddress) => Real.GetDaliRealDeviceFromShortAddress(_bShortAddress);
            /// <summary>
            /// The spot is found by the short address 10 stored at 90101.
            /// </summary>
            public IDaliSingleDevice Spot => Virtual.GetDaliSingleDeviceFromShortAddress(10);
        }

        /// <summary>Joins the managers as CreateDcaUi does and loads both sides as the commissioning view does.</summary>
        private Managers Load()
        {
            var m = new Managers { Database = gw.OpenDatabase() };
            // The database is opened first because the device communication needs to know whether
            // a second DALI system exists; the three managers then all work on that same database.
            var deviceCommunication = m.DeviceCommunication = new DeviceCommunication(gw.Log, gw.EtsInfo, gw.Project, gw.Device, m.Database.HasSecondDaliSystem());
            m.Virtual = new DaliVirtualDeviceManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, m.Database);
            m.Real = new DaliRealDeviceManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, m.Database);
            // The assignment manager receives the device communication and both other managers. It
            // is initialised before the real device manager gets the device communication, and
            // both happen before any load starts.
            m.Assignments = new DaliAssignmentManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, m.Database, deviceCommunication, m.Virtual, m.Real);
            m.Assignments.Init();
            m.Real.Init(deviceCommunication);
            // The handler is registered through the first delegate before the loads start, so an
            // early completion can't be missed. The wait is on the assignment manager's event, not
            // on either of the managers that start a load.
            GatewayProject.RunAndWait<Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs>(h => m.Assignments.LoadDaliDevicesCompleteEvent += h, () =>
            {
                m.Virtual.DoLoadVirtualDaliDevicesFromEtsProject();
                m.Real.DoLoadRealDaliDevicesFromEtsProject();
            });
            return m;
        }

        [Fact]
        public void VirtualDevicesLoadWithTheirContainersAndQueries()
        {
            var m = Load();

            // Groups come back in instance-number order with the names stored at 100102 and
            // 100202.
            Assert.Equal(new[] { "Living", "Kitchen" }, m.Virtual.GetEnumerableOfDaliGroups().OrderBy(g => g.InstanceNumber).Select(g => g.Name));
            var containers = m.Group(1).AssignedRealDeviceContainers.OrderBy(c => c.ShortAddress).ToList();
            // Group 1 gets both of its containers: SA 1 from the occupied table and SA 3 from the
            // empty one.
            Assert.Equal(new byte[] { 1, 3 }, containers.Select(c => c.ShortAddress));
            // Assert.Same checks that the occupied container holds the very object the real device
            // manager returns for SA 1.
            Assert.Same(m.Ecg(1), containers[0].DaliRealDevice);
            Assert.Null(containers[1].DaliRealDevice);
            Assert.Equal("Spot", m.Spot.Name);
            Assert.False(m.Spot.IsAssigned);

            // Selecting the spot makes it the selected virtual device, and a match with true and
            // two nulls yields only the spot.
            m.Spot.IsSelected = true;
            Assert.Same(m.Spot, m.Virtual.GetSelectedVirtualDevice());
            Assert.Equal(new IDaliVirtualDevice[] { m.Spot }, m.Virtual.GetEnumerableOfDaliVirtualDevicesMatch(true, null, null));
        }

        [Fact]
        public void RealDevicesLoadWithTypesAddressesAndCommissioningState()
        {
            var m = Load();

            // Device number 2 takes its name from 90214 and its long address from 90215. Its
            // 10-byte sub-info yields a DT8 sub-info with colour temperature but not RGB.
            var ecg2 = m.Ecg(2);
            Assert.Equal(("ECG 2", 0x020202u), (ecg2.Name, ecg2.LongAddress));
            Assert.True(ecg2.HasDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear));
            var dt8 = new SubInformationOfDaliDeviceType8(ecg2.GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear).RawValue);
            Assert.True(dt8.Supports_ColourTemperature);
            Assert.False(dt8.Supports_RGB);
            // Device number 3's state parameter said not commissioned. ECG 1 counts as assigned
            // because group 1's occupied table holds SA 1.
            Assert.Equal(EnumDaliDeviceCommissioningState.dcsNotCommissioned, m.Ecg(5).CommissioningState);
            Assert.True(m.Ecg(1).IsAssignedToDaliGroup);
        }

        [Fact]
        public void DevicesAreAssignedAndDeAssignedAndStoredAtOnce()
        {
            var m = Load();

            // Assigning ECG 3 to the empty SA 3 container moves the container's bit straight from
            // 97010 to 97011, with no save step in between.
            var empty = m.Group(1).AssignedRealDeviceContainers.Single(c => c.DaliRealDevice == null);
            m.Assignments.AssignRealDeviceToContainer(empty, m.Ecg(5));
            Assert.True(InTable(gw[97011], 1, empty.ShortAddress));
            Assert.False(InTable(gw[97010], 1, empty.ShortAddress));

            // Assigning ECG 2 to group 2 creates a container at the device's own short address,
            // which sets group 2, bit 2 in 97011; it is the group's only container.
            m.Assignments.AssignRealDevicesToDaliGroup(m.Group(2), new[] { m.Ecg(2) }.ToList());
            Assert.True(InTable(gw[97011], 2, 2));
            Assert.Single(m.Group(2).AssignedRealDeviceContainers);

            Assert.False(m.Assignments.CanAssignDevices(m.Spot, new[] { m.Ecg(5) }.ToList()));    // a DT6 does not fit a DT8 spot
            // CanAssignDevices only answers, while AssignRealToSingleDevice enforces the same rule
            // by throwing. ECG 2, although already in group 2, is accepted for the spot, and 90105
            // turns 1.
            Assert.Throws<System.InvalidOperationException>(() => m.Assignments.AssignRealToSingleDevice(m.Spot, m.Ecg(5)));
            m.Assignments.AssignRealToSingleDevice(m.Spot, m.Ecg(2));
            Assert.Equal(1L, gw[90105]);

            // The spot is selected so that the command has a selected virtual device to act on,
            // and CanExecute then answers true. Executing it clears the assignment in memory and
            // sets 90105 back to 0.
            var command = new DeAssignRealFromVirtualCommand(m.Assignments);
            m.Spot.IsSelected = true;
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.False(m.Spot.IsAssigned);
            Assert.Equal(0L, gw[90105]);
        }

        [Fact]
        public void VirtualDevicesAreRenamedAndEmptyContainersRemoved()
        {
            var m = Load();
            m.Virtual.RenameDaliVirtualDevice(m.Group(2), new string('ö', 30));      // 60 bytes; the parameter holds 40
            m.Virtual.RenameDaliVirtualDevice(m.Spot, "Reading lamp");
            // The name is cut at whole characters: 20 'ö' make exactly 40 UTF-8 bytes, two bytes
            // each.
            Assert.Equal(new string('ö', 20), gw[100202]);
            Assert.True(Encoding.UTF8.GetByteCount((string)gw[100202]) <= 40);

            var assigned = m.Group(1).AssignedRealDeviceContainers.Single(c => c.DaliRealDevice != null);
            // A container that holds a device is not removed, and the call gives false. Removing
            // all unassigned containers then counts only the SA 3 one, which clears its bit in
            // 97010 while SA 1 stays in 97011.
            Assert.False(m.Virtual.RemoveDaliRealDeviceContainer(assigned));
            Assert.Equal(1, m.Virtual.RemoveAllNotAssignedDaliRealDeviceContainers());
            Assert.False(InTable(gw[97010], 1, 3));
            Assert.True(InTable(gw[97011], 1, 1));

            // A second Load on the same parameters shows that the rename and the removal were
            // stored in the project, not only in the first managers.
            var reloaded = Load();
            Assert.Equal("Reading lamp", reloaded.Spot.Name);
            Assert.Single(reloaded.Group(1).AssignedRealDeviceContainers);
        }

        [Fact]
        public void DevicesAndGroupsAreCommissionedIntoTheProject()
        {
            var m = Load();
            // The assignment makes commissioning required. The two project commissioning steps
            // clear that flag, mark device 2 commissioned at 90216, set group 2 bit 2 in the table
            // at 90073 and write the DT8 code at index 10 of 90070.
            m.Assignments.AssignRealDevicesToDaliGroup(m.Group(2), new[] { m.Ecg(2) }.ToList());
            Assert.True(m.Real.IsCommissioningRequired);

            m.Assignments.DoCommissionDaliDevicesInEtsProject();
            m.Assignments.DoCommissionDaliGroupsInEtsProject();

            Assert.False(m.Real.IsCommissioningRequired);
            Assert.Equal((long)EnumDaliDeviceCommissioningState.dcsCommissioned, gw[90216]);
            Assert.True(InTable(gw[90073], 2, 2));
            Assert.Equal((byte)EnumDaliDeviceType.DT8_ColourControlGear, ((byte[])gw[90070])[10]);
        }

        [Fact]
        public void ScenesLoadFromTheProject()
        {
            // Scene parameters step by 100 per scene: 500101 and 500201 hold the names, and 500102
            // holds scene 1's KNX scene number. All of them are set before the scene manager opens
            // its database.
            gw[500000] = 1L;
            gw[500080] = 2L;
            gw[500101] = "Evening";
            gw[500102] = 5L;
            gw[500201] = "Cinema";
            var scenes = new DaliSceneManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, gw.OpenDatabase());

            // As in Load, the completion handler is registered before the load starts.
            GatewayProject.RunAndWait<System.ComponentModel.RunWorkerCompletedEventArgs>(h => scenes.LoadDaliScenesCompleteEvent += h, scenes.DoLoadDaliScenesFromEtsProject);

            var list = scenes.DaliScenesCache.GetListOfDaliScenes().OrderBy(s => s.Number).ToList();
            Assert.Equal(new[] { "Evening", "Cinema" }, list.Select(s => s.Name));
            // Scene 1 carries KNX scene 5 from 500102; scene 2 sets no number, and both scenes
            // load as active.
            Assert.Equal(5, list[0].KnxSceneNumber);
            Assert.True(list.All(s => s.IsActive));
        }

        /// <summary>
        /// Builds a simulated ECG with one type byte and one sub-info byte. A short address of 0
        /// leaves it unaddressed; in these tests a search then gives such ECGs the next short
        /// addresses after the ones in use.
        /// </summary>
        private static global::Knx.Ets.Sdk.Network.DaliEcg Ecg(uint _nLongAddress, EnumDaliDeviceType _eType, byte _bSubInfo = 0, byte _bShortAddress = 0)
        {
            return new global::Knx.Ets.Sdk.Network.DaliEcg(_nLongAddress, new[] { (byte)_eType }, new[] { _bSubInfo }, _bShortAddress);
        }

        /// <summary>Searches the ECGs of DALI system 1 as the ECG page does (and cancels at once); collects the progress steps.</summary>
        private static System.ComponentModel.RunWorkerCompletedEventArgs Search(Managers _m, List<EnumSearchDaliEvgsState> _steps = null, bool _fCancel = false)
        {
            System.ComponentModel.RunWorkerCompletedEventArgs completed = null;
            // The progress state travels in the event's UserState; when the list is null, the
            // state is dropped.
            _m.Assignments.LoadDaliDevicesFromGatewayProgressChangedEvent += (s, e) => _steps?.Add(((Events.LoadDaliDevicesFromGatewayProgressEventArgs)e.UserState).State);
            // The wrapping handler stores the completion arguments before passing them on, so they
            // are already set when RunAndWait returns.
            GatewayProject.RunAndWait<System.ComponentModel.RunWorkerCompletedEventArgs>(h => _m.Assignments.LoadDaliDevicesFromGatewayCompleteEvent += (s, e) => { completed = e; h(s, e); }, () =>
            {
                _m.Assignments.DoLoadDaliDevicesFromGateway(false, false, false);
                // Cancelling right after the start shows that a cancelled search stores no new
                // ECG.
                if (_fCancel)
                    _m.Assignments.DoCancelLoadDaliDevicesFromGateway();
            });
            return completed;
        }

        [Fact]
        public void EcgsAreFoundOnTheGatewaySortedAndStoredAndTheGatewayIsClaimed()
        {
            var line = gw.Gateway.Lines[0].Ecgs;
            line.Add(Ecg(0x010101, EnumDaliDeviceType.DT6_LED_LampControlGear, 0, 1));
            line.Add(Ecg(0x020202, EnumDaliDeviceType.DT8_ColourControlGear, SubInformationOfDaliDeviceType8.bFLAG_COLOUR_TEMPERATURE, 2));
            line.Add(Ecg(0x0A0A0A, EnumDaliDeviceType.DT8_ColourControlGear, 0x80));
            var m = Load();

            var steps = new List<EnumSearchDaliEvgsState>();
            Search(m, steps);
            // Distinct keeps each state's first appearance, so a step reported more than once does
            // not break the comparison with the enumeration's declaration order.
            Assert.Equal((EnumSearchDaliEvgsState[])Enum.GetValues(typeof(EnumSearchDaliEvgsState)), steps.Distinct().ToArray());   // every step, in order
            Assert.Equal(new byte[] { 1, 2, 3 }, m.Real.GetEnumerableOfDaliRealDevicesOrderByInstanceNumber().Select(d => d.ShortAddress).OrderBy(b => b));   // ECG 3 at SA 5 was not found
            // The new ECG took SA 3 and instance 3, whose long-address slot is 90111 + 200 + 4 =
            // 90315; its sub-info 0x80 reads as RGB support.
            Assert.Equal(0x0A0A0Au, m.Ecg(3).LongAddress);
            Assert.True(new SubInformationOfDaliDeviceType8(m.Ecg(3).GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear).RawValue).Supports_RGB);
            Assert.Equal(0x0A0A0AL, gw[90111 + 200 + 4]);
            ulong lProjectDeviceId = CSHelper.ToUInt64((byte[])gw[300000]);
            Assert.NotEqual(0UL, lProjectDeviceId);
            Assert.Equal(lProjectDeviceId, gw.Gateway.Lines[0].ProjectDeviceId);

            line[1] = Ecg(0x0B0B0B, EnumDaliDeviceType.DT8_ColourControlGear, 0, 2);                    // replaced by one of its kind at its short address
            line.Add(Ecg(0x0C0C0C, EnumDaliDeviceType.DT6_LED_LampControlGear));
            // The second search runs on the same managers. The gateway is already claimed, so the
            // id update step is skipped. ECG 2 takes the new long address but keeps its name and
            // needs commissioning again, and the new DT6 ECG becomes instance 4 at SA 4.
            steps.Clear();
            Search(m, steps);
            Assert.DoesNotContain(EnumSearchDaliEvgsState.UpdateProjectDeviceId, steps);
            Assert.Equal(0x0B0B0Bu, m.Ecg(2).LongAddress);
            Assert.Equal("ECG 2", m.Ecg(2).Name);                                                         // corrected in place
            Assert.Equal(EnumDaliDeviceCommissioningState.dcsCommissioningRequired, m.Ecg(2).CommissioningState);
            Assert.Equal(0x0C0C0Cu, m.Ecg(4).LongAddress);
            Assert.Equal(4, m.Real.GetEnumerableOfDaliRealDevicesOrderByInstanceNumber().Count());

            // After the cancelled search, no device is found at SA 5.
            line.Add(Ecg(0x0D0D0D, EnumDaliDeviceType.DT6_LED_LampControlGear));
            Assert.True(Search(m, _fCancel: true).Cancelled);
            Assert.Null(m.Ecg(5));
        }

        [Fact]
        public void AnEcgThatReportsAnUnknownDeviceTypeDoesNotStopTheSearch()
        {
            var line = gw.Gateway.Lines[0].Ecgs;
            line.Add(Ecg(0x010101, EnumDaliDeviceType.DT6_LED_LampControlGear, 0, 1));
            // The second ECG reports two type bytes, DT6 and 50, along with two sub-info bytes.
            // The search still ends without error, and ECG 1 is found.
            line.Add(new global::Knx.Ets.Sdk.Network.DaliEcg(0x020202, new byte[] { (byte)EnumDaliDeviceType.DT6_LED_LampControlGear, 50 }, new byte[2], 2));
            var m = Load();

            Assert.Null(Search(m).Error);
            Assert.Equal(0x010101u, m.Ecg(1).LongAddress);
        }

        /// <summary>The ECGs of the project, on the gateway's line 1 at the given short addresses.</summary>
        private global::Knx.Ets.Sdk.Network.DaliLine LineWithTheProjectsEcgs(byte _bSa1, byte _bSa2, byte _bSa5)
        {
            var line = gw.Gateway.Lines[0];
            line.Ecgs.Add(Ecg(0x010101, EnumDaliDeviceType.DT6_LED_LampControlGear, 0, _bSa1));
            line.Ecgs.Add(Ecg(0x020202, EnumDaliDeviceType.DT8_ColourControlGear, SubInformationOfDaliDeviceType8.bFLAG_COLOUR_TEMPERATURE, _bSa2));
            line.Ecgs.Add(Ecg(0x050505, EnumDaliDeviceType.DT6_LED_LampControlGear, 0, _bSa5));
            return line;
        }

        [Fact]
        public void AGatewayOfAnotherHardwareTypeOrOfAnotherProjectIsRefused()
        {
            var line = LineWithTheProjectsEcgs(0, 0, 0);
            var m = Load();
            // Raising byte 5 of the hardware type read from interface object 0 makes the search
            // fail with InvalidHardwareTypeException; the byte is set back before the next case.
            byte[] baHardwareType = gw.Gateway.BusDevice.GetInterfaceObject(0).GetProperty(global::Knx.Ets.Sdk.Network.DaliGateway.bPID_HARDWARE_TYPE).Value;

            baHardwareType[5]++;
            Assert.IsType<Exceptions.InvalidHardwareTypeException>(Search(m).Error);
            baHardwareType[5]--;
            // With another project device id on the line, the search fails with
            // InvalidProjectDeviceIdException and leaves every ECG unaddressed. Once 300000 holds
            // the same id as 6 bytes, the search succeeds and gives the ECGs 1, 2 and 3 in line
            // order.
            line.ProjectDeviceId = 0x123456789ABC;
            Assert.IsType<Exceptions.InvalidProjectDeviceIdException>(Search(m).Error);
            Assert.All(line.Ecgs, e => Assert.Equal(0, e.ShortAddress));

            gw[300000] = CSHelper.To6ByteArray(0x123456789ABC);
            Assert.Null(Search(m).Error);
            Assert.Equal(new byte[] { 1, 2, 3 }, line.Ecgs.Select(e => e.ShortAddress));
        }

        [Fact]
        public void DevicesAndGroupsAreCommissionedIntoTheGateway()
        {
            var line = LineWithTheProjectsEcgs(0, 0, 0);
            var m = Load();

            // Commissioning moves the unaddressed ECGs to their project short addresses 1, 2 and
            // 5, matched by long address, and adds ECG 1 to group 1. The previously uncommissioned
            // ECG 3 ends commissioned with no group.
            GatewayProject.RunAndWait<System.ComponentModel.RunWorkerCompletedEventArgs>(h => m.Assignments.CommissionDaliDevicesCompleteEvent += h,
                () => m.Assignments.DoCommissioning(m.DeviceCommunication, false, false));

            Assert.Equal(new byte[] { 1, 2, 5 }, line.Ecgs.Select(e => e.ShortAddress));
            Assert.Equal(0x050505u, line.LongAddressAt(0xD2, 5));
            Assert.Equal(new[] { 1 }, line.Ecg(1).Groups);
            Assert.Empty(line.Ecg(5).Groups);
            Assert.False(m.Real.IsCommissioningRequired);
            Assert.Equal(EnumDaliDeviceCommissioningState.dcsCommissioned, m.Ecg(5).CommissioningState);
        }

        [Fact]
        public async System.Threading.Tasks.Task SelectedEcgsBlinkAndTheEcgsAreReset()
        {
            var line = LineWithTheProjectsEcgs(1, 2, 5);
            var m = Load();
            var gatewayFunctions = m.DeviceCommunication.GatewayFunctions.GetDaliSystem(EnumDaliSystem.Dali1);

            // ECG 1 and ECG 3 (at SA 5) are selected, so the first and third line ECGs blink;
            // stopping with a null list stops every ECG.
            m.Ecg(1).IsSelected = m.Ecg(5).IsSelected = true;
            var selected = new List<IDaliRealDevice>();
            m.Real.GetSelectedDaliRealDevices(ref selected);
            Assert.False((await gatewayFunctions.BlinkSelectedDaliRealDevices(selected, EnumBlink.Start)).HasError);
            Assert.Equal(new[] { true, false, true }, line.Ecgs.Select(e => e.IsBlinking));
            Assert.False((await gatewayFunctions.BlinkSelectedDaliRealDevices(null, EnumBlink.Stop)).HasError);
            Assert.DoesNotContain(line.Ecgs, e => e.IsBlinking);

            // The gateway's part of CallResetDaliEvgsCommand (the command itself asks through message boxes whose caption
            // comes from DaliGwDca, a class that Mono can't load for its WPF field).
            Assert.True((await gatewayFunctions.ResetDaliEvgs()).Success);
            Assert.All(line.Ecgs, e => Assert.Equal(0, e.ShortAddress));
            ulong lProjectDeviceId = CSInterfaceObjectDaliSystem.GenerateProjectDeviceId();
            Assert.False((await gatewayFunctions.SetProjectDeviceId(lProjectDeviceId)).HasError);
            Assert.Equal(lProjectDeviceId, line.ProjectDeviceId);
        }

        [Fact]
        public async System.Threading.Tasks.Task TheDaliTestCommandsReachTheEcgsWhereCommissioningPutThemAndAnErrorOfTheGatewayIsReported()
        {
            // The ECGs start at 1, 2 and 5.
            var line = LineWithTheProjectsEcgs(1, 2, 5);
            var m = Load();
            m.Assignments.AssignRealToSingleDevice(m.Spot, m.Ecg(2));                        // the DT8 ECG found at SA 2 goes to the spot's SA 10
            GatewayProject.RunAndWait<System.ComponentModel.RunWorkerCompletedEventArgs>(h => m.Assignments.CommissionDaliDevicesCompleteEvent += h,
                () => m.Assignments.DoCommissioning(m.DeviceCommunication, false, false));
            Assert.Equal(new byte[] { 1, 10, 5 }, line.Ecgs.Select(e => e.ShortAddress));
            var functions = m.DeviceCommunication.GatewayFunctions;
            var gatewayFunctions = functions.GetDaliSystem(EnumDaliSystem.Dali1);
            GatewayFunctionException funcError = null;
            // Keeps the last function error the gateway reports, for the final check.
            gatewayFunctions.UpdateGatewayFunctionState += (s, e) => funcError = e.FuncError;
            // Runs one command and waits until the function call turns inactive. The handler is
            // registered before Execute so the end can't be missed, and TrySetResult lets handlers
            // left over from earlier calls fire again without throwing.
            System.Threading.Tasks.Task Call(System.Windows.Input.ICommand _command, object _parameter = null)
            {
                var ended = new System.Threading.Tasks.TaskCompletionSource<bool>();
                gatewayFunctions.FunctionCallIsActiveChanged += (s, e) => { if (!e.IsActive) ended.TrySetResult(true); };
                _command.Execute(_parameter);
                return ended.Task;
            }

            // Blinking project ECG 2 reaches the second line ECG, which now answers at SA 10.
            Assert.False((await gatewayFunctions.BlinkSelectedDaliRealDevices(new List<IDaliRealDevice> { m.Ecg(2) }, EnumBlink.Start)).HasError);
            Assert.Equal(new[] { false, true, false }, line.Ecgs.Select(e => e.IsBlinking));
            // Group commands reach only ECG 1, the only member of group 1.
            await Call(new CallSwitchDaliGroupCommand(functions, EnumDaliSystem.Dali1, m.Group(1), EnumSwitch.On));
            Assert.Equal(new[] { true, false, false }, line.Ecgs.Select(e => e.IsOn));
            await Call(new CallSetDaliGroupBrightnessCommand(functions, EnumDaliSystem.Dali1, m.Group(1)), (byte)40);
            Assert.Equal(new byte[] { 40, 0, 0 }, line.Ecgs.Select(e => e.Brightness));
            await Call(new CallSetDaliGroupColourTempCommand(functions, EnumDaliSystem.Dali1, m.Group(1)), (ushort)3000);
            // The RGB value 0xFF112233 arrives as 0x00112233 with colour type 0, so its top byte
            // is dropped.
            await Call(new CallSetDaliGroupColourCommand(functions, EnumDaliSystem.Dali1, m.Group(1), EnumColourType.Rgb), 0xFF112233u);   // no white for RGB
            Assert.Equal(((ushort)3000, 0x00112233u, (byte)0), (line.Ecg(1).ColourTemperature, line.Ecg(1).Colour, line.Ecg(1).ColourType));
            await Call(new CallSwitchAllDaliDevicesCommand(functions, EnumDaliSystem.Dali1, EnumSwitch.Off));
            Assert.DoesNotContain(line.Ecgs, e => e.IsOn);

            // Commands for project ECG 2 and for the spot both reach the ECG at SA 10.
            await Call(new CallSwitchDaliDeviceCommand(functions, EnumDaliSystem.Dali1, m.Ecg(2), EnumSwitch.On));
            Assert.True(line.Ecg(10).IsOn);
            await Call(new CallSetDaliDeviceColourTempAndBrightnessCommand(functions, EnumDaliSystem.Dali1, m.Ecg(2)), new CommandParameterColourTempAndBrightness(2700, 60));
            Assert.Equal(((ushort)2700, (byte)60), (line.Ecg(10).ColourTemperature, line.Ecg(10).Brightness));
            await Call(new CallSetDaliDeviceColourAndBrightnessCommand(functions, EnumDaliSystem.Dali1, m.Ecg(2), EnumColourType.Rgbw),
                new CommandParameterColourAndBrightness(new RgbwColour(0x22, 0x33, 0x44, 0x11).RgbwColourValue, 80));
            // RgbwColour(0x22, 0x33, 0x44, 0x11) arrives as 0x11223344 with colour type 1: the
            // fourth argument becomes the top byte.
            Assert.Equal((0x11223344u, (byte)1, (byte)80), (line.Ecg(10).Colour, line.Ecg(10).ColourType, line.Ecg(10).Brightness));
            await Call(new CallSetDaliSingleDeviceColourTempCommand(functions, EnumDaliSystem.Dali1, m.Spot), (ushort)5000);
            await Call(new CallSetDaliSingleDeviceColourCommand(functions, EnumDaliSystem.Dali1, m.Spot, EnumColourType.Rgbw), 0x01020304u);
            Assert.Equal(((ushort)5000, 0x01020304u), (line.Ecg(10).ColourTemperature, line.Ecg(10).Colour));

            // Scene 1, with KNX scene 5, is learnt while the ECG at SA 10 is on at brightness 80.
            // Brightness 0 then switches it off, and activating the scene restores it to on at 80.
            var scene = new DaliScene(1, "Evening", 5, true);
            await Call(new CallLearnDaliSceneCommand(functions, EnumDaliSystem.Dali1, scene));
            await Call(new CallSetDaliDeviceBrightnessCommand(functions, EnumDaliSystem.Dali1, m.Ecg(2)), (byte)0);
            Assert.False(line.Ecg(10).IsOn);
            await Call(new CallActivateDaliSceneCommand(functions, EnumDaliSystem.Dali1, scene));
            Assert.Equal((true, (byte)80), (line.Ecg(10).IsOn, line.Ecg(10).Brightness));

            // With the line's error state set, switching all on fails. The reported error wraps an
            // InvalidGatewayFunctionCallException whose function state is StandbyPowerOff, and ECG
            // 1 stays off.
            line.ErrorState = (byte)EnumDaliSystemFunctionState.StandbyPowerOff;
            await Call(new CallSwitchAllDaliDevicesCommand(functions, EnumDaliSystem.Dali1, EnumSwitch.On));
            Assert.Equal(EnumDaliSystemFunctionState.StandbyPowerOff, GatewayFunctionsDaliSystem.GetFunctionState((Exceptions.InvalidGatewayFunctionCallException)funcError.InnerException));
            Assert.False(line.Ecg(1).IsOn);
        }
    }
}
