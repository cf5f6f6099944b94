/*
 * Holds a string payload with a timestamp and an integer code, without any behaviour.
 */
using System;

namespace DrameTix.API.Models
{
    public class Emrinfo
    {
        public string Data { get; set; }
        public DateTime Emrtime { get; set; }
        public int Emrcode { get; set; }
    }
}
