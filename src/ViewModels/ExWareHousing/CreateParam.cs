using System.Collections.Generic;
using Tutorial.Web.Data;

namespace Tutorial.Web.ViewModels.ExWareHousing
{
    /// <summary>
    /// The form of a new goods-out order and its lines.
    /// </summary>
    public class CreateParam
    {
        public string Memo { get; set; }
        public List<ExWareHousingOrderB> Lists { get; set; }
    }
}
