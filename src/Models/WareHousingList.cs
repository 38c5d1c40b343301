/*
 * Flat row holding codes, a company name, an integer state, and the creation time and creator as
 * text.
 */
namespace Tutorial.Web.Models
{
    public class WareHousingList
    {
        public int Id { get; set; }
        public string SysCode { get; set; }
        public string Code { get; set; }
        public string FrameCode { get; set; }
        public string CompanyName { get; set; }
        public int State { get; set; }
        public string CreateTime { get; set; }
        public string CreateName { get; set; }
    }
}
