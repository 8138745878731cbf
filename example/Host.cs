#:project ../src/Plugin.csproj
// Does iikoFront's part: sets the host log and operations, loads the plug-in and unloads it.
using Resto.Front.Api;

var host = new ConsoleHost(args[0], args[1], args[2]);
PluginContext.Log = host;
PluginContext.Operations = host;
new Plugin.EntryPoint().Dispose();
