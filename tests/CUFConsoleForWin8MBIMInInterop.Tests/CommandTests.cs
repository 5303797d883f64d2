using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace CUFConsoleForWin8MBIMInInterop.Tests
{
    /// <summary>
    /// Runs the built program as a user does, one process a run, against the stand-in modem in stubs/.
    /// </summary>
    public class CommandTests
    {
        /// <summary>
        /// The CUF pair comes first, so a version request (type 2) is answered with 7.2.19.
        /// </summary>
        private const string Versions = "CUF=7.2.19;Firmware=3.0.8;Hardware=C2";
        private const string BasicConnect = "{A289CC33-BCBB-8B4F-B6B0-133EC2AAE6DF}";

        /// <summary>
        /// Starts the program with the given arguments and the stand-in's variables, and returns
        /// the lines it prints. services null leaves the stand-in's default services.
        /// </summary>
        private static string[] Run(string services, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CUFConsoleForWin8MBIMInInterop.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MBN_STANDIN_VERSIONS"] = Versions;
            start.EnvironmentVariables.Remove("MBN_STANDIN_SERVICES");
            if (services != null)
            {
                start.EnvironmentVariables["MBN_STANDIN_SERVICES"] = services;
            }
            using (Process process = Process.Start(start))
            {
                // Reading to the end before waiting keeps the child from blocking on a full output
                // pipe.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000));
                // Trimming the carriage return lets lines ending in CRLF compare equal to the
                // expected text.
                return output.Split('\n').Select(line => line.TrimEnd('\r')).ToArray();
            }
        }

        [Fact]
        public void VersionPrintsTheCufVersion()
        {
            Assert.Contains("7.2.19", Run(null, "version"));
        }

        [Fact]
        public void AllVersionPrintsEveryVersion()
        {
            string[] lines = Run(null, "allversion");
            Assert.Contains("CUF: 7.2.19", lines);
            Assert.Contains("Firmware: 3.0.8", lines);
            Assert.Contains("Hardware: C2", lines);
        }

        [Theory]
        [InlineData("switch2download", "The modem switches to download mode.")]
        [InlineData("switch2debug", "The modem switches to debug mode.")]
        [InlineData("switch2rndis", "The modem switches to network adapter (RNDIS) mode.")]
        public void SwitchPrintsTheModemsReply(string command, string reply)
        {
            Assert.Contains(reply, Run(null, command));
        }

        [Theory]
        [InlineData("Failed. The input style should be: exePath operate[version, allversion, switch2download, switch2debug or switch2rndis]")]
        [InlineData("Failed. The input style should be: exePath operate[version, allversion, switch2download, switch2debug or switch2rndis]", "version", "allversion")]
        [InlineData("Failed. The command [versions] is not acceptable. The program could only input:version, allversion, switch2download, switch2debug or switch2rndis.", "versions")]
        public void WrongArgumentsPrintTheirMessageAndSendNothing(string message, params string[] args)
        {
            string[] lines = Run(null, args);
            Assert.Contains(message, lines);
            // The trailing space matches the report's header line exactly, so its absence shows no
            // device services were listed.
            Assert.DoesNotContain("Available device service ID(s): ", lines);
        }

        [Theory]
        [InlineData("", "No device")]
        [InlineData(BasicConnect, BasicConnect)]
        public void ModemWithoutTheCufServiceGetsNoCommand(string services, string report)
        {
            string[] lines = Run(services, "version");
            Assert.Contains(report, lines);
            Assert.DoesNotContain("TORTAVIA CUF Service is present", lines);
            // With no CUF service, no command is sent, so the version never appears.
            Assert.DoesNotContain("7.2.19", lines);
        }
    }
}
