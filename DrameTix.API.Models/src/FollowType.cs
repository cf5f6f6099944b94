/*
 * Plain record pairing an integer Id with a name and a note.
 */
namespace DrameTix.API.Models
{
    public class FollowType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
    }
}
