using System;
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames.Response
{
    /// <summary>
    /// Command Processor Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Response&#62;,&#60;ErrorCode&#62;#</i> 
    /// <br></br>
    /// </summary>
    public class CommandProcessorFrameResponse : SerialFrame
    {   
        #region Properties
        /// <summary>
        /// Response. <see cref="ResponseType"/>
        /// </summary>
        public SerialFrame.ResponseType Response { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Field 3 is the response code; the error code in field 4 is not read.
        /// </summary>
        public CommandProcessorFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                // Non-numeric text throws; unknown codes are kept as bare enum values.
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
