/*
 * Pairs a string DocCode with an integer TimeSpanId and has no behaviour.
 */
namespace DrameTix.API.Models
{
    public class OuHosInfo
    {
        public string DocCode { get; set; }
        public int TimeSpanId { get; set; }
    }
}
