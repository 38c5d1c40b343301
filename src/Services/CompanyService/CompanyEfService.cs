/*
 * Company data access over one DataContext. Write methods stage a change on the context and then
 * save it at once. Read methods run LINQ inside Task.Run. The two list results are deferred
 * queries, so the database is only hit when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Tutorial.Web.Data;
using Tutorial.Web.ViewModels.Company;

namespace Tutorial.Web.Services.CompanyService
{

    public class CompanyEfService : ICompanyService
    {
        private readonly DataContext _context;

        public CompanyEfService(DataContext context)
        {
            _context = context;
        }

        public async Task AddAsync(Company model)
        {
            _context.Add(model);
            await _context.SaveChangesAsync();
        }

        public Task<bool> AnyOrderUseAsync(int id)
        {
            // Returns true when at least one party order row holds this id as its CompanyId.
            return _context.PartyOrder.AnyAsync(x => x.CompanyId == id);
        }

        public async Task<IEnumerable<SimpleCompanyList>> CompanyList()
        {


            return await Task.Run<IEnumerable<SimpleCompanyList>>(LoadSimpleCompanyList);
        }

        public async Task DeleteAsync(Company model)
        {
            _context.Remove(model);
            await _context.SaveChangesAsync();
        }

        /// <summary>
        /// For page 3 and size 10, the query skips 20 rows and takes the next 10, which are rows 21
        /// to 30 ordered by id.
        /// </summary>
        public async Task<GetAllList> GetAllAsync(string keys, int page, int size)
        {
            // Null or blank keys become an empty string. Contains with an empty string matches
            // every name, so no filter applies.
            if (string.IsNullOrWhiteSpace(keys))
            {
                keys = "";
            }
            return await Task.Run(() =>
            {

                // Rows are ordered by id and paged; page and size are copied back to the caller.
                return new GetAllList
                {
                    Keys = keys,
                    Page = page,
                    Size = size,
                    Lists = _context.Company
                        .Where(x => x.Name.Contains(keys))
                        .Select(x => new Models.CompanyList
                        {
                            Id = x.Id,
                            Name = x.Name,
                            Memo = x.Memo
                        })
                        .OrderBy(x => x.Id)
                        .Skip((page - 1) * size)
                        .Take(size)
                        .AsEnumerable(),
                };
            });
        }

        public async Task<Company> GetByIdAsync(int id)
        {
            // FindAsync checks entities the context already tracks before it queries the database,
            // and returns null when no row has this id.
            return await _context.Company.FindAsync(id);
        }

        public async Task UpdateAsync(Company model)
        {
            // Marking the whole entry Modified writes every mapped column. A detached instance
            // therefore overwrites all the stored fields, including ones it left unchanged.
            _context.Entry(model).State = EntityState.Modified;
            await _context.SaveChangesAsync();
        }


        private IEnumerable<SimpleCompanyList> LoadSimpleCompanyList()
        {
            return _context.Company
                .Select(x => new SimpleCompanyList
                {
                    Name = x.Name,
                    Id = x.Id,
                })
                .AsEnumerable();
        }


    }
}
