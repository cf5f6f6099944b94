/*
 * Carries one message record: sender code and name, text content, an integer id, a send time, a
 * type string and a byte array.
 */
using System;

namespace DrameTix.API.Models
{
    public class OfflineMess
    {
        public string UserCode { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public int MID { get; set; }

        public string degree { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the UTC offset, unlike the plain DateTime fields in the other
        /// models.
        /// </summary>
        public DateTimeOffset SendTime { get; set; }
        public string MsgType { get; set; }
        /// <summary>
        /// Raw bytes with no declared format; null unless a caller sets them.
        /// </summary>
        public byte[] OtherMess { get; set; }
    }
}
