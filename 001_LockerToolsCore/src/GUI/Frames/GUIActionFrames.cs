/*
 * Each class builds one outgoing GUI request: the constructor sets the frame type in TOF and a
 * verb in Action, then puts its parameters into Args as strings under lowercase keys.
 * GUIObject.SendAction serializes such an object to one JSON line, so the Args keys and the verb
 * text are what the other side sees. Numbers go in as decimal text and enums as their integer, so
 * a receiver must parse them back. The private properties only keep copies of the arguments; Args
 * carries the values.
 */
using Locker.Tools.Core.GUI;
using System;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Core.GUI.Frames
{
    /// <summary>
    /// Pairs with ClearLedResponse; address is passed through as given and index is written as
    /// decimal text, so index 3 becomes "3".
    /// </summary>
    public class ClearLedAction : GUIAction
    {
        string Address { get; set; }
        byte Index { get; set; }
        public ClearLedAction(string address, byte index)
        {
            TOF = GUITypeOfFrame.LED;
            Action = "CLEAR";
            Address = address;
            Index = index;
            Args.Add("address", Address);
            Args.Add("index", Index.ToString());
        }
    }

    /// <summary>
    /// Carries no arguments; only the Replace frame type and the CLOSE verb identify it.
    /// </summary>
    public class CloseReplaceAction : GUIAction
    {
        public CloseReplaceAction()
        {
            TOF = GUITypeOfFrame.Replace;
            Action = "CLOSE";
        }
    }

    public class CloseSaleAction : GUIAction
    {
        public CloseSaleAction()
        {
            TOF = GUITypeOfFrame.Sale;
            Action = "CLOSE";
        }
    }

    public class GetAPIAction : GUIAction
    {
        public GetAPIAction()
        {
            TOF = GUITypeOfFrame.API;
            Action = "GET";
        }
    }

    public class GetDoorAction : GUIAction
    {
        string Address { get; set; }
        byte Index { get; set; }
        public GetDoorAction(string address, byte index)
        {
            TOF = GUITypeOfFrame.Door;
            Action = "GET";
            Address = address;
            Index = index;
            Args.Add("address", Address);
            Args.Add("index", Index.ToString());
        }
    }

    public class GetSensorAction : GUIAction
    {
        string Address { get; set; }
        byte Index { get; set; }
        public GetSensorAction(string address, byte index)
        {
            TOF = GUITypeOfFrame.Sensor;
            Action = "GET";
            Address = address;
            Index = index;
            Args.Add("address", Address);
            Args.Add("index", Index.ToString());
        }
    }

    public class GetStatusAction : GUIAction
    {
        public GetStatusAction()
        {
            TOF = GUITypeOfFrame.Status;
            Action = "GET";
        }
    }

    /// <summary>
    /// card must not be null because ToString is called on it; status is written as decimal text,
    /// so -1 becomes "-1".
    /// </summary>
    public class SendCardAction : GUIAction
    {
        public SendCardAction(string card, int status)
        {
            TOF = GUITypeOfFrame.Card;
            Action = "SEND";
            Args.Add("card", card.ToString());
            Args.Add("status", status.ToString());
        }
    }
    
    /// <summary>
    /// tech is a long, so values beyond int range still go out intact, e.g. 5000000000 becomes
    /// "5000000000".
    /// </summary>
    public class SendMaintenanceAction : GUIAction
    {
        public SendMaintenanceAction(long tech)
        {
            TOF = GUITypeOfFrame.Maintenance;
            Action = "SEND";
            Args.Add("tech", tech.ToString() );
        }
    }

    public class SendTokenAction : GUIAction
    {
        string Token { get; set; }
        public SendTokenAction(string token)
        {
            TOF = GUITypeOfFrame.Token;
            Action = "SEND";
            Token = token;
            Args.Add("token", token);
        }
    }

    /// <summary>
    /// Adds eight keys; colour channels are bytes, so each is 0 to 255, and clear defaults to true
    /// and goes out as "True" or "False" from bool.ToString.
    /// </summary>
    public class SetLedAction : GUIAction
    {
        string Address { get; set; }
        byte Index { get; set; }
        byte Start { get; set; }
        byte End { get; set; }
        byte Red { get; set; }
        byte Green { get; set; }
        byte Blue { get; set; }
        bool Clear { get; set; }
        public SetLedAction(string address, byte index, byte start, byte end, byte red, byte green, byte blue, bool clear = true)
        {
            TOF = GUITypeOfFrame.LED;
            Action = "SET";
            Address = address;
            Index = index;
            Start = start;
            End = end;
            Red = red;
            Green = green;
            Blue = blue;
            Clear = clear;
            Args.Add("address", Address);
            Args.Add("index", Index.ToString());
            Args.Add("start", Start.ToString());
            Args.Add("end", End.ToString());
            Args.Add("red", Red.ToString());
            Args.Add("green", Green.ToString());
            Args.Add("blue", Blue.ToString());
            Args.Add("clear", Clear.ToString());
        }
    }

    /// <summary>
    /// Uses SET on the Lock frame with the same address and index keys as the door and sensor
    /// requests.
    /// </summary>
    public class SetLockAction : GUIAction
    {
        string Address { get; set; }
        byte Index { get; set; }

        public SetLockAction(string address, byte index)
        {
            TOF = GUITypeOfFrame.Lock;
            Action = "SET";
            Address = address;
            Index = index;
            Args.Add("address", Address);
            Args.Add("index", Index.ToString());
        }
    }

    /// <summary>
    /// Unlike the other actions its properties are public, so callers can read back what was
    /// requested; type is sent as its integer, Return as "0" and Product as "1".
    /// </summary>
    public class SetReplaceAction : GUIAction
    {
        public string Address { get; set; }
        public byte Index { get; set; }
        public ReplaceType Type {  get; set; } 


        public SetReplaceAction(string address, byte index, ReplaceType type)
        {

            TOF = GUITypeOfFrame.Replace;
            Address = address;
            Index = index;
            Action = "SET";
            Type = type;
            Args.Add("type", ((int)type).ToString());
            Args.Add("address", Address);
            Args.Add("index", Index.ToString());
        }
    }
}
