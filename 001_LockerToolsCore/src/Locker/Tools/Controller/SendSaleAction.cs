/*
 * Sends a sale to the interface as a Sale frame. The sale is serialized to a JSON string under the
 * "sale" argument, nested inside the frame's own JSON.
 */
using System;
using Locker.Tools.Core;
using Newtonsoft.Json;

namespace Locker.Tools.Controller
{
    public class SendSaleAction : GUIAction
    {
        private VendaModel venda;

        public SendSaleAction(VendaModel venda)
        {
            TOF = GUITypeOfFrame.Sale;
            Action = "SEND";
            Args.Add("sale", GUIFrame.ConvertJSON(venda));
            this.venda = venda;
        }
    }
}
