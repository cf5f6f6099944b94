/*
 * Plain data holder with five settable string properties and no logic or validation of its own.
 */
namespace DrameTix.API.Models
{
    public class DoctorInfo
    {
        public string UserCode { get; set; }
        public string Name { get; set; }
        public string LevName { get; set; }
        public string Introduce { get; set; }
        public string Department { get; set; }
    }
}
