/*
 * Company operations the controllers depend on: paged keyword search, add, update, delete and
 * lookup by id. It also offers the AnyOrderUseAsync check and the short list that
 * PartyOrderController.GoCreate binds to its create form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.ViewModels.Company;

namespace Tutorial.Web.Services.CompanyService
{
    public interface ICompanyService
    {
        Task<GetAllList> GetAllAsync(string keys,int page,int size);

        Task AddAsync(Company model);

        Task DeleteAsync(Company model);

        Task UpdateAsync(Company model);

        Task<bool> AnyOrderUseAsync(int id);

        Task<Company> GetByIdAsync(int id);
        Task<IEnumerable<SimpleCompanyList>> CompanyList();
    }
}
