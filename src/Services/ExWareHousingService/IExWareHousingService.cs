/*
 * Contract for ExWareHousing orders, shaped like IWareHousingService. It covers a date-ranged
 * paged list, creation tagged with a creator name, and confirmation by id. It also has separate
 * lookups for the order entity, its header row and its detail lines.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.ViewModels.ExWareHousing;

namespace Tutorial.Web.Services.ExWareHousingService
{
    public interface IExWareHousingService
    {
        Task<GetAllList> GetAllAsync(DateTime beginDate, DateTime endDate, string keys,int page,int size);

        Task CreateAsync(string createName, CreateParam param);

        Task Confirm(int id);

        Task<ExWareHousingOrder> GetByIdAsync(int id);

        Task<ExWareHousingList> GetDetailByIdAsync(int id);

        Task<IEnumerable<ExWareHousingDetailB>> DetailAsync(int id);
    }
}
