/*
 * Decodes a Get reply into several views of the same fields, because what fields 4 and onward mean
 * depends on the register that was queried, which this class does not receive. Field 3 becomes
 * Response and field 4 becomes both Version text and Registry. Field 5 and later fill LockerState,
 * LockerNumber, Version and the Lockers list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// Locker Frame Get.
    /// Format:
    /// &#60;CommandProcessor&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Address&#62;,&#60;Locker Register&#62;,&#60;Data&#62;
    /// </summary>
    public class GetFrameResponse : SerialFrame
    {
        #region Properties
        public int LockerState { get; private set; }
        public int LockerNumber { get; private set; }
        public SerialFrame.ResponseType Response { get; private set; }
        public string Version { get; private set; }
        public int Registry { get; private set; }
        public List<int> Lockers { get; private set; } = new List<int>();
        #endregion

        #region Constructors
        /// <summary>
        /// Get Frame Response Constructor.
        /// </summary>
        /// <param name="splitted">Frame.</param>
        public GetFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
            if (splitted != null && splitted.Length >= 5)
            {
                // Version keeps field 4 only when the frame has exactly five fields; with six or
                // more, field 5 replaces it below.
                Version = splitted[4];
                Registry = int.Parse(splitted[4], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
            if (splitted != null && splitted.Length >= 6)
            {
                // TryParse leaves LockerState at 0 on non-numeric text, but the int.Parse calls
                // just after still throw on that same field.
                if (int.TryParse(splitted[5], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out int result))
                {
                    LockerState = result;
                }

                Version = splitted[5];
                LockerNumber = int.Parse(splitted[5], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);

                // For example, fields 0,2,7,0,10,1,0,1 give Registry 10, LockerState 1,
                // LockerNumber 1 and Lockers [1,0,1].
                for (int i = 5; i < splitted.Length; i++)
                {
                    Lockers.Add(int.Parse(splitted[i], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat));
                }
            }
        }
        #endregion
    }
}
