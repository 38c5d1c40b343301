using System;
using System.Collections.Generic;
using Tutorial.Web.Models;

namespace Tutorial.Web.ViewModels.ExWareHousing
{
    /// <summary>
    /// One page of the goods-out list and the search that made it.
    /// </summary>
    public class GetAllList
    {
        public IEnumerable<ExWareHousingList> Lists { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Keys { get; set; }
        public int Page { get; set; }
        public int Size { get; set; }
    }
}
