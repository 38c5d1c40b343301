/*
 * Warehousing order operations behind WareHousingController: date-ranged paged listing, creation
 * with the creator's name, and confirmation by id. It also provides lookups for one order's
 * entity, header row and product lines.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.ViewModels.WareHousing;

namespace Tutorial.Web.Services.WareHousingService
{
    public interface IWareHousingService
    {
        Task<GetAllList> GetAllAsync(DateTime beginDate, DateTime endDate, string keys, int page, int size);
        Task<WareHousingOrder> GetByIdAsync(int id);

        Task<WareHousingList> GetDetailByIdAsync(int id);

        Task<IEnumerable<WareHousingDetailB>> DetailAsync(int id);

        Task CreateAsync(string createName, CreateParam param);

        Task Confirm(int id);
    }
}
