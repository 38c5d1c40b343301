/*
 * Flat row for one party order. The company appears by name, and the order date and creation time
 * are both kept as strings.
 */
namespace Tutorial.Web.Models
{
    public class PartyOrderList
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string FrameCode { get; set; }
        public string SysCode { get; set; }
        public string CompanyName { get; set; }
        public string OrderDate { get; set; }
        public string CreateTime { get; set; }
        public string CreateName { get; set; }
    }
}
