using System;

namespace Tutorial.Web.Data
{
    /// <summary>
    /// A goods-out order; State 0 until it is confirmed out of stock.
    /// </summary>
    public class ExWareHousingOrder
    {
        public int Id { get; set; }
        public string SystemCode { get; set; }
        public string Memo { get; set; }
        public int State { get; set; }
        public DateTime CreateTime { get; set; }
        public string CreateName { get; set; }
    }
}
