/*
 * Minimal class holding only an integer Id and a string Name.
 */
namespace DrameTix.API.Models
{
    public class Test
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
