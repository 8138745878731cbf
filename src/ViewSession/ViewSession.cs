using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Awesome.Iiko.ViewSession {

    /// <summary>
    /// Поток представлений плагина
    /// </summary>
    public static class ViewSession {

        static BlockingCollection<Task> tasks;
        static Thread thread;

        /// <summary>
        /// Запуск потока
        /// </summary>
        public static void Initialize() {
            tasks = new BlockingCollection<Task>();
            thread = new Thread(() => {
                // One task at a time; a task keeps its own exception for the caller
                foreach (var task in tasks.GetConsumingEnumerable()) {
                    task.RunSynchronously();
                }
            }) { Name = "ViewSession" };
            thread.Start();
        }

        /// <summary>
        /// Выполняет действие в потоке и ждёт его
        /// </summary>
        public static void Invoke(Action action) {
            var task = new Task(action);
            tasks.Add(task);
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Остановка потока после очереди
        /// </summary>
        public static void Shutdown() {
            tasks?.CompleteAdding();
            thread?.Join();
        }

    }

}
