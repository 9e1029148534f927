// Stand-in for the locker board (the HMI controller that the kiosk reaches with --serial), which
// these machines lack. It opens the board's end of a pty pair and answers the frames of 002, one
// "$...#" a line: a locker request gets an AsyncEventHex answer of its own type, WriteLock opens
// that lock's door and ReadDoor tells whether it is still open; a door shuts by itself some seconds
// after it opened. Any other frame gets OperationSucceed. A line "card <id>" on standard input is
// sent as a card read (read indicator "1", the id, error code "0").
// Usage: HmiBoard <port> [seconds a door stays open, 10 by default]
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Locker.Tools.Hardware.Frames.Request;
using Locker.Tools.Hardware.Frames.Request.Modbus;

namespace HmiBoard
{
    public static class Program
    {
        private static readonly Dictionary<string, DateTime> openedAt = new();

        public static void Main(string[] args)
        {
            var closeAfter = TimeSpan.FromSeconds(args.Length > 1 ? int.Parse(args[1]) : 10);
            var port = new SerialPort(args[0], 115200) { NewLine = "\n" };
            port.Open();
            Console.WriteLine("Board on " + args[0]);

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 2 && words[0] == "card")
                    {
                        Send(port, $"$0,99,0,15,31,{string.Concat(words[1].Select(c => ((int)c).ToString("X2")))},30#");
                    }
                }
            }) { IsBackground = true }.Start();

            while (true)
            {
                var line = port.ReadLine().Trim();
                if (!line.StartsWith("$") || !line.EndsWith("#")) continue;
                var fields = line.Trim('$', '#').Split(',');
                if (fields.Length < 3) continue;
                Console.WriteLine("< " + line);

                if (fields[1] == "20" && fields.Length > 3)
                {
                    var request = SmartLockerProtocolFrame.StringToByteArray(fields[3]);
                    if (request.Length < 8) continue;
                    Send(port, $"$0,99,{fields[2]},20,{Answer(request, closeAfter)}#");
                }
                else
                {
                    Send(port, $"$0,{fields[1]},{fields[2]},0#");
                }
            }
        }

        /// <summary>
        /// The answer's bytes: both addresses, the request's type, a status byte and the CRC, low
        /// byte first. A lock is its two addresses and its index (the byte after the type).
        /// </summary>
        private static string Answer(byte[] request, TimeSpan closeAfter)
        {
            var type = (LockerTypeOfFrame)request[5];
            var door = $"{request[3]}-{request[4]}/{request[6]}";
            byte status = 0;
            if (type == LockerTypeOfFrame.WriteLock)
            {
                openedAt[door] = DateTime.UtcNow;
                Console.WriteLine("Door " + door + " opened");
            }
            else if (type == LockerTypeOfFrame.ReadDoor)
            {
                status = (byte)(openedAt.TryGetValue(door, out var at) && DateTime.UtcNow - at < closeAfter ? 1 : 0);
            }

            var bytes = new byte[] { request[0], 100, 0, request[3], request[4], request[5], status };
            var crc = SmartLockerProtocolFrame.CRCCalculate(bytes);
            return SmartLockerProtocolFrame.ByteArrayToString(bytes.Concat(new[] { (byte)(crc & 0xFF), (byte)(crc >> 8) }).ToArray());
        }

        private static void Send(SerialPort port, string frame)
        {
            lock (port)
            {
                port.WriteLine(frame);
            }
            Console.WriteLine("> " + frame);
        }
    }
}
