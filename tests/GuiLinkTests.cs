/*
 * Runs a GUIClient and a GUIObject against each other over a loopback TCP socket and checks the
 * frames they exchange. GuiLink is one shared instance, and every test uses its single connection
 * and its two queues. It serves as the client's handler and runs the GUIObject's reading thread,
 * which queues each processed response, or the exception a line raised, in ServerReplies.
 * Responses the client receives land in ClientReplies. Tests take from these queues with a
 * five-second timeout. GuiClientHost is a separate entry point, started in its own process to
 * check how a client ends when its peer closes.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Locker.Tools.Core;
using Locker.Tools.Core.GUI;
using Locker.Tools.Core.GUI.Frames;
using Newtonsoft.Json;
using Xunit;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Tests
{
    /// <summary>
    /// A GUIClient (this its handler) and a GUIObject over loopback, kept open for the whole run:
    /// GUIClient ends the process when its connection closes.
    /// </summary>
    public sealed class GuiLink : IGUIHandler
    {
        /// <summary>
        /// Created the first time GuiLink is touched, which happens when GuiLinkTests reads its
        /// static field.
        /// </summary>
        public static readonly GuiLink Instance = new();
        /// <summary>
        /// Port 0 lets the system choose a free port, which the constructor then reads back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener listener = new(IPAddress.Loopback, 0);
        public readonly GUIClient Client;
        public readonly GUIObject Server;
        // Each response the GUIObject processed, or what it threw.
        public readonly BlockingCollection<object> ServerReplies = new();
        public readonly BlockingCollection<GUIResponse> ClientReplies = new();

        private GuiLink()
        {
            listener.Start();
            // The client is created first because AcceptTcpClient on the next line blocks until a
            // connection arrives. Setting Handler to this sends actions the client receives to
            // ProcessAction and its responses to ProcessResponse.
            Client = new GUIClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port) { Handler = this };
            // Serve casts its state argument to GUIObject, so the thread given here expects to run
            // with the GUIObject as its state.
            Server = new GUIObject(new Thread(Serve), listener.AcceptTcpClient());
            while (!Client.IsConnected()) Thread.Sleep(10);
            Thread.Sleep(200);
        }

        // The GUIObject's reading thread: one JSON frame a line.
        private void Serve(object state)
        {
            var server = (GUIObject)state;
            var reader = new StreamReader(server.Client.GetStream());
            // ReadLine returns null once the stream ends, which ends the loop and the thread.
            for (string line; (line = reader.ReadLine()) != null;)
            {
                try
                {
                    // Each line is parsed twice: first as GUIFrame only to read its Response flag,
                    // then as its concrete type. A line that fails to parse or process is caught
                    // below and its exception queued, so the loop goes on reading.
                    if (JsonConvert.DeserializeObject<GUIFrame>(line).Response)
                    {
                        var response = JsonConvert.DeserializeObject<GUIResponse>(line);
                        server.ParseResponse(response);
                        ServerReplies.Add(response);
                    }
                    else
                    {
                        // Actions are handled by the GUIObject and add nothing to ServerReplies.
                        // Only responses and failures reach that queue.
                        server.ParseActionAsync(JsonConvert.DeserializeObject<GUIAction>(line)).Wait();
                    }
                }
                catch (Exception e)
                {
                    ServerReplies.Add(e);
                }
            }
        }

        /// <summary>
        /// These are the client side's answers: fixed identity values for Status and success for
        /// LED and Lock. Any other frame type gets null.
        /// </summary>
        public GUIResponse ProcessAction(GUIAction action) => action.TOF switch
        {
            GUITypeOfFrame.Status => new GetStatusResponse("SN1", "Locker 1", "1.2", "2.0", "B", 4),
            GUITypeOfFrame.LED => new SetLedResponse(ResponseType.OperationSucceed),
            GUITypeOfFrame.Lock => new SetLockResponse(ResponseType.OperationSucceed),
            _ => null
        };

        public void ProcessResponse(GUIResponse response) => ClientReplies.Add(response);

        // Sends an action from the GUIObject and gives the reply it processed.
        public GUIResponse Ask(GUIAction action)
        {
            // Wait covers only the send. The reply arrives from the reading thread through
            // ServerReplies within five seconds, and a queued exception fails IsType.
            Server.SendAction(action).Wait();
            Assert.True(ServerReplies.TryTake(out var reply, 5000));
            return Assert.IsType<GUIResponse>(reply);
        }
    }

    public class GuiLinkTests
    {
        private static readonly GuiLink link = GuiLink.Instance;

        [Fact]
        public void StatusReplyFillsTheIdentity()
        {
            // The fixed Status reply in ProcessAction is what fills the GUIObject's identity
            // fields.
            link.Ask(new GetStatusAction());
            var s = link.Server;
            Assert.Equal(("SN1", "Locker 1", "1.2", "2.0", "B", 4), (s.Serial, s.Name, s.FW, s.SW, s.HW, s.LockNumber));
        }

        [Fact]
        public void SetRepliesCarryTheirActionsTypeAndSet()
        {
            foreach (var action in new GUIAction[] { new SetLedAction("1-1", 2, 0, 9, 255, 0, 0), new SetLockAction("1-1", 2) })
            {
                var reply = link.Ask(action);
                Assert.Equal((action.TOF, "SET"), (reply.TOF, reply.Action));
            }
        }

        [Fact]
        public void ActionFromTheClientIsAnsweredByTheGuiObject()
        {
            // Here the direction is reversed. The client sends, the GUIObject answers, and the
            // answer reaches ProcessResponse and therefore ClientReplies.
            link.Client.SendAction(new GetDoorAction("1-1", 2));
            Assert.True(link.ClientReplies.TryTake(out var reply, 5000));
            Assert.True(reply.Response);
        }

        [Fact]
        public void LineThatIsNoFrameIsDroppedAndTheNextIsRead()
        {
            // Writing to the GUIObject's own socket puts a non-JSON line on the client's input.
            // The next request must still get its SET reply.
            link.Server.Client.GetStream().Write(Encoding.UTF8.GetBytes("no frame\n"));
            Assert.Equal("SET", link.Ask(new SetLockAction("1-1", 2)).Action);
        }

        [Fact]
        public void ResponsesAndActionsSentAtOnceArriveWhole()
        {
            var response = new SetLedResponse(ResponseType.OperationSucceed);
            // Each response carries 20000 characters. Because sends from two threads overlap on
            // one socket, this checks that each of the 1000 responses still arrives as a parsable
            // SET response.
            response.Data["text"] = new string('x', 20000);
            // The barrier releases the response loop and the action loop together.
            var start = new Barrier(2);
            var responses = Task.Factory.StartNew(() =>
            {
                start.SignalAndWait();
                for (int i = 0; i < 1000; i++) link.Client.SendResponse(response);
            }, TaskCreationOptions.LongRunning);
            start.SignalAndWait();
            for (int i = 0; i < 1000; i++) link.Client.SendAction(new GetDoorAction("1-1", 2));
            responses.Wait();
            for (int i = 0; i < 1000; i++)
            {
                Assert.True(link.ServerReplies.TryTake(out var reply, 5000));
                Assert.Equal("SET", Assert.IsType<GUIResponse>(reply).Action);
                // Each of the 1000 actions must also get its own answer back on the client.
                Assert.True(link.ClientReplies.TryTake(out _, 5000));
            }
        }

        /// <summary>
        /// A GUIClient in a process of its own (GuiClientHost) ends that process once its peer
        /// closes the connection.
        /// </summary>
        [Fact]
        public void ClientEndsWhenThePeerCloses()
        {
            // A listener of its own is used here, because closing the shared link's connection
            // would end the test process itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The test assembly is started with dotnet and given the port, so GuiClientHost.Main
            // connects a client to it.
            using var host = Process.Start("dotnet", $"{typeof(GuiClientHost).Assembly.Location} {((IPEndPoint)listener.LocalEndpoint).Port}");
            try
            {
                // Accepting and closing at once leaves the client with a closed peer. The host
                // must then exit within five seconds with code 1.
                listener.AcceptTcpClient().Close();
                Assert.True(host.WaitForExit(5000));
                Assert.Equal(1, host.ExitCode);
            }
            finally
            {
                // Kill in finally covers a host that never exited, and the listener is stopped
                // either way.
                host.Kill();
                listener.Stop();
            }
        }
    }

    /// <summary>
    /// The entry point of the test assembly: a GUIClient on the loopback port given.
    /// </summary>
    public static class GuiClientHost
    {
        public static void Main(string[] args)
        {
            // Main returns right after building the client. The expected exit code 1 therefore
            // comes from the client, not from Main.
            new GUIClient("127.0.0.1", int.Parse(args[0]));
        }
    }
}
