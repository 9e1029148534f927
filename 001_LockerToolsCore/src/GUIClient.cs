using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Timer = System.Timers.Timer;
using Locker.Tools.Tools;
using Newtonsoft.Json;

namespace Locker.Tools.Core
{
    /// <summary>
    /// Client for the local interface socket. Frames are JSON objects, one per line. Writes are
    /// serialized by one lock; reads happen on a dedicated thread.
    /// </summary>
    public class GUIClient
    {
        public int Port { get; }
        public string Ip { get; }
        public IGUIHandler Handler { get; set; }

        TcpClient client = null;
        NetworkStream stream = null;
        StreamWriter writer = null;
        StreamReader reader = null;

        Thread connectionHandler = null;

        public object ResponseLock = new object();
        public object ActionLock = new object();

        /// <summary>
        /// The constructor starts the reader thread immediately, so Handler may still be null when
        /// the first frames arrive.
        /// </summary>
        public GUIClient(string ip, int port)
        {
            Port = port;
            Ip = ip;
            Reconnect();
        }

        public bool IsConnected()
        {
            // TcpClient.Connected reflects the last I/O operation, not the live state of the link.
            if (client == null) return false;

            return client.Connected;
        }

        /// <summary>
        /// Runs on the connection thread, which blocks on each read; nothing observes its
        /// exceptions, hence the catch-all below.
        /// </summary>
        public void Runner()
        {
            try
            {
                client = new TcpClient(Ip, Port);
                if (client != null)
                {
                    stream = client.GetStream();
                    writer = new StreamWriter(stream);
                    reader = new StreamReader(stream);

                    // Holds the line being decoded as one frame.
                    StringBuilder json = new StringBuilder();

                    while (client.Connected)
                    {
                        // Waits for a line; null once the peer has closed the connection.
                        string line = reader.ReadLine();

                        if (line != null)
                        {
                            try
                            {
                                json.Append(line);
                                Debug.Log("Appended: " + line);
                                // A first pass reads only the Response flag, to pick the
                                // concrete type for the second pass.
                                GUIFrame frame = JsonConvert.DeserializeObject<GUIFrame>(json.ToString());
                                if (frame != null)
                                {
                                    if (frame.Response)
                                    {
                                        GUIResponse response = JsonConvert.DeserializeObject<GUIResponse>(json.ToString());
                                        if (response != null)
                                        {
                                            json.Clear();
                                            ParseResponse(response);
                                        }
                                    }
                                    else
                                    {
                                        GUIAction action = JsonConvert.DeserializeObject<GUIAction>(json.ToString());
                                        if (action != null)
                                        {
                                            json.Clear();
                                            ParseAction(action);
                                        }
                                    }
                                }
                            } catch (Exception e)
                            {
                                // A line that is no frame is dropped, so the next starts afresh.
                                json.Clear();
                                Debug.Error(string.Format("Exception: {0}", e.Message));
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Error(string.Format("Exception: {0}", e.Message));
            }
            finally
            {
                client?.Close();
                // The process exits here, so the sleep and Reconnect after it do not run.
                Environment.Exit(1);
                Thread.Sleep(15000);
                Reconnect();
            }
        }

        public void Reconnect()
        {
            connectionHandler = new Thread(new ThreadStart(Runner));
            connectionHandler.Start();
        }

        void ParseResponse(GUIResponse guiResponse)
        {
            Debug.Log("Message received");
            Debug.Extra(guiResponse.ToString());
            Handler?.ProcessResponse(guiResponse);
        }

        /// <summary>
        /// Responses take ActionLock too, so a response and an action are never written to the
        /// shared writer at the same time. writer is null until the reader thread has connected.
        /// </summary>
        public void SendResponse(GUIResponse response)
        {
            lock (ActionLock)
            {
                string json = JsonConvert.SerializeObject(response);
                writer.Write(json + "\n");
                writer.Flush();
            }
        }

        public void SendAction(GUIAction action)
        {
            lock (ActionLock)
            {
                string json = JsonConvert.SerializeObject(action);
                writer.Write(json + "\n");
                writer.Flush();
            }
        }

        void ParseAction(GUIAction guiAction)
        {
            Debug.Log("Message received");
            Debug.Extra(guiAction.ToString());
            // A null response, or no handler, means nothing is sent back.
            GUIResponse response = Handler?.ProcessAction(guiAction);
            if (response != null)
            {
                SendResponse(response);
            }
        }
    }
}
