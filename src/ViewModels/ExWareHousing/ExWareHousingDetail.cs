using System.Collections.Generic;

namespace Tutorial.Web.ViewModels.ExWareHousing
{
    /// <summary>
    /// A goods-out order's header, date as text, and its lines.
    /// </summary>
    public class ExWareHousingDetail
    {
        public string SysCode { get; set; }
        public string Memo { get; set; }
        public string CreateDate { get; set; }
        public string CreateName { get; set; }
        public IEnumerable<ExWareHousingDetailB> Lists { get; set; }
    }
}
