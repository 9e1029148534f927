using System;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,15,&#60;SequenceNumber&#62;,&#60;Response&#62;,&#60;CardReadIni&#62;,&#60;CardId&#62;,&#60;ErrorCode
    /// </summary>
    public class RS232FrameResponse : SerialFrame
    {
        #region Properties
        /// <summary>
        /// Raw field 5 text; stays null when fewer than six fields arrive.
        /// </summary>
        public string CardID { get; private set; }
        #endregion

        #region Constructors
        public RS232FrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 6)
            {
                // Fields 3 (response) and 4 (read indicator) are skipped; only the card id at
                // index 5 is kept.
                CardID = splitted[5];
            }
        }
        #endregion
    }
}
