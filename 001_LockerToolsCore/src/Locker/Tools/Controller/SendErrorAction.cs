/*
 * Error frame for the interface: frame type Error, action SEND, and the text under the "message"
 * argument, which the base constructor has already created.
 */
using Locker.Tools.Core;
using System;

namespace Locker.Tools.Controller
{
    public class SendErrorAction : GUIAction
    {
        private string message;

        public SendErrorAction(string message)
        {
            TOF = GUITypeOfFrame.Error;
            Action = "SEND";
            Args.Add("message", message);

            this.message = message;
        }
    }
}
