using System.Collections.Generic;

namespace Locker.Tools.Core
{
    /// <summary>
    /// Frame that answers an action; Response is true so the reader treats it as an answer.
    /// </summary>
    public class GUIResponse : GUIFrame
    {
        public GUIResponse()
        {
            Response = true;
            Data = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Data { get; set; }
    }
}
