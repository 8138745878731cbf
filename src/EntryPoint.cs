/*
 * Plugin entry point for the Resto.Front host. The constructor builds a Serilog logger that writes
 * to Sentry and to the host sink, initializes the view session, then runs the test plugin, which
 * pushes its disposables onto a shared stack. Dispose undoes this in reverse: it stops the plugin,
 * disposes the stack, shuts down the view session and flushes the logger.
 */
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Serilog;
using Sentry.Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Plugin {

    [PluginLicenseModuleIdAttribute(21016318)]
    public sealed class EntryPoint : IFrontPlugin {

        /// <summary>
        /// A stack, so Dispose releases subscriptions in the reverse of the order Test.Plugin.Run
        /// registered them.
        /// </summary>
        readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Первоначальная инициализация
        /// </summary>
        public EntryPoint() {
            subscriptions = new Stack<IDisposable>();

            // Any setup failure is logged and swallowed, so the constructor never throws, but
            // every step after the failing one is skipped.
            try {
                // The logger is configured first so that ViewSession and Test.Plugin.Run can log
                // through it.
                InitializeComponents();

                ViewSession.Initialize();

                Test.Plugin.Run(subscriptions);

                Log.Warning(messageTemplate: "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                            propertyValues: new object[] { "%plugin_project_name%", "0.1.80.4", "dev", });
            }
            catch (Exception e) {
                // Logs through the host log, which still works if InitializeLogger itself threw.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents() {
            InitializeLogger();

            Test.PluginContext.Initialize();
        }

        private static void InitializeLogger() {
            // Sentry records Information and above as breadcrumbs and sends Warning and above as
            // events, so the startup Warning reaches Sentry.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", "%plugin_project_name%")
                .Enrich.WithProperty("SourceName", "plugin")
                .Enrich.WithProperty("ReleaseVersion", "0.1.80.4")
                .Enrich.WithProperty("ReleaseType", "dev")
                .WriteTo.Sentry(item => {
                    item.Dsn = "https://YOUR_SENTRY_KEY@sentry.example/1";
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 300;
                    item.Environment = "dev";
                    item.Release = "0.1.80.4";
                    item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    item.MinimumEventLevel = LogEventLevel.Warning;

                    item.DefaultTags.Add("ProjectName", "%plugin_project_name%");
                    item.DefaultTags.Add("SourceName", "plugin");
                    item.DefaultTags.Add("ReleaseVersion", "0.1.80.4");
                    item.DefaultTags.Add("ReleaseType", "dev");

                    // Terminal and restaurant values are read from the host once and stay fixed as
                    // tags for the logger's lifetime.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink(null)
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item) {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Выполняется при закрытии модуля
        /// </summary>
        public void Dispose() {
            try {
                // InvalidComObjectException is ignored without logging. Other errors are logged,
                // and shutdown continues.
                Test.Plugin.Stop();
            }
            catch (InvalidComObjectException) {
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each Dispose has its own try, so one failure does not stop the rest, and the stack
            // always ends empty.
            while (subscriptions.Any()) {
                try {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException) {
                }
                catch (Exception e) {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try {
                // Runs after the subscriptions are released, mirroring startup, where the view
                // session was initialized before Run.
                ViewSession.Shutdown();
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message, e);
            }

            // After this, Serilog calls go to a silent logger, so the last message uses the host
            // log.
            Log.CloseAndFlush();

            PluginContext.Log.Info(message: "Plugin stopped.");
        }

    }

}
