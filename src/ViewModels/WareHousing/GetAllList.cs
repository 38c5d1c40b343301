using System;
using System.Collections.Generic;
using Tutorial.Web.Models;

namespace Tutorial.Web.ViewModels.WareHousing
{
    /// <summary>
    /// One page of the goods-in list and the search that made it.
    /// </summary>
    public class GetAllList
    {
        public IEnumerable<WareHousingList> Lists { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Keys { get; set; }
        public int Page { get; set; }
        public int Size { get; set; }
    }
}
