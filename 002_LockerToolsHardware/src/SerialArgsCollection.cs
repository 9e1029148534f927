using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Received ESPLink serial frame content
    /// </summary>
    public class SerialArgsCollection : IEnumerable<string>
    {
        //Frame content split by fields
        private string[] Message { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public SerialArgsCollection(string[] message)
        {
            // The array is stored as given, so later changes by the caller show through.
            Message = message;
        }

        /// <summary>
        /// Enumerate frame content
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // A null message throws here rather than yielding an empty sequence.
            return Message.GetEnumerator();
        }

        /// <summary>
        /// Strongly typed Enumerator
        /// </summary>
        /// <returns></returns>
        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            // The cast gives the typed enumerator that the non-generic array call does not.
            return ((IEnumerable<string>)Message).GetEnumerator();
        }

        /// <summary>
        /// ToString is overloaded to return the frame structure and content
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: fields "A" and "B" give "[A,B,]", always with a trailing comma before the
            // bracket.
            var sb = new StringBuilder("[");
            foreach (string s in Message)
            {
                sb.Append(s);
                sb.Append(",");
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
