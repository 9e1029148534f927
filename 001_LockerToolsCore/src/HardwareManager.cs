using System;
using System.IO.Ports;
using System.Threading.Tasks;
using Locker.Tools.Hardware;
using Locker.Tools.Hardware.Frames.Response.Modbus;
using Locker.Tools.Hardware.Model;
using Locker.Tools.Tools;

namespace Locker.Tools.Core
{
    /// <summary>
    /// The locker board on a serial port (115200 baud, 8N1): card reads come through its
    /// CommandProcessor, and doors are opened and read as Modbus locks.
    /// </summary>
    public class HardwareManager
    {
        public event EventHandler<TokenReceivedEventArgs> TokenReceived;

        private readonly SerialPort port;
        private readonly CommandProcessor commandProcessor;

        public HardwareManager(string portName)
        {
            port = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            commandProcessor = new CommandProcessor(port);
            commandProcessor.TokenReceived += (sender, e) => TokenReceived?.Invoke(this, e);
        }

        public bool Start()
        {
            try
            {
                port.Open();
            }
            catch (Exception)
            {
                Debug.Error($"Port {port.PortName} cannot be opened");
                return false;
            }
            commandProcessor.StartReader();
            return true;
        }

        public Task<WriteLockResponse> OpenAsync(string address, int channel, string type = "Modbus")
        {
            return new Lock { Address = address, Channel = channel }.ActivateAsync();
        }

        /// <summary>
        /// True while the door is open, false once closed, null when the board did not answer.
        /// </summary>
        public async Task<bool?> ReadDoorAsync(string address, int channel, int priority = 100)
        {
            var response = await new Lock { Address = address, Channel = channel }.ReadDoorAsync();
            return response?.Status;
        }
    }
}
