// Does ETS's part for the DALI gateway plug-in: a stand-in project with one gateway device and the
// gateway hardware's stand-in on the project's in-memory bus, the plug-in's Initialize and
// GetDcaUi, and a window showing the element it returns. Runs where WPF runs (Windows).
using System;
using System.Linq;
using System.Windows;
using Dratalix.CS.DaliGwDca;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.Project;

namespace EtsHost
{
    public static class Program
    {
        private const ushort wINDIVIDUAL_ADDRESS = 0x1105;   // 1.1.5

        [STAThread]
        public static void Main()
        {
            var project = new Project("P-1", "DALI gateway project");

            Device device = GatewayApplicationProgram.CreateDevice("P-1_DI-1", "DALI gateway");
            device.IndividualAddress = wINDIVIDUAL_ADDRESS;
            project.Devices.Add(device);
            device.ParameterInstanceRefs.Single(p => p.ParameterRef.Id.EndsWith("_P-200005_R-1")).Value = 2L;   // product version 2: DALI sensors

            // The gateway hardware's stand-in, with three ECGs (one DT8 colour) and two sensors on DALI line 1.
            var gateway = new DaliGateway(device);
            DaliLine line = gateway.Lines[0];
            line.Ecgs.Add(new DaliEcg(0x1A2B01, new byte[] { 6 }, new byte[] { 0 }));
            line.Ecgs.Add(new DaliEcg(0x1A2B02, new byte[] { 6 }, new byte[] { 0 }));
            line.Ecgs.Add(new DaliEcg(0x1A2B03, new byte[] { 8 }, new byte[] { 0x80 }));                     // RGBW colour
            line.Sensors.Add(new DaliSensor(0x3C4D01, new byte[] { 1, 1 }, new byte[] { 0, 0, 0, 0 }));       // two pushbuttons
            line.Sensors.Add(new DaliSensor(0x3C4D02, new byte[] { 3, 4 }, new byte[] { 0, 0, 0, 0 }));       // presence and light
            project.Bus.Attach(wINDIVIDUAL_ADDRESS, gateway.BusDevice);

            var addIn = new DaliGwDca();
            addIn.Initialize(new InitializationContext(project, "EtsHost"));

            var window = new Window
            {
                Title = DaliGwDca.GetAppName() + " - " + device.Name,
                Width = 1000,
                Height = 700,
                Content = addIn.GetDcaUi(new[] { device })
            };
            window.Closed += (sender, e) => addIn.Dispose();

            new Application().Run(window);
        }
    }
}
