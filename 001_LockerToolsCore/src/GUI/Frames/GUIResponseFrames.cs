/*
 * Each class builds one reply frame: the constructor sets Action and TOF to match the request it
 * answers and fills Data with text values under lowercase keys. GUIObject.ProcessResponse reads
 * some of these keys back by name, so renaming a key here breaks that reader. Booleans become
 * readable words or bool.ToString text, and numbers become decimal text.
 */
using Locker.Tools.Core.GUI;
using Locker.Tools.Tools;
using System;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Core.GUI.Frames
{
    public class ClearLedResponse : GUIResponse
    {
        public ClearLedResponse(ResponseType status)
        {
            Action = "CLEAR";
            TOF = GUITypeOfFrame.LED;
            Data.Add("status", status.ToString());
        }
    }

    /// <summary>
    /// status is written by bool.ToString, so the receiver sees "True" or "False".
    /// </summary>
    public class CloseReplaceResponse : GUIResponse
    {
        public CloseReplaceResponse(bool status)
        {
            Action = "CLOSE";
            TOF = GUITypeOfFrame.Replace;
            Data.Add("status", status.ToString());
        }
    }


    public class GetAPIResponse : GUIResponse
    {
        string API { get; set; }
        string Device { get; set; }
        public GetAPIResponse(string api, string device)
        {
            Action = "GET";
            TOF = GUITypeOfFrame.API;
            API = api;
            Device = device;
            Data.Add("api", API);
            Data.Add("device", device);
        }
    }

    /// <summary>
    /// status true is reported as "OPEN" and false as "CLOSED"; GUIObject logs this word for Door
    /// GET replies.
    /// </summary>
    public class GetDoorResponse : GUIResponse
    {
        string Address { get; set; }
        byte Index { get; set; }
        public GetDoorResponse(string address, byte index, bool status)
        {
            Action = "GET";
            TOF = GUITypeOfFrame.Door;
            Address = address;
            Index = index;
            Data.Add("status", status ? "OPEN" : "CLOSED");
            Data.Add("address", Address);
            Data.Add("index", Index.ToString());
        }
    }

    /// <summary>
    /// status true becomes "PRESENT" and false "ABSENT".
    /// </summary>
    public class GetSensorResponse : GUIResponse
    {
        string Address { get; set; }
        byte Index { get; set; }
        public GetSensorResponse(string address, byte index, bool status)
        {
            Action = "GET";
            TOF = GUITypeOfFrame.Sensor;
            Data.Add("status", status ? "PRESENT" : "ABSENT");
            Address = address;
            Index = index;
            Data.Add("address", Address);
            Data.Add("index", Index.ToString());
        }
    }

    /// <summary>
    /// The six keys here are the ones GUIObject copies into its Serial, Name, FW, SW, HW and
    /// LockNumber properties; LockNumber goes out as decimal text so int.Parse can read it back,
    /// e.g. 12 as "12".
    /// </summary>
    public class GetStatusResponse : GUIResponse
    {
        public GetStatusResponse(string Serial, string Name, string FW, string SW, string HW, int LockNumber)
        {
            Action = "GET";
            TOF = GUITypeOfFrame.Status;
            Data.Add("serial", Serial);
            Data.Add("name", Name);
            Data.Add("fw", FW);
            Data.Add("sw", SW);
            Data.Add("hw", HW);
            Data.Add("locknumber", LockNumber.ToString());
        }
    }

    public class SetLedResponse : GUIResponse
    {
        public SetLedResponse(ResponseType status)
        {
            Action = "SET";
            TOF = GUITypeOfFrame.LED;
            Data.Add("status", status.ToString());
        }
    }

    public class SetLockResponse : GUIResponse
    {
        public SetLockResponse(ResponseType status)
        {
            Action = "SET";
            TOF = GUITypeOfFrame.Lock;
            Data.Add("status", status.ToString());
        }
    }

    /// <summary>
    /// Index is already a string here, unlike the byte in SetReplaceAction, so ToString returns it
    /// unchanged; type goes out as its integer and the status flag is kept both as a property and
    /// as "True" or "False" in Data.
    /// </summary>
    public class SetReplaceResponse : GUIResponse
    {
        public SetReplaceResponse(string address, string index, ReplaceType type, bool status)
        {
            TOF = GUITypeOfFrame.Replace;
            Address = address;
            Index = index;
            Action = "SET";
            Type = type;
            Data.Add("type", ((int)type).ToString());
            Data.Add("address", Address);
            Data.Add("index", Index.ToString());
            Status = status;
            Data.Add("status", status.ToString());
        }

        public string Address { get; }
        public string Index { get; }
        public ReplaceType Type { get; }
        public bool Status { get; }
    }
}
