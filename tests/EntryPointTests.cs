/*
 * Tests that capture the console ConsoleHost writes to, run EntryPoint through start and dispose,
 * and check the host log lines.
 */
using Resto.Front.Api;
using Sentry;
using System;
using System.IO;
using Xunit;

namespace Plugin.Tests {

    public sealed class EntryPointTests {

        readonly StringWriter output = new StringWriter();
        readonly ConsoleHost host = new ConsoleHost("Bar 1", "Roma", "D-42");

        public EntryPointTests() {
            Console.SetOut(output);
            PluginContext.Log = host;
        }

        string[] HostLog() => output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void StartsAndStops() {
            PluginContext.Operations = host;
            var plugin = new EntryPoint();
            // A successful start must have sent at least one event to Sentry.
            Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
            plugin.Dispose();

            var log = HostLog();
            // Serilog renders string property values in quotes, hence the quotes round the
            // terminal name.
            Assert.Contains("INFO  Test module runs on terminal \"Bar 1\"", log);
            Assert.Contains(log, line => line.StartsWith("WARN  Start project:"));
            Assert.Equal("INFO  Plugin stopped.", log[^1]);
        }

        [Fact]
        public void FailedStartIsLogged() {
            // A null operations service makes start fail, and the failure must be the first line
            // while the stop message stays last.
            PluginContext.Operations = null;
            new EntryPoint().Dispose();

            var log = HostLog();
            Assert.StartsWith("ERROR ", log[0]);
            Assert.Equal("INFO  Plugin stopped.", log[^1]);
        }

    }

}
