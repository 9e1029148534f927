/*
 * Wraps an async event frame and passes the same split fields to ConvertFrame to build the frame
 * it carries.
 */
namespace Locker.Tools.Hardware.Frames
{
    public class AsyncEventFrameResponse : SerialFrame
    {
        public SerialFrame InnerFrame { get; }
        
        public AsyncEventFrameResponse(string[] splitted) : base(splitted)
        {
            InnerFrame = ConvertFrame(splitted);
        }

    }
}
