/*
 * Records outbound stock orders, each a header with product lines, through EF Core. It lists and
 * shows these orders, and on confirmation deducts the lines' quantities from warehouse stock
 * through the injected warehouse service. CreateAsync writes the header and its lines in one
 * transaction. Confirm later groups those lines by product and passes negative totals to
 * UpdateWareHouse, but only for an order still in state 0. All methods share the one DataContext,
 * and the query methods project rows into view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.Services.WareHouseService;
using Tutorial.Web.ViewModels.ExWareHousing;

namespace Tutorial.Web.Services.ExWareHousingService
{
    public class ExWareHousingEfService : IExWareHousingService
    {
        private readonly DataContext _context;
        private readonly IWareHouseService _service;

        public ExWareHousingEfService(DataContext context, IWareHouseService service)
        {
            _context = context;
            _service = service;
        }

        public async Task CreateAsync(string createName, CreateParam param)
        {
            using (var tran = _context.Database.BeginTransaction())
            {
                try
                {
                    // The code ends with a count of this year's orders, zero-padded to three
                    // digits, so with 12 earlier orders this year the suffix is "012". Month and
                    // day are not padded.
                    var model = new ExWareHousingOrder
                    {
                        SystemCode = $"SYS-EW-{DateTime.Now.Year}{DateTime.Now.Month}{DateTime.Now.Day}{_context.ExWareHousingOrder.Count(x => x.CreateTime.Year == DateTime.Now.Year):000}",
                        State = 0,
                        Memo = param.Memo,
                        CreateTime = DateTime.Now.Date,
                        CreateName = createName
                    };
                    _context.ExWareHousingOrder.Add(model);
                    // Saved first so the database assigns model.Id, which the lines need as their
                    // Pid.
                    await _context.SaveChangesAsync();

                    // Each entry in param.Lists becomes one line under the new header. An empty
                    // list leaves a header with no lines.
                    _context.ExWareHousingOrderB.AddRange(param.Lists.Select(x => new ExWareHousingOrderB
                    {
                        Pid = model.Id,
                        ProductId = x.ProductId,
                        Quantity = x.Quantity
                    }).ToList());

                    await _context.SaveChangesAsync();
                    tran.Commit();
                }
                catch (Exception e)
                {
                    // Rolling back also removes the header saved earlier, and the rethrow passes
                    // the original exception on to the caller.
                    tran.Rollback();
                    throw;
                }
            }
        }

        public async Task<GetAllList> GetAllAsync(DateTime beginDate, DateTime endDate, string keys, int page, int size)
        {
            // An empty string matches every SystemCode and CreateName in Contains, so blank keys
            // filter by date range alone.
            if (string.IsNullOrWhiteSpace(keys))
            {
                keys = "";
            }

            // Results are newest first by Id. The page number is 1-based: page 3 with size 20
            // skips 40 rows and takes 20.
            var list = await Task.Run<GetAllList>(() => new GetAllList
            {
                BeginDate = beginDate,
                EndDate = endDate,
                Keys = keys,
                Page = page,
                Size = size,
                Lists = _context.ExWareHousingOrder.Where(a => a.CreateTime >= beginDate && a.CreateTime <= endDate && (a.SystemCode.Contains(keys) || a.CreateName.Contains(keys))).Select(a => new ExWareHousingList
                {
                    Id = a.Id,
                    SysCode = a.SystemCode,
                    Memo = a.Memo,
                    State = a.State,
                    CreateTime = a.CreateTime.Year + "-" + a.CreateTime.Month + "-" + a.CreateTime.Day,
                    CreateName = a.CreateName
                }).OrderByDescending(x => x.Id).Skip((page - 1) * size).Take(size).AsEnumerable()
            });
            return list;

        }

        public async Task Confirm(int id)
        {
            // An unknown id or an order not in state 0 makes the call return without any change.
            var model = _context.ExWareHousingOrder.FirstOrDefault(x => x.Id == id);
            if (model != null)
            {
                if (model.State == 0)
                {
                    model.State = 1;

                    // Lines are totalled per product and the sign is flipped, so lines of 3 and 5
                    // for the same product become one entry of -8. This list is read before the
                    // transaction begins.
                    var list = _context.ExWareHousingOrderB.Where(a => a.Pid == id).GroupBy(a => a.ProductId, a => a.Quantity).Select(temp => new UpdateWareHouseList
                    {
                        ProductId = temp.Key,
                        Quantity = -temp.Sum()
                    }).AsNoTracking().ToList();

                    using (var tran = _context.Database.BeginTransaction())
                    {
                        try
                        {
                            // Persists the state change in the same transaction as the stock
                            // update, so a failure rolls both back. The state only moves from 0,
                            // so of two confirmations at once only one deducts the stock.
                            if (await _context.ExWareHousingOrder.Where(x => x.Id == id && x.State == 0).ExecuteUpdateAsync(s => s.SetProperty(x => x.State, 1)) == 1)
                            {
                                // This runs only when exactly one row moved from state 0 to 1, so
                                // an order confirmed elsewhere in the meantime is not deducted
                                // again.
                                _service.UpdateWareHouse(list);
                            }

                            tran.Commit();
                        }
                        catch (Exception e)
                        {
                            tran.Rollback();
                            throw;
                        }
                    }
                }
            }
        }

        public Task<ExWareHousingOrder> GetByIdAsync(int id)
        {
            // FindAsync can return an entity the context already tracks without querying the
            // database. It yields null when no order has this id.
            return _context.ExWareHousingOrder.FindAsync(id).AsTask();
        }

        public async Task<ExWareHousingList> GetDetailByIdAsync(int id)
        {
            // Yields null when no order has this id.
            var list = await _context.ExWareHousingOrder.Where(a => a.Id == id)
                .Select(a => new ExWareHousingList
                {
                    Id = a.Id,
                    SysCode = a.SystemCode,
                    Memo = a.Memo,
                    CreateTime = a.CreateTime.Year + "-" + a.CreateTime.Month + "-" + a.CreateTime.Day,
                    CreateName = a.CreateName
                }).FirstOrDefaultAsync();
            return list;
        }

        public async Task<IEnumerable<ExWareHousingDetailB>> DetailAsync(int id)
        {
            // This is an inner join on Product, so a line whose ProductId matches no product is
            // left out of the result.
            var list = await Task.Run<IEnumerable<ExWareHousingDetailB>>(() =>
                _context.ExWareHousingOrderB.Join(_context.Product, a => a.ProductId, b => b.Id, (a, b) => new { a, b }).Where(h => h.a.Pid == id).Select(a => new ExWareHousingDetailB
                {
                    FirstName = a.b.FirstName,
                    LastName = a.b.LastName,
                    UnitName = a.b.UnitName,
                    Quantity = a.a.Quantity
                }).AsEnumerable()
            );
            return list;
        }
    }
}
