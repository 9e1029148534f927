/*
 * Provides the header of an outgoing smart-locker frame plus static helpers for the byte-level
 * protocol carried inside it. The helpers are a CRC-16 over bytes and conversions between byte
 * arrays and uppercase hex text. ResponseFrame.ConvertFrame uses StringToByteArray and
 * CRCCalculate to validate incoming payloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Smart Locker Protocol Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;#</i>
    /// </summary>
    public class SmartLockerProtocolFrame : SerialFrame
    {
        #region Properties
        public string Payload { get; set; }
        public List<byte> PayloadBytes { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Smart Locker Protocol Frame Constructor.
        /// </summary>
        public SmartLockerProtocolFrame()
        {
            TypeOfFrame = FrameType.SmartLockerProtocol;
            PayloadBytes = new List<byte>();
            SetElements();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Calulates de CRC.
        /// </summary>
        public static ushort CRCCalculate(byte[] array)
        {
            // This is CRC-16 in its Modbus form. The register starts at 0xFFFF, each byte is XORed
            // into the low bits, and the register is shifted right eight times, applying 0xA001
            // whenever the dropped bit is 1. An empty array returns 0xFFFF.
            ushort reg = 0xffff;
            foreach(byte i in array)
            {
                ushort source = i;

                reg ^= source;
                for(int j = 0; j < 8; j++)
                {
                    if ((reg & 0x01) == 0)
                        reg = (ushort)(reg >> 1);
                    else
                        reg = (ushort)((reg >> 1) ^ 0xA001);
                }
            }

            return reg;
        }

        public static string ByteArrayToString(byte[] ba)
        {
            // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF".
            StringBuilder hex = new(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:X2}", b);
            return hex.ToString();
        }
        /// <summary>
        /// Adds the needed properties to the list.
        /// </summary>
        private void SetElements()
        {
            elems.Add(CommandProcessorVersion);
            elems.Add((int)TypeOfFrame);
            elems.Add(SequenceNumber);
        }

        public static byte[] StringToByteArray(string hex)
        {
            string st = hex?.Trim();
            
            // Null, empty or whitespace-only input yields an empty array instead of an exception.
            if (string.IsNullOrEmpty(st)) return Array.Empty<byte>();
            
            try
            {
                // Parses the two characters at every even index as one byte, so "0AFF" gives
                // {0x0A, 0xFF}. An odd length or a non-hex character makes the conversion throw.
                return Enumerable.Range(0, st.Length)
                     .Where(x => x % 2 == 0)
                     .Select(x => Convert.ToByte(st.Substring(x, 2), 16))
                     .ToArray();
            }
            catch(Exception)
            {
                // Any failure is printed and turned into an empty array, which
                // ResponseFrame.ConvertFrame then rejects as too short.
                Console.WriteLine("Error on String: " + st);
                return Array.Empty<byte>();
            }
        }
        #endregion
    }
}
