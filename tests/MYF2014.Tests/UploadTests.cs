using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;
using static MYF2014.Tests.Dialog;

namespace MYF2014.Tests
{
    /// <summary>
    /// Upload against the stand-in of the tax authority's service, started here on this machine;
    /// the explorer.exe stand-in of stubs/ is put on PATH.
    /// </summary>
    public class UploadTests
    {
        private static readonly string Documents =
            Doc("Invoice", "ΤΔΑ", 101, "2026-10-05", 1240, 240, 1, "800000001") +
            Doc("Invoice", "ΤΔΑ", 102, "2026-11-03", 2480, 480, 1, "800000002");

        private static string Upload(string documents, string password, string chosenFolder, string received, int uploads = 1)
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so that the service can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TaxService.TaxService service = new TaxService.TaxService(port, "user1", "secret", received);
            Environment.SetEnvironmentVariable("MYF_SERVICE_URL", "http://127.0.0.1:" + port + TaxService.TaxService.FilePath);
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/explorer")) + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Directory.CreateDirectory(chosenFolder);

            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Run(documents, form =>
                {
                    Get<TextBox>(form, "FileFolder").Text = chosenFolder;
                    Get<TextBox>(form, "user").Text = "user1";
                    Get<TextBox>(form, "password").Text = password;
                    for (int i = 0; i < uploads; i++)
                    {
                        Click(form, "UploadBtn_Click", "2026-10-01", "2026-11-30", true);
                    }
                });
            }
            finally
            {
                // Restored and stopped in finally, so a failing job does not leave the console
                // captured or the listener running.
                Console.SetOut(console);
                service.Stop();
            }
            return output.ToString();
        }

        private static string[] Names(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        [Fact]
        public void TheServiceKeepsEachMonthsFileAndTheIdIsShownOncePerUpload()
        {
            string chosen = TempPath();
            string received = TempPath();

            // Two uploads of two months each. The service numbers accepted files 1 to 4, so ID 4
            // must be shown and ID 5 never. The second upload overwrites the same two names in the
            // received folder.
            string output = Upload(Documents, "secret", chosen, received, 2);

            Assert.Equal(new[] { OurAfm + "_2026_10.xml", OurAfm + "_2026_11.xml" }, Names(received));
            Assert.Contains("<afm>800000002</afm>", File.ReadAllText(Path.Combine(received, OurAfm + "_2026_11.xml")));
            Assert.Contains("OK. ID: 4", output);
            Assert.DoesNotContain("OK. ID: 5", output);
            // Accepted files are not kept in the chosen folder.
            Assert.Empty(Names(chosen));
        }

        [Fact]
        public void AFileTheServiceRefusesIsSavedIntoTheChosenFolder()
        {
            string chosen = TempPath();
            string received = TempPath();

            // A wrong password makes the service answer 401, so neither month is received and both
            // are saved into the chosen folder.
            string output = Upload(Documents, "wrong", chosen, received);

            Assert.Equal(new[] { OurAfm + "_2026_10.xml", OurAfm + "_2026_11.xml" }, Names(chosen));
            Assert.Empty(Names(received));
            Assert.DoesNotContain("OK. ID", output);
        }

        [Fact]
        public void AMonthThatTheServiceRejectsIsSavedIntoTheChosenFolder()
        {
            string chosen = TempPath();
            string received = TempPath();

            // The added November invoice's client afm, 80000, is not 9 digits, so the service
            // returns an error for November only. October is still accepted.
            Upload(Documents + Doc("Invoice", "ΤΔΑ", 103, "2026-11-04", 620, 120, 1, "80000"), "secret", chosen, received);

            Assert.Equal(new[] { OurAfm + "_2026_10.xml" }, Names(received));
            Assert.Equal(new[] { OurAfm + "_2026_11.xml" }, Names(chosen));
        }
    }
}
