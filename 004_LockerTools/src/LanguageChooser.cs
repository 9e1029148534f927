/*
 * Holds the chosen language handle and a list of languages for QML to show.
 */
using Locker.Tools.Core;
using Locker.Tools.Tools;
using Qml.Net;
using System.Net.NetworkInformation;

namespace Locker.Tools
{
    public class LanguageChooser
    {
        [NotifySignal("currentLanguageChanged")]
        public string currentLanguage { get; set; }

        /// <summary>
        /// Stores the handle as given without checking it against languages, and always returns
        /// false.
        /// </summary>
        public bool setLanguage(string handle)
        {
            currentLanguage = handle;
            return false;
        }

        public QmlListModelWrapper languages { get; set; } = new QmlListModelWrapper();
    }
}
