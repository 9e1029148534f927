using System;
using System.IO.Ports;
using System.Text;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Receive barcodes and codes scans using serial port
    /// This class stores the code until there is a new character that is a terminator
    /// When the terminator is identified the code is sent using TokenReceived Event
    /// </summary>
    public class BarcodeScanner
    {
        /// <summary>
        /// Event used to send Scan token back to upper layers
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        public event EventHandler<TokenReceivedEventArgs> TokenReceived;

        //Naming convention for delegate
        public delegate void EventHandler(object source, TokenReceivedEventArgs args);

        /// <summary>
        /// Port used to receive scanner data
        /// </summary>
        private SerialPort port;

        /// <summary>
        /// Token that stores all code until terminator is received
        /// </summary>
        private StringBuilder _currentFrame = new StringBuilder();

        //To controll Double scan events
        private DateTime lastSend = DateTime.Now;

        /// <summary>
        /// Constructor - Parameterless used with a stardard port and baudrate
        /// </summary>
        public BarcodeScanner() : this("/dev/ttyAMA0")
        {
        }

        /// <summary>
        /// Constructor - With port as a parameter
        /// </summary>
        /// <param name="portName"></param>
        public BarcodeScanner(string portName) : this(portName, 9600)
        {

        }

        /// <summary>
        /// Constructor - Port and Baudrate as parameters
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudrate"></param>
        public BarcodeScanner(string portName, int baudrate) : this(portName, baudrate, 8, Parity.None)
        {

        }

        /// <summary>
        /// Constructor - Port, Baudrate, databits and parity as parameters
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudrate"></param>
        /// <param name="bitNumber"></param>
        /// <param name="parity"></param>
        public BarcodeScanner(string portName, int baudrate, int bitNumber, Parity parity)
        {
            // A null or empty name falls back to the same default port the parameterless
            // constructor uses.
            if (string.IsNullOrEmpty(portName))
            {
                portName = "/dev/ttyAMA0";
            }
            //Create Port and set its properties
            port = new SerialPort()
            {
                BaudRate = baudrate,
                Parity = parity,
                DataBits = bitNumber,
                PortName = portName
            };
            //Open Port, port is not from hardware and should be enabled like that
            try
            {
                // An open failure is only logged, so the object is still built with a closed port
                // and Start will subscribe to a port that never raises data.
                port.Open();
            }
            catch (Exception)
            {
                // The exception is dropped here; only the port name reaches the log.
                Locker.Tools.Tools.Debug.Error($"Port {port.PortName} cannot be opened");
            }
        }

        /// <summary>
        /// Stop generating Token received events
        /// </summary>
        public void Stop()
        {
            Locker.Tools.Tools.Debug.Log("BarcodeScanner stopped!");
            // Detaching the handler stops events but leaves the port open and keeps any partial
            // code in the buffer.
            port.DataReceived -= ReceivedData;
        }

        /// <summary>
        /// Start generating Token received events
        /// </summary>
        public void Start()
        {
            Locker.Tools.Tools.Debug.Log("BarcodeScanner started!");
            // Calling Start twice subscribes the handler twice, so every chunk would be processed
            // twice.
            port.DataReceived += ReceivedData;
        }

        /// <summary>
        /// Receive a single Scan token local event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ReceivedData(Object sender, SerialDataReceivedEventArgs args)
        {
            // ReadExisting returns whatever has arrived so far, so one code can span several
            // calls; the buffer is kept between calls for that reason.
            SerialPort sPort = (SerialPort)sender;
            //Read buffer content and convert to strin
            string buffer = sPort.ReadExisting();
            //Working Char by char
            foreach (Char c in buffer)
            {
                //Generate Token if terminator char has been received
                if (_currentFrame.ToString().Trim().Length > 0 && (c is '\u0003' or '\n' or '\r'))
                {
                    //18/03/2025 - Too many Double scans
                    //Ignore double scans responses
                    //Send a single response 
                    if(DateTime.Now.CompareTo(lastSend.AddSeconds(5)) > 0)
                    {
                        // Codes ending within 5 seconds of the last one sent are dropped, though
                        // the buffer is still cleared so the next code starts fresh.
                        TokenReceived.Invoke(this, new TokenReceivedEventArgs()
                        {
                            Token = _currentFrame.ToString().Trim()
                        });
                    // The window restarts only when a code is sent, not when one is dropped, so
                    // repeated scans cannot keep extending it.
                    lastSend = DateTime.Now;
                    }
                    // A terminator with only blank content falls through to the control-character
                    // branch instead and is logged, not sent.
                    _currentFrame.Clear();
                }
                else if(c == '\u0002')
                {
                    // A start-of-text byte discards anything collected so far, so a code always
                    // begins at the last such byte.
                    _currentFrame.Clear();
                }
                else if(!char.IsControl(c))
                {
                    // Control characters other than the ones handled above never enter the code.
                    _currentFrame.Append(c);
                }else
                {
                    // Logs the numeric value so unprintable bytes can be identified.
                    Locker.Tools.Tools.Debug.Log("Char not printable " + (int) c);
                }
            }
        }
    }
}
