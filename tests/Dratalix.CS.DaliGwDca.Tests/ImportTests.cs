/*
 * Exports one gateway's parameters to a file and imports that file asynchronously into a second
 * gateway. It then checks that the group count, a group name and a 256-byte table arrive in the
 * target, replacing the target's own value.
 */
using System.ComponentModel;
using System.IO;
using Xunit;

namespace Dratalix.CS.DaliGwDca.Tests
{
    /// <summary>
    /// Export of one gateway's parameters to a file and import of that file into another gateway,
    /// through the export/import manager as CreateDcaUi creates it.
    /// </summary>
    public class ImportTests
    {
        [Fact]
        public void ExportedFileIsImportedIntoAnotherGateway()
        {
            var source = new GatewayProject();
            source[100080] = 2L;                                   // group count
            source[100102] = "Kitchen";                            // name of group 1
            source[97011] = CSHelper.CreateAndInitByteArray(256, 0x5A);
            var target = new GatewayProject();
            // The target starts with a different name, so the later assertion shows the import
            // overwrote it.
            target[100102] = "Old name";

            string sFile = Path.Combine(Path.GetTempPath(), "ImportTests" + ExportImportConstants.sEXTENSION_PARAMETER_EXPORT);
            using (var exporter = new ExportImportManager(source.Log, source.Project, source.Device, 2))
            using (var importer = new ExportImportManager(target.Log, target.Project, target.Device, 2))
            {
                Assert.True(exporter.ExportData(sFile));

                RunWorkerCompletedEventArgs result = null;
                bool fWasActive = false;
                // The |= keeps the flag true once any event has reported the import as active,
                // even after it turns inactive again.
                importer.ImportDataActiveChanged += (s, e) => fWasActive |= e.IsActive;
                // The wrapper stores the worker result before releasing the wait, so result is set
                // when the assertions run.
                GatewayProject.RunAndWait<RunWorkerCompletedEventArgs>(
                    h => importer.ImportDataCompleteEvent += (s, e) => { result = e; h(s, e); },
                    () => importer.DoImportDataAsync(sFile));

                Assert.Null(result.Error);
                Assert.True(((ImportDataWorkerResult)result.Result).Success);
                Assert.True(fWasActive);
                Assert.False(importer.IsImportDataActive);
            }
            File.Delete(sFile);

            Assert.Equal(2L, target[100080]);
            Assert.Equal("Kitchen", target[100102]);
            // The expected array comes from the same helper call that filled the exported one.
            Assert.Equal(CSHelper.CreateAndInitByteArray(256, 0x5A), (byte[])target[97011]);
        }
    }
}
