using System;

namespace Tutorial.Web.Data
{
    /// <summary>
    /// A goods-in order; State 0 until it is confirmed into stock.
    /// </summary>
    public class WareHousingOrder
    {
        public int Id { get; set; }
        public string SystemCode { get; set; }
        public int PartyOrderId { get; set; }
        public int State { get; set; }
        public DateTime CreateTime { get; set; }
        public string CreateName { get; set; }
    }
}
