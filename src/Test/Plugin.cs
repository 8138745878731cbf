/*
 * Run logs the host terminal's name on the view-session thread and blocks until that is done, so
 * ViewSession and this module's PluginContext must be initialized first; Stop just logs.
 */
using Awesome.Iiko.ViewSession;
using Serilog;
using System;
using System.Collections.Generic;

namespace Plugin.Test {

    public static class Plugin {

        /// <summary>
        /// Запуск модуля в потоке представлений
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions) {
            ViewSession.Invoke(() => Log.Information("Test module runs on terminal {TerminalName}", PluginContext.Terminal.Name));
        }

        /// <summary>
        /// Остановка модуля
        /// </summary>
        public static void Stop() {
            Log.Information("Test module stopped");
        }

    }

}
