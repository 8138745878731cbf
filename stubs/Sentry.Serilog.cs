// Stand-in for the Sentry.Serilog package, which no registry serves: hands events on to the Sentry SDK.
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Sentry.Serilog {

    public sealed class SentrySerilogOptions : SentryOptions {

        /// <summary>
        /// Unset, both levels stay at Verbose here, so every event is both captured and
        /// breadcrumbed; Sentry.Serilog defaults them to Information and Error.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }

    }

    public static class SentrySinkExtensions {

        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo, Action<SentrySerilogOptions> configure) {
            var options = new SentrySerilogOptions();
            configure(options);
            return writeTo.Sink(new SentrySink(options));
        }

    }

    sealed class SentrySink : ILogEventSink, IDisposable {

        readonly SentrySerilogOptions options;
        readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options) {
            this.options = options;
            sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent) {
            var message = logEvent.RenderMessage();
            // Sentry's levels start at Debug, one below Serilog's; breadcrumb levels one below those
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);
            if (logEvent.Level >= options.MinimumEventLevel) {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }
            if (logEvent.Level >= options.MinimumBreadcrumbLevel) {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)(level - 1));
            }
        }

        public void Dispose() => sdk.Dispose();

    }

}
