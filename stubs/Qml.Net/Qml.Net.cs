// Stand-in for Qml.Net, which NuGet does not serve here; Qt/QML is the renderer and is not rebuilt.
// It renders nothing: Exec runs the actions handed to Dispatch, in order, on the thread that called
// it, and ActivateSignal prints the signal instead of calling QML handlers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace Qml.Net
{
    public enum NetVariantType
    {
        String,
        Long,
        Object
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SignalAttribute : Attribute
    {
        public SignalAttribute(string name, params NetVariantType[] parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; }
        public NetVariantType[] Parameters { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NotifySignalAttribute : Attribute
    {
        public NotifySignalAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class Signals
    {
        /// <summary>
        /// Stands in for the QML handlers: the owner type, the signal and its arguments are printed.
        /// </summary>
        public static bool ActivateSignal(this object instance, string signalName, params object[] args)
        {
            Console.WriteLine($"Signal {instance.GetType().Name}.{signalName}({string.Join(", ", args)})");
            return true;
        }
    }

    public static class Qml
    {
        public static int RegisterType<T>(string uri, int versionMajor, int versionMinor)
        {
            return 0;
        }
    }

    public class QCoreApplication : IDisposable
    {
        private readonly BlockingCollection<Action> actions = new();

        public void Dispatch(Action action)
        {
            actions.Add(action);
        }

        /// <summary>
        /// Runs the dispatched actions in order on the calling thread until the process ends.
        /// </summary>
        public int Exec()
        {
            foreach (var action in actions.GetConsumingEnumerable())
            {
                action();
            }
            return 0;
        }

        public void Dispose()
        {
        }
    }

    public class QGuiApplication : QCoreApplication
    {
        public QGuiApplication(string[] args)
        {
        }
    }

    public class QQmlApplicationEngine : IDisposable
    {
        private readonly ConcurrentDictionary<string, object> properties = new();

        public IntPtr Handle { get; } = new IntPtr(1);

        public void SetContextProperty(string name, object value)
        {
            properties[name] = value;
        }

        public object GetContextProperty(string name)
        {
            return properties.GetValueOrDefault(name);
        }

        /// <summary>
        /// Reports a missing file as Qt does; an existing one is only named, since nothing renders.
        /// </summary>
        public void Load(string path)
        {
            var url = new Uri(Path.GetFullPath(path)).AbsoluteUri;
            if (!File.Exists(path))
            {
                Console.WriteLine("QQmlApplicationEngine failed to load component");
                Console.WriteLine($"{url}: No such file or directory");
                return;
            }
            Console.WriteLine($"Loaded {url}");
        }

        public void Dispose()
        {
        }
    }
}

namespace Qml.Net.Runtimes
{
    public static class RuntimeManager
    {
        /// <summary>
        /// Nothing to find or download: this stand-in has no Qt runtime.
        /// </summary>
        public static void DiscoverOrDownloadSuitableQtRuntime()
        {
        }
    }
}
