using System;
using System.IO.Ports;
using System.Text;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Read serial port and capture frames
    /// </summary>
    public class SerialReader
    {
        /// <summary>
        /// Frame Event
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        public event FrameReceivedEventHandler FrameReceived;

        //Naming convention for delegate
        public delegate void FrameReceivedEventHandler(object source, FrameReceivedEventArgs args);

        /// <summary>
        /// True between a '$' and the following '#'; it is kept across reads so a frame may span
        /// several chunks.
        /// </summary>
        private bool _receivedInitiator = false;

        /// <summary>
        /// Port used to receive datafrmes
        /// </summary>
        private readonly SerialPort port;

        /// <summary>
        /// Buffer for current frame data
        /// </summary>
        private readonly StringBuilder _currentFrame = new();
        
        /// <summary>
        /// Buffer for current extra data data
        /// </summary>
        private readonly StringBuilder _extraFrame = new();

        /// <summary>
        /// Constructor, received a serial port to read data
        /// </summary>
        /// <param name="port"></param>
        public SerialReader(SerialPort port)
        {
            // The port is shared with the sender; this class only reads from it.
            this.port = port;
        }

        /// <summary>
        /// Stop processing serial port Data
        /// </summary>
        public void Stop()
        {
            Locker.Tools.Tools.Debug.Log("SerialReader stopped!");
            // Removing a new delegate built from the same method detaches the earlier
            // subscription.
            port.DataReceived -= new SerialDataReceivedEventHandler(ReceivedData);
        }

        /// <summary>
        /// Start processing serial port Data
        /// </summary>
        public void Start()
        {
            Locker.Tools.Tools.Debug.Log("SerialReader started!");
            // Calling Start twice doubles the subscription and every frame is raised twice.
            port.DataReceived += new SerialDataReceivedEventHandler(ReceivedData);
        }

        /// <summary>
        /// Private Data received event, thata process all data that arrives
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReceivedData(Object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sPort = (SerialPort)sender;
            //Read buffer content and convert to strin
            string buffer = sPort.ReadExisting();

            //Working Char by char
            foreach (Char c in buffer)
            {
                //Check if received Initiator character is true.
                //Initiator Char is a '$' that signals the start of definedd frames in the ESPLink protocol
                if (_receivedInitiator)
                {
                    // A '$' seen inside a frame is kept as content and does not restart the frame.
                    if (c == '#')
                    {
                        //End character detected, process new frame
                        _receivedInitiator = false;
                        // Frames of 5 characters or fewer between '$' and '#' are dropped without
                        // notice.
                        if (_currentFrame != null && _currentFrame.Length > 5)
                        {
                            // Fields are split on ',' only, so a field containing a comma splits
                            // into two.
                            FrameReceivedEventArgs args = new(_currentFrame.ToString().Split(','));
                            // Subscriber exceptions are swallowed so one failing handler does not
                            // stop reading the rest of the chunk.
                            try
                            {
                                //Initiator and Terminator Char were received, send frame content
                                FrameReceived.Invoke(this, args);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        //Clear frame buffer
                        _currentFrame.Clear();
                    }
                    else
                    {
                        //Add received char to the buffer
                        _currentFrame.Append(c);
                    }
                }
                else
                {
                    // Characters outside a frame are gathered as extra content and are never
                    // raised.
                    if (c == '$')
                    {
                        //Started new frame
                        _receivedInitiator = true;
                    }
                    else if(c == '\r')
                    {
                        //EOL found, received extra content in the last frame
                        if(_extraFrame.Length > 0){
                            // Extra content is discarded at each carriage return; it is only
                            // collected, never used.
                            _extraFrame.Clear();
                        }
                    }else
                    {
                        // Text between frames accumulates here until the next carriage return.
                        _extraFrame.Append(c);
                    }
                }
            }
        }
    }
}
