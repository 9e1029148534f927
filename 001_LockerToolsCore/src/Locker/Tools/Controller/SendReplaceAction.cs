/*
 * Sends a service order to the interface as a Replace frame. The order is serialized to a JSON
 * string under the "replace" argument, so it travels as JSON inside the frame's JSON.
 */
using System;
using Locker.Tools.Core;
using Newtonsoft.Json;

namespace Locker.Tools.Controller
{
    public class SendReplaceAction : GUIAction
    {
        private OrderModel replace;

        public SendReplaceAction(OrderModel replace)
        {
            TOF = GUITypeOfFrame.Replace;
            Action = "SEND";
            Args.Add("replace", GUIFrame.ConvertJSON(replace));
            this.replace = replace;
        }
    }
}
