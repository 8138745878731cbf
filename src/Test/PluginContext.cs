using Resto.Front.Api;

namespace Plugin.Test {

    /// <summary>
    /// Данные хоста для модуля Test
    /// </summary>
    public static class PluginContext {

        public static Terminal Terminal { get; private set; }

        public static void Initialize() {
            Terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
        }

    }

}
