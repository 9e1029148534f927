/*
 * Keeps the application passed to Init and posts actions to it with Dispatch; until Init runs, Run
 * drops every action silently.
 */
using Qml.Net;

namespace Locker.Tools
{
    public class Dispatcher
    {
        private static QCoreApplication app;

        public static void Init(QGuiApplication coreApp)
        {
            app = coreApp;
        }

        public static void Run(Action action)
        {
            if (app == null) return;

            app.Dispatch(action);
        }
    }
}
