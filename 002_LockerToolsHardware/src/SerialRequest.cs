using System;
using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Manage a request and request waiting
    /// </summary>
    public class SerialRequest
    {
        /// <summary>
        /// The text is built once at construction, so later changes to the frame do not alter what
        /// is sent.
        /// </summary>
        public string Message { get; private set; }
        /// <summary>
        /// Lower values are sent first.
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// Request frame where an anwer is waiting
        /// </summary>
        private SerialFrame frame;

        /// <summary>
        /// Answer frame received
        /// It should ne the same as frame request
        /// </summary>
        private SerialFrame responseFrame = null;

        /// <summary>
        /// Set when the request has been sent and the timeout starts
        /// </summary>
        private bool started = false;

        /// <summary>
        /// Reade that is connected to a port
        /// </summary>
        private SerialReader _reader;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="priority"></param>
        public SerialRequest(SerialFrame frame, int priority)
        {
            // The request frame is kept to match replies by sequence number and type.
            this.frame = frame;
            Message = frame.GetFrame();
            Priority = priority;
        }

        /// <summary>
        /// Start wait for request response
        /// </summary>
        public void StartTimeout()
        {
            // Called by the sender when the frame leaves the queue, so queue waiting time does not
            // count toward the timeout.
            started = true;
        }

        /// <summary>
        /// Wait for an answer to come and return it
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public async Task<SerialFrame> WaitResponseAsync(SerialReader reader, int timeout)
        {
            // The reader is stored, though removal below uses the parameter directly.
            _reader = reader;
            //Subscribte event
            reader.FrameReceived += Reader_FrameReceived;
            //Wait until timeout to receive response
            return await Task.Run(async () =>
            {
                // If the frame is never sent, for example because the sender is stopped, this loop
                // never ends and the handler stays subscribed.
                while (!started)
                {
                    await Task.Delay(10);
                }

                // UTC is used so clock changes do not stretch or cut the wait.
                DateTime startTime = DateTime.UtcNow;
                // Polling every 10 ms gives about 10 ms extra latency; a 1000 ms timeout allows
                // roughly 100 checks.
                while (responseFrame == null && DateTime.UtcNow.Subtract(startTime).TotalMilliseconds < timeout)
                {
                    await Task.Delay(10);
                }
                
                // Stop all listening, release all resources
                reader.FrameReceived -= Reader_FrameReceived;
                // Null means timeout; a reply arriving after this point is not seen.
                return responseFrame;
            });
        }

        /// <summary>
        /// Event Handler for recveived frames from serial port
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        private void Reader_FrameReceived(object source, FrameReceivedEventArgs args)
        {
            // Every pending request sees every frame, so two pending requests of the same type may
            // both take the same async reply.
            if (args.Frame.TypeOfFrame is SerialFrame.FrameType.AsyncEventHex or SerialFrame.FrameType.AsyncEvent)
            {
                switch (args.Frame.TypeOfFrame)
                {
                    case SerialFrame.FrameType.AsyncEventHex:
                        if (args.Frame is AsyncEventHexFrameResponse asyncEventHexFrameResponse)
                        {
                            if (frame != null && frame.TypeOfFrame == asyncEventHexFrameResponse.InnerFrame.TypeOfFrame)
                            {
                                // The inner frame takes this request's sequence number so callers
                                // can match it.
                                asyncEventHexFrameResponse.InnerFrame.SequenceNumber = frame.SequenceNumber;
                                responseFrame = asyncEventHexFrameResponse.InnerFrame;
                            }
                        }

                        break;
                    default:
                        Locker.Tools.Tools.Debug.Log("Wrong frame: " + frame);
                        break;
                }
            }
            else if (args.Frame.TypeOfFrame != SerialFrame.FrameType.SmartLockerProtocol)
            {
                // Plain replies must match both sequence number and type; other frames are
                // ignored.
                if (frame.SequenceNumber == args.Frame.SequenceNumber &&
                    frame.TypeOfFrame == args.Frame.TypeOfFrame)
                {
                    // A later matching frame overwrites an earlier one if it arrives before the
                    // wait loop checks again.
                    responseFrame = args.Frame;
                    Locker.Tools.Tools.Debug.Log("Outer: " + responseFrame);
                }
            }
        }
    }
}
