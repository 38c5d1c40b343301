/*
 * Holds the id, name and note for one company list row.
 */
namespace Tutorial.Web.Models
{
    public class CompanyList
    {
        public int Id { get; set;}
        public string Name { get; set; }
        public string Memo { get; set; }
    }
}
