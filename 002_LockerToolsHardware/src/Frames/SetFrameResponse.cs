/*
 * Parses a Set reply after the base constructor reads version, frame type and sequence number.
 * Field 3 is converted as an invariant-culture integer and cast to ResponseType.
 */
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// Set Frame Response.
    /// </summary>
    public class SetFrameResponse : SerialFrame
    {
        #region Properties
        public SerialFrame.ResponseType Response { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Set Frame Response Constructor.
        /// </summary>
        /// <param name="splitted">Frame.</param>
        public SetFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                // The cast keeps codes with no named member unchanged, and non-numeric text throws
                // FormatException.
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
