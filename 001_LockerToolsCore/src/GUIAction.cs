/*
 * Frame for an action request; it starts as a non-response with an empty argument map that
 * subclasses fill.
 */
using Locker.Tools.Data.Models;
using System.Collections.Generic;

namespace Locker.Tools.Core
{
    public class GUIAction : GUIFrame
    {
        public GUIAction()
        {
            Response = false;
            Args = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Args { get; set; }
    }
}
