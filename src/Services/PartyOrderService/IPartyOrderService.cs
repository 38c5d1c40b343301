/*
 * Party order operations used by PartyOrderController. GetByIdAsync returns the entity that Delete
 * takes. GetDetailByIdAsync returns the header row for the detail view, and Detail returns the
 * product lines. CreateAsync receives the signed-in user's name as the creator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.ViewModels.PartyOrder;

namespace Tutorial.Web.Services.PartyOrderService
{
    public interface IPartyOrderService
    {
        Task<GetAllList> GetAllAsync(DateTime beginDate, DateTime endDate, string keys, int page, int size);
        Task<PartyOrder> GetByIdAsync(int id);
        Task<PartyOrderList> GetDetailByIdAsync(int id);
        Task CreateAsync(string createName, CreateParam param);
        Task UpdateAsync(UpdateParam model);
        Task Delete(PartyOrder model);
        Task<IEnumerable<PartyOrderDetailB>> Detail(int id);

        Task<IEnumerable<PartyOrderList>> GetPartyOrderList(DateTime beginDate, DateTime endDate, string keys, int page, int size);
    }
}
