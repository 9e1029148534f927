using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Manage all operations with serial port, put in sync all sending and receiving operarations
    /// </summary>
    public class CommandProcessor
    {
        /// <summary>
        /// Event to capture generated tokens 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        public event EventHandler<TokenReceivedEventArgs> TokenReceived;

        //Naming convention for delegate
        public delegate void EventHandler(object source, TokenReceivedEventArgs args);

        /// <summary>
        /// Singleton pattern
        /// </summary>
        public static CommandProcessor Instance;

        /// <summary>
        /// Serial Reader Class
        /// </summary>
        private readonly SerialReader _reader;

        /// <summary>
        /// Serial Sender Class
        /// </summary>
        private readonly SerialSender _sender;

        /// <summary>
        /// Result of data exchanges that will be processed by the answer request
        /// </summary>
        private readonly List<SerialFrame> _queue = new();

        /// <summary>
        /// Frame sent and still waiting for answer.
        /// </summary>
        private SerialFrame _waitingFrame = null;

        /// <summary>
        /// Locks all operations while waiting data
        /// </summary>
        private static Semaphore _pool;

        /// <summary>
        /// This list is never read or written.
        /// </summary>
        private List<SerialFrame> waitingFrames = new List<SerialFrame>();
        
        /// <summary>
        /// Each new instance replaces the static Instance and the shared static semaphore, so only
        /// the last one built is reached through Instance.
        /// </summary>
        public CommandProcessor(SerialPort port)
        {
            //Create reader and writer
            _reader = new SerialReader(port);
            // Reader and sender share the same port object; the port is not opened here.
            _sender = new SerialSender(port);
            // Create semaphore for waiting
            _pool = new Semaphore(0, 1);
            //Create singleton instance
            Instance = this;
            
        }

        /// <summary>
        /// Temporarily stop reader
        /// </summary>
        public void StopReader()
        {
            // The sender thread exits after its current loop, so a queued frame may still go out
            // after StopReader returns.
            _reader.Stop();
            _sender.Stop();
            _reader.FrameReceived -= Reader_AsyncFrameReceived;
        }

        /// <summary>
        /// Start reading and sending serial port information
        /// </summary>
        public void StartReader()
        {
            _reader.Start();
            _sender.Start();
            // Only the async handler is attached; replies to requests are matched by each
            // SerialRequest through its own subscription.
            _reader.FrameReceived += Reader_AsyncFrameReceived;
        }


        /// <summary>
        /// Process all received data, identifying event frames - without a pending request.
        /// All data frames are queued until pendeing operations can process it.
        /// Sintax error and checksum errors are ignored
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        private void Reader_FrameReceived(object source, FrameReceivedEventArgs args)
        {
            // This handler is not subscribed anywhere.
            if (args.Frame.TypeOfFrame is SerialFrame.FrameType.AsyncEventHex or SerialFrame.FrameType.AsyncEvent)
            {
                ProcessFrame(args.Frame);
            }
            else if (args.Frame.TypeOfFrame != SerialFrame.FrameType.SmartLockerProtocol)
            {
                // This dereferences _waitingFrame without a null check, so a reply frame arriving
                // before any send throws here.
                if (_waitingFrame.SequenceNumber == args.Frame.SequenceNumber &&
                    _waitingFrame.TypeOfFrame == args.Frame.TypeOfFrame)
                {
                    _queue.Add(args.Frame);
                    // Releasing a semaphore with maximum count 1 twice without a wait in between
                    // throws.
                    _pool.Release();
                }
            }
        }

        private void Reader_AsyncFrameReceived(object source, FrameReceivedEventArgs args)
        {
            if (args.Frame.TypeOfFrame is SerialFrame.FrameType.AsyncEventHex or SerialFrame.FrameType.AsyncEvent)
            {
                // Only async event frames reach the token path; reply frames are left to the
                // waiting request.
                ProcessAsyncFrame(args.Frame);
            }
        }

        private void ProcessAsyncFrame(SerialFrame frame) 
        {
            try
            {
                switch (frame.TypeOfFrame)
                {
                    case SerialFrame.FrameType.AsyncEventHex:
                        if (frame is AsyncEventHexFrameResponse asyncEventHexFrameResponse)
                        {
                            // The hex event carries a second frame; its type, not the outer one,
                            // decides whether a card read is raised.
                            SerialFrame rawFrame = asyncEventHexFrameResponse.InnerFrame;
                            switch (rawFrame.TypeOfFrame)
                            {
                                case SerialFrame.FrameType.RS232:
                                    RS232FrameResponse f = rawFrame as RS232FrameResponse;
                                    // A card read is raised to subscribers as a token, the same
                                    // shape as a barcode scan.
                                    Locker.Tools.Tools.Debug.Log("RS232: " + f.CardID);
                                    var args = new TokenReceivedEventArgs()
                                    {
                                        Token = f.CardID
                                    };
                                    //Raise event
                                    TokenReceived.Invoke(this, args);
                                    // Inner frames of other types are ignored without logging.
                                    break;
                            }
                        }
                        break;
                    case SerialFrame.FrameType.AsyncEvent:
                        if (frame is AsyncEventFrameResponse asyncEventFrameResponse)
                        {
                            Locker.Tools.Tools.Debug.Log("Inner: "+asyncEventFrameResponse.InnerFrame);
                            switch (asyncEventFrameResponse.InnerFrame.TypeOfFrame)
                            {
                                case SerialFrame.FrameType.RS232:
                                    RS232FrameResponse f = asyncEventFrameResponse.InnerFrame as RS232FrameResponse;
                                    var args = new TokenReceivedEventArgs()
                                    {
                                        Token = f.CardID
                                    };
                                    //Raise event
                                    TokenReceived.Invoke(this, args);
                                    break;
                            }
                        }
                        break;
                    default:
                        Locker.Tools.Tools.Debug.Log("Wrong frame: " + frame);
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions from subscribers, including a null event with no subscribers, end up
                // here and are only logged.
                Locker.Tools.Tools.Debug.Error("Error: " + e.Message);
            }
        }

        private void ProcessFrame(SerialFrame frame)
        {
            try
            {
                switch (frame.TypeOfFrame)
                {
                    case SerialFrame.FrameType.AsyncEventHex:
                        if (frame is AsyncEventHexFrameResponse asyncEventHexFrameResponse)
                        {
                            SerialFrame rawFrame = asyncEventHexFrameResponse.InnerFrame;
                            if (_waitingFrame != null && _waitingFrame.TypeOfFrame == asyncEventHexFrameResponse.InnerFrame.TypeOfFrame)
                            {
                                // The inner frame is given the waiting frame's sequence number so
                                // it matches as that request's reply.
                                asyncEventHexFrameResponse.InnerFrame.SequenceNumber = _waitingFrame.SequenceNumber;
                                _queue.Add(asyncEventHexFrameResponse.InnerFrame);
                                _pool.Release();
                            }
                        }

                        break;
                    default:
                        Locker.Tools.Tools.Debug.Log("Wrong frame: " + frame);
                        break;
                }
            }
            catch (Exception e)
            {
                Locker.Tools.Tools.Debug.Error("Error: " + e.Message);
            }
        }
        
        /// <summary>
        /// Send a frame and await for its answer
        /// Return the received answer
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public async Task<SerialFrame> SendFrameAsync(SerialFrame frame)
        {
            // _waitingFrame holds one frame only, so concurrent calls overwrite each other's
            // value.
            var task = Task.Run(async () =>
            {
                //Set frame waiting to receive answer
                _waitingFrame = frame;
                //Send frame with a normal priority
                var firstRequest = _sender.Send(frame, 10);

                //Wait for answer
                var response = await firstRequest.WaitResponseAsync(_reader, 1000);
                // A null result means no matching reply came within 1000 ms after the frame left
                // the queue.
                if (response == null)
                {
                    Locker.Tools.Tools.Debug.Error("Message Timeout: " + frame.GetFrame());
                }

                return response;
            });
            // Callers get null on timeout rather than an exception.
            return await task.ConfigureAwait(true);
        }

        /// <summary>
        /// Send Frame and wait a time
        /// Don't wait for incoming requests
        /// </summary>
        /// <param name="frame"></param>
        public void SendFrameWithoutResponse(SerialFrame frame)
        {
            // No reply is awaited, so any answer the device sends is left for other listeners.
            _sender.Send(frame, 10);
        }
    }
}
