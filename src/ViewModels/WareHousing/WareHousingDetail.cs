using System.Collections.Generic;

namespace Tutorial.Web.ViewModels.WareHousing
{
    /// <summary>
    /// A goods-in order's header, date as text, and its lines.
    /// </summary>
    public class WareHousingDetail
    {
        public string OrderCode { get; set; }
        public string FrameCode { get; set; }
        public string SysCode { get; set; }
        public string CreateDate { get; set; }
        public string CreateName { get; set; }
        public IEnumerable<WareHousingDetailB> Lists { get; set; }
    }
}
