using System.Collections.Generic;
using Tutorial.Web.Data;

namespace Tutorial.Web.ViewModels.WareHousing
{
    /// <summary>
    /// The form of a new goods-in order and its lines.
    /// </summary>
    public class CreateParam
    {
        public int PartyOrderId { get; set; }
        public List<WareHousingOrderB> Lists { get; set; }
    }
}
