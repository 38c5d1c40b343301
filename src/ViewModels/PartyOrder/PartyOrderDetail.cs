using System.Collections.Generic;

namespace Tutorial.Web.ViewModels.PartyOrder
{
    /// <summary>
    /// A party order's header, dates as text, and its lines.
    /// </summary>
    public class PartyOrderDetail
    {
        public string Code { get; set; }
        public string FrameCode { get; set; }
        public string SystemCode { get; set; }
        public string OrderDate { get; set; }
        public string CreateDate { get; set; }
        public string CreateName { get; set; }
        public IEnumerable<PartyOrderDetailB> Lists { get; set; }
    }
}
