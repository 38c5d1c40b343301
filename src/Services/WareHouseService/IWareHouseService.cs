/*
 * Takes a whole batch of UpdateWareHouseList entries in one synchronous call.
 */
using System.Collections.Generic;
using Tutorial.Web.Data;
using Tutorial.Web.Models;

namespace Tutorial.Web.Services.WareHouseService
{
    public interface IWareHouseService
    {
        void UpdateWareHouse(IEnumerable<UpdateWareHouseList> param);
    }
}
