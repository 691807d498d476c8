/*
 * Sets up sensor parameters for DALI system 1 in the constructor, which xUnit runs anew for each
 * test, so every test starts from two sensor channels and two real sensors at short addresses 5
 * and 7. Load joins the database, device communication, channel, real sensor and assignment
 * managers and loads both sides. The tests then check loading, restored and rejected assignments,
 * the assign and de-assign commands with the values they store, and name limits. Further tests
 * cover removal, settings flags, product version and error flags, and a search, identify and reset
 * against the gateway object on the project's bus.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Dratalix.CS.DaliGwDca.Helper;
using Xunit;

namespace Dratalix.CS.DaliGwDca.Tests
{
    /// <summary>
    /// The sensor side of DALI system 1, stored in the ETS project and driven as CreateDcaUi and the
    /// sensors view join it.
    /// </summary>
    public class SensorJobsTests
    {
        private readonly GatewayProject gw = new GatewayProject();

        public SensorJobsTests()
        {
            gw[417000] = 1L;                                              // DALI sensors enabled
            gw[400001] = 2L;                                              // two sensor channels
            gw[400100] = (long)EnumAppSensorType.stSensorRotaryEncoder;   // slots: pushbutton, encoder
            gw[400101] = "Hall";
            // A slot value packs the short address in its high byte and the instance number in its
            // low byte, as the later assertions show: SA 7 instance 1 is stored as 0x0701, and
            // 0xFFFF marks an empty slot.
            gw[400103] = 0x0501L;                                         // slot 1 holds instance 1 of SA 5
            gw[400200] = (long)EnumAppSensorType.stSensorPresence;        // slot: presence
            gw[400201] = "Office";

            // Real sensor n uses the block 410n00: short address at +0, long address at +2,
            // instance types at +3, sub-infos at +4 and name at +5.
            gw[410100] = 5L;                                              // real sensor 1 at SA 5
            gw[410102] = 0x123456L;
            gw[410103] = Types(EnumDaliSensorInstanceType.itPushButton, EnumDaliSensorInstanceType.itEncoder);
            gw[410104] = SubInfos(0x0100, 0x0000);                        // a generic pushbutton
            gw[410105] = "Sensor 1";
            gw[410200] = 7L;                                              // real sensor 2 at SA 7
            gw[410202] = 0x654321L;
            gw[410203] = Types(EnumDaliSensorInstanceType.itPresence);
            gw[410204] = SubInfos(0x0000);
            gw[410205] = "Sensor 2";
        }

        /// <summary>
        /// Builds the 32-byte instance type list: one byte per given type, padded with 0xFF. More
        /// than 32 types gives Repeat a negative count, which throws.
        /// </summary>
        private static byte[] Types(params EnumDaliSensorInstanceType[] _types)
        {
            return _types.Select(t => (byte)t).Concat(Enumerable.Repeat((byte)0xFF, 32 - _types.Length)).ToArray();
        }

        /// <summary>
        /// Builds the 64-byte sub-info list: two bytes per value from CSHelper.To2ByteArray, padded
        /// with zeros, which leaves room for 32 values.
        /// </summary>
        private static byte[] SubInfos(params ushort[] _subInfos)
        {
            return _subInfos.SelectMany(CSHelper.To2ByteArray).Concat(new byte[64 - 2 * _subInfos.Length]).ToArray();
        }

        /// <summary>
        /// Holds the managers that Load joins, so a test can reach them and look up channels and
        /// sensors.
        /// </summary>
        private sealed class Managers
        {
            public DatabaseManager Database;
            public DaliSensorChannelManager Channels;
            public DaliRealSensorManager Sensors;
            public DaliSensorAssignmentManager Assignments;
            public DeviceCommunication DeviceCommunication;

            public IDaliSensorChannel Channel(uint _n) => Channels.GetDaliSensorChannelFromInstanceNumber(_n);
            /// <summary>
            /// Returns null when no sensor has that short address, which the removal and search
            /// tests rely on.
            /// </summary>
            public IDaliRealSensor Sensor(byte _bShortAddress) => Sensors.GetDaliRealSensorFromShortAddress(_bShortAddress);
        }

        /// <summary>Joins the managers as CreateDcaUi does and loads both sides as the sensors view does.</summary>
        private Managers Load()
        {
            var m = new Managers { Database = gw.OpenDatabase() };
            // The same device communication object is handed to the assignment manager and to the
            // sensor manager's Init. It is told whether the database reports a second DALI system.
            var deviceCommunication = m.DeviceCommunication = new DeviceCommunication(gw.Log, gw.EtsInfo, gw.Project, gw.Device, m.Database.HasSecondDaliSystem());
            m.Channels = new DaliSensorChannelManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, m.Database);
            m.Sensors = new DaliRealSensorManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, m.Database);
            m.Assignments = new DaliSensorAssignmentManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, m.Database, deviceCommunication, m.Channels, m.Sensors);
            // Assignments.Init runs before the sensor manager's Init and before either load
            // starts. The test then waits for the assignment manager's completion event, not for
            // the loaders' own events.
            m.Assignments.Init();
            m.Sensors.Init(deviceCommunication);
            GatewayProject.RunAndWait<Events.LoadDaliSensorsFromEtsProjectCompleteEventArgs>(h => m.Assignments.LoadDaliSensorsCompleteEvent += h, () =>
            {
                m.Channels.DoLoadDaliSensorChannelsFromEtsProject();
                m.Sensors.DoLoadRealDaliSensorsFromEtsProject();
            });
            return m;
        }

        [Fact]
        public void SensorChannelsLoadFromTheProjectWithTheirSlots()
        {
            var channels = new DaliSensorChannelManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, gw.OpenDatabase());
            // Here the channel manager runs alone, and the test waits for its own completion
            // event.
            GatewayProject.RunAndWait<System.ComponentModel.RunWorkerCompletedEventArgs>(h => channels.LoadDaliSensorsFromEtsProjectCompleteEvent += h, channels.DoLoadDaliSensorChannelsFromEtsProject);

            // Sorting by instance number keeps the checks independent of the order in which the
            // manager returns channels.
            var list = channels.GetEnumerableOfDaliSensorChannels().OrderBy(c => c.InstanceNumber).ToList();
            Assert.Equal(new[] { "Hall", "Office" }, list.Select(c => c.Name));
            Assert.Equal(new[] { EnumAppSensorType.stSensorRotaryEncoder, EnumAppSensorType.stSensorPresence }, list.Select(c => c.SensorType).ToArray());
            Assert.Equal(new[] { EnumDaliSensorInstanceType.itPushButton, EnumDaliSensorInstanceType.itEncoder }, list[0].SensorInstanceContainers.Select(c => c.Type).ToArray());
            var slot = list[0].GetDaliRealSensorInstanceContainer(1);
            Assert.True(slot.IsPreparedForAssignment);
            // The prepared pair comes from 0x0501 in the constructor: short address 5, instance 1.
            // Channel 2's slot has no stored value, so it is not prepared.
            Assert.Equal((5, 1u), (slot.PreparedEtsShortAddressOfAssignedSensor, slot.PreparedInstanceNumberOfAssignedSensorInstance));
            Assert.False(list[1].GetDaliRealSensorInstanceContainer(1).IsPreparedForAssignment);
        }

        [Fact]
        public void RealSensorsLoadAndTheSavedAssignmentsAreRestored()
        {
            var m = Load();

            var sensor = m.Sensor(5);
            Assert.Equal(("Sensor 1", 0x123456u), (sensor.Name, sensor.LongAddress));
            Assert.Equal(new[] { EnumDaliSensorInstanceType.itPushButton, EnumDaliSensorInstanceType.itEncoder }, sensor.SensorInstances.Select(i => i.Type).ToArray());
            Assert.Single(m.Sensor(7).SensorInstances);
            // Assert.Same shows that the slot holds the very instance object of sensor 5.
            Assert.Same(sensor.GetDaliRealSensorInstance(1), m.Channel(1).GetDaliRealSensorInstanceContainer(1).AssignedSensorInstance);
            Assert.True(sensor.GetDaliRealSensorInstance(1).IsAssigned);
        }

        [Fact]
        public void ASavedAssignmentToAMissingInstanceResetsTheWholeChannel()
        {
            // Sensor 5 has only two instances, so this slot value is invalid. The test expects
            // slot 1's valid assignment to be dropped as well.
            gw[400105] = 0x0503L;                                         // slot 2 holds instance 3 of SA 5, which SA 5 lacks
            var m = Load();

            Assert.Null(m.Channel(1).GetDaliRealSensorInstanceContainer(1).AssignedSensorInstance);
            Assert.False(m.Sensor(5).GetDaliRealSensorInstance(1).IsAssigned);
            Assert.False(m.Sensor(5).HasAssignedRealSensorInstance);
        }

        [Fact]
        public void AnInstanceIsAssignedToASlotAndStoredAtOnce()
        {
            var m = Load();
            var command = new AssignRealSensorInstanceToContainerCommand(m.Assignments);
            var presenceSlot = m.Channel(2).GetDaliRealSensorInstanceContainer(1);

            m.Sensor(5).GetDaliRealSensorInstance(2).IsSelected = true;
            presenceSlot.IsSelected = true;
            Assert.False(command.CanExecute(null));            // an encoder does not fit a presence slot
            // The command reads the current selection, and the direct check rejects the same pair.
            Assert.False(m.Assignments.CanAssignSensorInstance(presenceSlot, m.Sensor(5).GetDaliRealSensorInstance(2)));

            m.Sensor(5).GetDaliRealSensorInstance(2).IsSelected = false;
            m.Sensor(7).GetDaliRealSensorInstance(1).IsSelected = true;
            Assert.True(command.CanExecute(null));
            // Execute writes the slot parameter at once, with no separate save step.
            command.Execute(null);
            Assert.Equal(0x0701L, gw[400203]);

            // A direct assignment to slot 2 of channel 1 stores 0x0502 and also writes the
            // instance's type into the preceding parameter.
            m.Assignments.AssignRealSensorInstanceToContainer(m.Channel(1).GetDaliRealSensorInstanceContainer(2), m.Sensor(5).GetDaliRealSensorInstance(2));
            Assert.Equal(0x0502L, gw[400105]);
            Assert.Equal((long)EnumDaliSensorInstanceType.itEncoder, gw[400104]);
        }

        [Fact]
        public void ASlotAndAWholeChannelAreDeAssignedThroughTheCommand()
        {
            var m = Load();
            m.Assignments.AssignRealSensorInstanceToContainer(m.Channel(1).GetDaliRealSensorInstanceContainer(2), m.Sensor(5).GetDaliRealSensorInstance(2));
            var command = new DeAssignRealSensorInstanceFromContainerCommand(m.Assignments);

            // With only slot 2 selected, the command clears that slot and leaves slot 1 at 0x0501.
            m.Channel(1).GetDaliRealSensorInstanceContainer(2).IsSelected = true;
            command.Execute(null);
            Assert.Equal(0xFFFFL, gw[400105]);
            Assert.Equal(0x0501L, gw[400103]);

            m.Channel(1).GetDaliRealSensorInstanceContainer(2).IsSelected = false;
            // With the whole channel selected, every remaining slot is cleared. After that nothing
            // is assigned, so the command can no longer run even though the channel stays
            // selected.
            m.Channel(1).IsSelected = true;
            command.Execute(null);
            Assert.Equal(0xFFFFL, gw[400103]);
            Assert.False(m.Sensor(5).HasAssignedRealSensorInstance);
            Assert.False(command.CanExecute(null));
        }

        [Fact]
        public void RenamedChannelsAndSensorsAreCutToTheirByteLimitAndReadBack()
        {
            var m = Load();
            // The name is cut on character boundaries: 40 bytes hold exactly 20 of these two-byte
            // characters, which is what the reload expects.
            string sLong = new string('ä', 30);                  // 60 bytes in UTF-8; the parameters hold 40
            m.Channels.RenameDaliSensorChannel(m.Channel(1), sLong);
            m.Sensors.RenameDaliRealSensor(m.Sensor(7), "Window contact");

            // A second Load builds new managers, so the names are read back from the parameters
            // rather than from the objects renamed above.
            var reloaded = Load();
            Assert.Equal(new string('ä', 20), reloaded.Channel(1).Name);
            Assert.True(Encoding.UTF8.GetByteCount((string)gw[400101]) <= 40);
            Assert.Equal("Window contact", reloaded.Sensor(7).Name);
        }

        [Fact]
        public void OnlySelectedSensorsThatAreNotAssignedAreRemoved()
        {
            var m = Load();
            m.Sensor(5).IsSelected = true;
            m.Sensor(7).IsSelected = true;
            // Removal is refused while the selection includes sensor 5, whose instance is
            // assigned.
            Assert.False(m.Sensors.CanRemoveAllSelectedDaliRealSensors());

            m.Sensor(5).IsSelected = false;
            // With only sensor 7 selected, one sensor is removed: its short address parameter
            // becomes 0 and sensor 5's block is untouched.
            Assert.Equal(1, m.Sensors.RemoveAllSelectedNotAssignedDaliRealSensors());
            Assert.Null(m.Sensor(7));
            Assert.Equal(0L, gw[410200]);
            Assert.Equal(5L, gw[410100]);
        }

        [Fact]
        public void SensorOptionsAreStoredInTheSettingsParameters()
        {
            var settings = gw.OpenDatabase().DeviceParameters.GetDaliSystem(EnumDaliSystem.Dali1).Settings.Sensors;
            // Setting a flag writes its parameter immediately, as 1 for true; ResetToDefault below
            // writes 0 back.
            settings.FlagPartialCommissioning = true;
            Assert.Equal(1L, gw[90030]);
            Assert.False(settings.FlagUseProjectedName);

            gw[90031] = 1L;
            Assert.True(gw.OpenDatabase().DeviceParameters.GetDaliSystem(EnumDaliSystem.Dali1).Settings.Sensors.FlagUseProjectedName);
            settings.ResetToDefault();
            Assert.Equal(0L, gw[90030]);
        }

        [Fact]
        public void ProductVersionSecondSystemAndErrorFlagsComeFromTheParameters()
        {
            var database = gw.OpenDatabase();
            // Version 2 is the default that GatewayProject writes to parameter 200005.
            Assert.Equal(2, database.GetProductVersion());
            Assert.False(database.HasSecondDaliSystem());
            gw[200004] = 1L;                                   // ignored while there is one system
            Assert.Equal(EnumErrorState.NoError, ViewModelsHelper.GetErrorStateFromDatabase(database));

            // The same database object picks up the changed configuration without being reopened.
            // With two systems, both error flags are reported.
            gw[200001] = (long)EnumDaliSystemConfiguration.DaliSystem1And2;
            gw[200003] = 1L;
            Assert.True(database.HasSecondDaliSystem());
            Assert.Equal(EnumErrorState.ErrorDaliSystem1 | EnumErrorState.ErrorDaliSystem2, ViewModelsHelper.GetErrorStateFromDatabase(database));
        }

        [Fact]
        public void MissingParametersFallBackOrAreReportedAsErrors()
        {
            // Removing the parameter from the device makes GetProductVersion fall back to 1
            // instead of failing.
            gw.EtsDevice.ParameterInstanceRefs.RemoveAll(p => p.ParameterRef.Id.Contains("_P-200005_"));
            var database = gw.OpenDatabase();
            Assert.Equal(1, database.GetProductVersion());
            // Writing the name of sensor channel 40 must raise the database parameter exception.
            Assert.Throws<Exceptions.EtsDatabaseParameterExcpetion>(() => database.DeviceParameters.GetDaliSystem(EnumDaliSystem.Dali1).DaliSensorChannels.GetSensorChannel(40).Name = "x");
        }

        [Fact]
        public async System.Threading.Tasks.Task SensorsAreFoundOnTheGatewayIdentifiedAndReset()
        {
            var line = gw.Gateway.Lines[0];
            // The first sensor matches project sensor 1 by long address and has short address 5.
            // The second is unknown to the project and gets no short address argument.
            line.Sensors.Add(new global::Knx.Ets.Sdk.Network.DaliSensor(0x123456, Types(EnumDaliSensorInstanceType.itPushButton, EnumDaliSensorInstanceType.itEncoder), SubInfos(0x0100, 0x0000), 5));
            line.Sensors.Add(new global::Knx.Ets.Sdk.Network.DaliSensor(0x777777, Types(EnumDaliSensorInstanceType.itLightness), SubInfos(0x0000)));
            var m = Load();

            var steps = new List<EnumSearchDaliControlDevicesState>();
            // The handler is attached before the search starts and records each progress state in
            // order.
            m.Assignments.LoadDaliSensorsFromGatewayProgressChangedEvent += (s, e) => steps.Add(((Events.LoadDaliSensorsFromGatewayProgressEventArgs)e.UserState).State);
            GatewayProject.RunAndWait<System.ComponentModel.RunWorkerCompletedEventArgs>(h => m.Assignments.LoadDaliSensorsFromGatewayCompleteEvent += h, () => m.Assignments.DoLoadDaliSensorsFromGateway(false));

            // After the search the new sensor has short address 1, and the known sensor keeps 5.
            Assert.Equal(new byte[] { 5, 1 }, line.Sensors.Select(s => s.ShortAddress));
            Assert.Equal(0x777777u, m.Sensor(1).LongAddress);
            Assert.Null(m.Sensor(7));                                                     // not found and not assigned
            // The new long address must appear in one of the 64 sensor blocks: n = 0 reads 410102,
            // n = 1 reads 410202.
            Assert.Contains(Enumerable.Range(0, 64), n => (long)gw[(uint)(410102 + n * 100)] == 0x777777);
            Assert.Contains(EnumSearchDaliControlDevicesState.UpdateProjectDeviceId, steps);
            // The project device id stored as bytes in parameter 300000 must equal the id the line
            // now holds.
            Assert.Equal(CSHelper.ToUInt64((byte[])gw[300000]), line.ProjectDeviceId);

            var gatewayFunctions = m.DeviceCommunication.GatewayFunctions.GetDaliSystem(EnumDaliSystem.Dali1);
            m.Sensor(1).IsSelected = true;
            var selected = new List<IDaliRealSensor>();
            m.Sensors.GetSelectedDaliRealSensors(ref selected);
            // Only sensor 1, the second on the line, is selected, so only it identifies. Stopping
            // with a null list ends identifying on every sensor.
            Assert.False((await gatewayFunctions.IdentifySelectedDaliRealSensors(selected, EnumIdentify.Start)).HasError);
            Assert.Equal(new[] { false, true }, line.Sensors.Select(s => s.IsIdentifying));
            Assert.False((await gatewayFunctions.IdentifySelectedDaliRealSensors(null, EnumIdentify.Stop)).HasError);
            Assert.DoesNotContain(line.Sensors, s => s.IsIdentifying);

            // The gateway's part of CallResetDaliSensorsCommand (its message boxes take their caption from DaliGwDca, which Mono can't load).
            Assert.True((await gatewayFunctions.ResetDaliControlDevices()).Success);
            Assert.All(line.Sensors, s => Assert.Equal(0, s.ShortAddress));
        }
    }
}
