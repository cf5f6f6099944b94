/*
 * Flat record joining patient details, a registration time and doctor details with numeric and
 * code identifiers; it has no behaviour.
 */
using System;

namespace DrameTix.API.Models
{
    public class OuHosAllInfo
    {
        public string PatName { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// Age is stored as text, so no numeric range is enforced.
        /// </summary>
        public string Age { get; set; }
        public DateTime RegTime { get; set; }
        /// <summary>
        /// Held as a separate string next to RegTime; nothing here keeps the two consistent.
        /// </summary>
        public string RegTimeSpan { get; set; }
        public string Phone { get; set; }
        public string Department { get; set; }
        public string DocName { get; set; }

        public int Id { get; set; }
        public string DocCode { get; set; }
        public string PatCode { get; set; }
    }
}
