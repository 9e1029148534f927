/*
 * Declares the handler contract for incoming GUI actions and responses, plus the frame-type and
 * replace-kind enums used to tag frames.
 */
using Locker.Tools.Core.GUI;
using Locker.Tools.Core.GUI.Frames;
using System.Threading;

namespace Locker.Tools.Core
{
    public interface IGUIHandler
    {
        GUIResponse ProcessAction(GUIAction guiAction);
        void ProcessResponse(GUIResponse guiResponse);
    }

    public enum GUITypeOfFrame
    {
        Door,
        Sensor,
        Lock,
        LED,
        Status,
        Token,
        Sale,
        Replace,
        Maintenance,
        Card,
        API,
        Error
    }

    public enum ReplaceType
    {
        Return,
        Product
    }
}
