/*
 * Flat row holding an id, code, note, integer state, and creation time and creator as text.
 */
namespace Tutorial.Web.Models
{
    public class ExWareHousingList
    {
        public int Id { get; set; }
        public string SysCode { get; set; }
        public string Memo { get; set; }
        public int State { get; set; }
        public string CreateTime { get; set; }
        public string CreateName { get; set; }
    }
}
