/*
 * Wraps one TCP connection to a GUI peer and exchanges newline-terminated JSON frames over it. The
 * constructor opens the stream and writer, then starts the caller's thread with this object as its
 * argument, so that thread can read frames and hand them to ParseResponse or ParseActionAsync.
 * Incoming responses are dispatched on frame type and verb, and a Status GET reply fills the
 * device properties. Outgoing actions and responses are serialized with Newtonsoft.Json and
 * written through the one shared writer.
 */
using Locker.Tools.Core.GUI;
using Locker.Tools.Tools;
using Newtonsoft.Json;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Locker.Tools.Core.GUI
{
    public class GUIObject : IGUIHandler
    {
        NetworkStream stream;
        StreamWriter writer;

        Thread currentThread;

        /// <summary>
        /// The stream and writer are set before the thread starts so the thread can already use
        /// them; t must take a parameter, since Thread.Start(object) requires a parameterized start
        /// delegate.
        /// </summary>
        public GUIObject(Thread t,TcpClient client)
        {
            Client = client;

            stream = Client.GetStream();
            writer = new StreamWriter(stream);

            currentThread = t;
            currentThread.Start(this);

        }

        public TcpClient Client { get; }

        /// <summary>
        /// These stay null or zero until a Status GET reply has been processed.
        /// </summary>
        public string Serial { get; set; }
        public string Name { get; set; }
        public string FW { get; set; }
        public string SW { get; set; }
        public string HW { get; set; }
        public int LockNumber { get; set; }

        /// <summary>
        /// Returns an empty response for every action, so ParseActionAsync always sends a reply.
        /// </summary>
        public GUIResponse ProcessAction(GUIAction guiAction)
        {
            return new GUIResponse();
        }

        public void ProcessResponse(GUIResponse guiResponse)
        {
            var args = guiResponse.Data;
            // Frame types and verbs without a case here are ignored without logging.
            switch (guiResponse.TOF)
            {
                case GUITypeOfFrame.Door:
                    switch (guiResponse.Action)
                    {
                        case "GET":
                            Debug.Log($"Door is {args["status"]}");
                            break;
                    }
                    break;
                case GUITypeOfFrame.Sensor:
                    switch (guiResponse.Action)
                    {
                        case "GET":
                            Debug.Log($"Sensor is {args["status"]}");
                            break;
                    }
                    break;
                case GUITypeOfFrame.LED:
                    switch (guiResponse.Action)
                    {
                        case "SET":
                            Debug.Log($"Led set status: {args["status"]}");
                            break;
                        case "CLEAR":
                            Debug.Log($"Led clear status: {args["status"]}");
                            break;
                    }
                    break;
                case GUITypeOfFrame.Lock:
                    switch (guiResponse.Action)
                    {
                        case "SET":
                            Debug.Log($"Led set status: {args["status"]}");
                            break;
                    }
                    break;
                case GUITypeOfFrame.Status:
                    switch (guiResponse.Action)
                    {
                        case "GET":
                            Serial = args["serial"];
                            Name = args["name"];
                            FW = args["fw"];
                            SW = args["sw"];
                            HW = args["hw"];
                            // int.Parse throws if "locknumber" is not integer text.
                            LockNumber = int.Parse(args["locknumber"]);
                            break;
                    }
                    break;
            }
        }

        public void ParseResponse(GUIResponse guiResponse)
        {
            Debug.Log($"Response received");
            Debug.Extra(guiResponse.ToString());
            ProcessResponse(guiResponse);
        }

        /// <summary>
        /// One JSON object per line forms the framing; the flush pushes the line out at once
        /// instead of leaving it in the writer's buffer. SendResponse and SendAction share one
        /// writer, so their calls must not overlap.
        /// </summary>
        public async Task SendResponse(GUIResponse response)
        {
            var guiResponse = JsonConvert.SerializeObject(response);

            await writer.WriteAsync(guiResponse+"\n");
            await writer.FlushAsync();
        }

        public async Task SendAction(GUIAction action)
        {
            var guiAction = JsonConvert.SerializeObject(action);

            await writer.WriteAsync(guiAction + "\n");
            await writer.FlushAsync();
        }

        public async Task ParseActionAsync(GUIAction guiAction)
        {
            Debug.Log($"Action received");
            Debug.Extra(guiAction.ToString());
            var response = ProcessAction(guiAction);
            // A null response means nothing is sent back.
            if (response!=null) 
                await SendResponse(response);
        }
    }
}
