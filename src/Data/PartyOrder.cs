using System;

namespace Tutorial.Web.Data
{
    /// <summary>
    /// A party (purchase) order placed with a company.
    /// </summary>
    public class PartyOrder
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string FrameCode { get; set; }
        public string SystemCode { get; set; }
        public DateTime OrderDate { get; set; }
        public int CompanyId { get; set; }
        public DateTime CreateTime { get; set; }
        public string CreateName { get; set; }
    }
}
