// Stand-in for iikoFront's plug-in API, which no registry serves; ConsoleHost plays iikoFront.
using System;

namespace Resto.Front.Api {

    public interface IFrontPlugin : IDisposable {
    }

    public interface ILog {

        void Info(string message);
        void Warn(string message);
        void Error(string message, Exception exception);

    }

    public interface IOperationService {

        Terminal GetHostTerminal();
        Restaurant GetHostRestaurant();

    }

    public sealed class Terminal {

        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }

    }

    public sealed class Restaurant {

        public string Name { get; set; }
        public string DepartmentCode { get; set; }

    }

    public static class PluginContext {

        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }

    }

    public sealed class ConsoleHost : ILog, IOperationService {

        readonly Terminal terminal;
        readonly Restaurant restaurant;

        public ConsoleHost(string terminalName, string restaurantName, string departmentCode) {
            terminal = new Terminal { Name = terminalName };
            restaurant = new Restaurant { Name = restaurantName, DepartmentCode = departmentCode };
        }

        public void Info(string message) => Console.WriteLine("INFO  " + message);
        public void Warn(string message) => Console.WriteLine("WARN  " + message);
        public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + " " + exception);
        public Terminal GetHostTerminal() => terminal;
        public Restaurant GetHostRestaurant() => restaurant;

    }

}

namespace Resto.Front.Api.Attributes {

    public sealed class PluginLicenseModuleIdAttribute : Attribute {

        public PluginLicenseModuleIdAttribute(int moduleId) { }

    }

}

namespace Resto.Front.Api.Attributes.JetBrains {

    public sealed class UsedImplicitlyAttribute : Attribute {
    }

}
