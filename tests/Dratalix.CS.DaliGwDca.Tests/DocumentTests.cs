/*
 * Builds a gateway with two named groups, one single device and two real LED devices on DALI
 * system 1. It loads them through the virtual, real and assignment managers, then has the document
 * manager write a PDF to a uniquely named temporary file. The PDF is checked three ways: its
 * header bytes, its page count through PdfSharp, and its text as read by the external pdftotext
 * tool, which must be on the path.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Dratalix.CS.DaliGwDca.Tests
{
    /// <summary>
    /// The PDF documentation of a gateway with groups, a single device and real devices on DALI
    /// system 1, built by the document manager joined to the managers as CreateDcaUi joins them.
    /// </summary>
    public class DocumentTests
    {
        [Fact]
        public void DocumentationOfTheGatewayIsWrittenAsPdf()
        {
            var gw = new GatewayProject();
            gw[90074] = (long)EnumAddressing.GroupControl32AndDeviceControl;
            gw[100080] = 2L;                                  // groups
            gw[100102] = "Living";
            gw[100202] = "Kitchen";
            var table = new byte[256];
            table[0] = 0x01;                                  // group 1 holds the ECG at SA 1
            gw[97011] = table;
            gw[90080] = 1L;                                   // one single device, not assigned
            gw[90101] = 10L;
            gw[90102] = (long)EnumDaliDeviceType.DT6_LED_LampControlGear;
            gw[90104] = "Spot";
            // Device 1 is the only one whose last parameter holds its short address (see
            // RealDevice), and the test expects Ceiling lamp inside a group and Desk lamp among
            // the unassigned devices.
            RealDevice(gw, 1, 1, "Ceiling lamp");
            RealDevice(gw, 2, 5, "Desk lamp");

            var database = gw.OpenDatabase();
            var virtualDevices = new DaliVirtualDeviceManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, database);
            var realDevices = new DaliRealDeviceManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, database);
            var assignments = new DaliAssignmentManager(gw.Log, gw.Project, gw.Device, EnumDaliSystem.Dali1, database,
                new DeviceCommunication(gw.Log, gw.EtsInfo, gw.Project, gw.Device, false), virtualDevices, realDevices);
            // Init runs before loading starts. RunAndWait attaches the handler before both loads
            // begin, so an early completion is not missed, and it fails after 20 seconds. The
            // awaited event is the assignment manager's, not one of the loaders' own.
            assignments.Init();
            GatewayProject.RunAndWait<Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs>(h => assignments.LoadDaliDevicesCompleteEvent += h, () =>
            {
                virtualDevices.DoLoadVirtualDaliDevicesFromEtsProject();
                realDevices.DoLoadRealDaliDevicesFromEtsProject();
            });

            // The GUID in "N" format is 32 hex digits without hyphens, so each run writes its own
            // file.
            string sFile = Path.Combine(Path.GetTempPath(), "DocumentTests-" + System.Guid.NewGuid().ToString("N") + ".pdf");
            using (var documentManager = new DocumentManager(gw.Log, gw.Project, gw.Device, database, virtualDevices, realDevices))
            {
                documentManager.Init();
                Assert.EndsWith("|*.pdf", documentManager.GetFileFilter());
                documentManager.CreateAndSaveDocument(sFile);
            }

            try
            {
                Assert.Equal("%PDF-", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(sFile), 0, 5));
                using (var pdf = PdfReader.Open(sFile, PdfDocumentOpenMode.Import))
                {
                    Assert.True(pdf.PageCount >= 2);           // cover, then DALI system 1
                }

                // With "-" as output, pdftotext prints to standard output, and the path is quoted
                // for folders with spaces. The output is read to the end before WaitForExit, so a
                // full pipe cannot block the child.
                var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + sFile + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
                string sText = pdftotext.StandardOutput.ReadToEnd();
                pdftotext.WaitForExit();
                foreach (string sExpected in new[] { "Configuration of", "Test project", "Projected groups", "Living", "Kitchen", "Ceiling lamp", "Spot", "Unassigned devices", "Desk lamp", "DALI sensors are not enabled" })
                {
                    Assert.Contains(sExpected, sText);
                }
                Assert.True(sText.IndexOf("Ceiling lamp") < sText.IndexOf("Desk lamp"), "the assigned lamp is listed in its group, before the unassigned ones");
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        /// <summary>
        /// Writes real device _nNumber into the block starting at 90111 + (_nNumber - 1) * 100, so
        /// device 2 uses 90211 to 90217. The type value is ten bytes: the device type, then nine
        /// 0xFF. The next value repeats the short address in three bytes, so SA 5 gives 0x050505.
        /// </summary>
        private static void RealDevice(GatewayProject _gw, uint _nNumber, byte _bShortAddress, string _sName)
        {
            uint p = 90111 + (_nNumber - 1) * 100;
            _gw[p] = (long)_bShortAddress;
            _gw[p + 1] = new[] { (byte)EnumDaliDeviceType.DT6_LED_LampControlGear }.Concat(Enumerable.Repeat((byte)0xFF, 9)).ToArray();
            _gw[p + 2] = new byte[10];
            _gw[p + 3] = _sName;
            _gw[p + 4] = (long)(0x010101 * _bShortAddress);
            _gw[p + 5] = (long)EnumDaliDeviceCommissioningState.dcsCommissioned;
            _gw[p + 6] = (long)(_nNumber == 1 ? _bShortAddress : 0);
        }
    }
}
