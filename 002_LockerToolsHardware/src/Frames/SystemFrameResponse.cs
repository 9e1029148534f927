/*
 * Parses a System reply. The base constructor takes fields 0 to 2, and field 3 is parsed as an
 * invariant-culture integer and cast to ResponseType.
 */
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// System Frame Reponse.
    /// </summary>
    public class SystemFrameResponse : SerialFrame
    {
        #region Properties
        public SerialFrame.ResponseType Response { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// System Frame Response Constructor.
        /// </summary>
        /// <param name="splitted">Frame.</param>
        public SystemFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                // With fewer than four fields, Response keeps its default of OperationSucceed (0),
                // the same as a real success code.
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
