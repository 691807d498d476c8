using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dratalix.CS.DaliGwDca;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.Knx.Ets.Sdk.Project;
using Xunit;
using Ets = Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.Tests
{
    /// <summary>
    /// An ETS project holding one gateway device with the parameters of its application program,
    /// seen through the maker's wrapper as the plug-in sees it.
    /// </summary>
    internal sealed class GatewayProject
    {
        public Ets.Project EtsProject { get; } = new Ets.Project("P-1", "Test project");
        public Ets.Device EtsDevice { get; } = Ets.GatewayApplicationProgram.CreateDevice("P-1_DI-1", "Gateway");
        public IInitializationContext Context { get; }
        public IProject Project { get; }
        public IDevice Device { get; }
        public ILogger Log { get; } = new CSLoggerEts("Tests");
        public IEtsInfo EtsInfo { get; }
        /// <summary>The gateway hardware's stand-in, on the project's bus at the device's address.</summary>
        public global::Knx.Ets.Sdk.Network.DaliGateway Gateway { get; }

        public GatewayProject(byte _bProductVersion = 2)
        {
            EtsDevice.IndividualAddress = 0x1105;
            EtsProject.Devices.Add(EtsDevice);
            Context = new InitializationContextAdapter(new global::Knx.Ets.Sdk.AddIns.AddInViews.InitializationContext(EtsProject, "Tests"));
            Project = Context.Project;
            Device = new EnumerableDeviceAdapter(new[] { EtsDevice }).Single();
            EtsInfo = new CSEtsInfo(Log, Context, "Tests");
            this[200005] = (long)_bProductVersion;
            Gateway = new global::Knx.Ets.Sdk.Network.DaliGateway(EtsDevice);
            EtsProject.Bus.Attach(0x1105, Gateway.BusDevice);
            SynchronizationContext.SetSynchronizationContext(new UiThreadContext());
        }

        /// <summary>
        /// Runs the workers' progress reports and completions one at a time, in the order they were posted, as ETS's UI thread does.
        /// </summary>
        private sealed class UiThreadContext : SynchronizationContext
        {
            private static readonly object s_gate = new object();
            private static Task s_last = Task.CompletedTask;

            public override void Post(SendOrPostCallback _callback, object _state)
            {
                lock (s_gate)
                    s_last = s_last.ContinueWith(_ => { SetSynchronizationContext(this); _callback(_state); }, TaskScheduler.Default);
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>The value the ETS device holds for a numeric parameter id.</summary>
        public object this[uint _nParaId]
        {
            get { return Parameter(_nParaId).Value; }
            set { Parameter(_nParaId).Value = value; }
        }

        private Ets.ParameterInstanceRef Parameter(uint _nParaId)
        {
            return EtsDevice.ParameterInstanceRefs.Single(p => p.ParameterRef.Id.EndsWith("_P-" + _nParaId + "_R-1"));
        }

        /// <summary>Opens the storage as DaliGwDca.GetDcaUi does.</summary>
        public DatabaseManager OpenDatabase()
        {
            var databaseManager = new DatabaseManager(Log, Project, Device);
            databaseManager.Init();
            return databaseManager;
        }

        /// <summary>Starts a background job and waits for the event that ends it.</summary>
        public static void RunAndWait<T>(Action<EventHandler<T>> _subscribe, Action _start) where T : EventArgs
        {
            using (var done = new ManualResetEventSlim())
            {
                _subscribe((s, e) => done.Set());
                _start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)), "the job did not end");
            }
        }
    }
}
