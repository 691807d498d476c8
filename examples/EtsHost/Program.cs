// Does ETS's part for the DALI gateway plug-in: a stand-in project with one gateway device on the
// project's in-memory bus, the plug-in's Initialize and GetDcaUi, and a window showing the element
// it returns. Runs where WPF runs (Windows).
using System;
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
        private const ushort wMASK_VERSION = 0x07B0;
        private const int nMAX_APDU_LENGTH = 254;

        [STAThread]
        public static void Main()
        {
            var project = new Project("P-1", "DALI gateway project");

            Device device = GatewayApplicationProgram.CreateDevice("P-1_DI-1", "DALI gateway");
            device.IndividualAddress = wINDIVIDUAL_ADDRESS;
            project.Devices.Add(device);
            project.Bus.Attach(wINDIVIDUAL_ADDRESS, new BusDevice(wMASK_VERSION, nMAX_APDU_LENGTH));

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
