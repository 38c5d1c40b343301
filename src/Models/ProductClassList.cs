/*
 * Holds the id, name and note for one product class row.
 */
namespace Tutorial.Web.Models
{
    public class ProductClassList
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Memo { get; set; }
    }
}
