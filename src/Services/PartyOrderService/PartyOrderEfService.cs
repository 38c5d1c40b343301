/*
 * Stores and reads party orders through an Entity Framework data context, each order being a
 * header row in PartyOrder with line rows in PartyOrderB linked back by PId. CreateAsync writes
 * the header first so that its generated Id can be copied into the lines, all inside one
 * transaction. The read methods join headers to Company, or lines to Product, and shape the rows
 * into view models with dates written as year-month-day strings. The two listing methods filter by
 * a creation-date range and a keyword, then page with Skip and Take. Every method uses the one
 * injected context, so tracked entities and pending changes are shared across calls.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Linq;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.ViewModels.PartyOrder;
using System.Collections.Generic;

namespace Tutorial.Web.Services.PartyOrderService
{
    public class PartyOrderEfService : IPartyOrderService
    {
        /// <summary>
        /// Supplied through the constructor; this class neither creates nor disposes it.
        /// </summary>
        private readonly DataContext _context;

        public PartyOrderEfService(DataContext context)
        {
            _context = context;
        }
        public async Task CreateAsync(string createName, CreateParam param)
        {
            // The transaction spans both SaveChangesAsync calls so the header and its lines are
            // stored together.
            using(var trs=_context.Database.BeginTransaction())
            {
                try
                {
                    // SystemCode is "SYS-PO-" plus year, month and day without zero padding, then
                    // this year's existing order count padded to three digits; for month 3, day 5
                    // and 12 orders already created this year, the part after the year is "35012".
                    PartyOrder base_po = new PartyOrder()
                    {
                        Code = param.Code,
                        FrameCode = param.FrameCode,                      
                        SystemCode = "SYS-PO-" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + _context.PartyOrder.Where(x => x.CreateTime.Year == DateTime.Now.Year).Count().ToString("000"),
                        OrderDate = param.OrderDate,
                        CompanyId=param.CompanyId,
                        CreateTime = DateTime.Now,
                        CreateName=createName
                    };
                    _context.PartyOrder.Add(base_po);
                    // This first save makes the database assign base_po.Id, which every line row
                    // needs as its PId.
                    await _context.SaveChangesAsync();
                    // One PartyOrderB is built per entry of param.Lists; an empty list adds no
                    // lines, but the header is still committed.
                    _context.PartyOrderB.AddRange(param.Lists.Select(x=>
                        new PartyOrderB()
                        {
                            PId=base_po.Id,
                            ProductId=x.ProductId,
                            Quantity=x.Quantity
                        }).ToList());
                    await _context.SaveChangesAsync();
                    // The transaction is committed only after both saves succeed. Any exception
                    // rolls back the header and its lines together and is passed on to the
                    // caller.
                    trs.Commit();
                }
                catch(Exception)
                {
                    trs.Rollback();
                    throw;
                }
            }
           
        }
      

        /// <summary>
        /// Marks only the given entity for removal and saves immediately.
        /// </summary>
        public async Task Delete(PartyOrder model)
        {
            _context.Remove(model);
            await _context.SaveChangesAsync();
        }

        public async Task<IEnumerable<PartyOrderDetailB>> Detail(int id)
        {
            // Inner join, so a line whose product row is absent is left out; an unknown id gives
            // an empty list rather than null.
            var result =await (from a in  _context.PartyOrderB
                      join b in  _context.Product
                     
                      on a.ProductId equals  b.Id
                      where a.PId==id
                      select new PartyOrderDetailB {
                       
                          Id=a.Id,
                          Residue=a.Residue,
                          ProductId=b.Id,
                          FirstName=b.FirstName,
                          LastName=b.LastName,
                          UnitName=b.UnitName,
                          Quantity=a.Quantity
                      }).ToListAsync();
            return result;
        }

        public Task<PartyOrder> GetByIdAsync(int id)
        {
            // FindAsync looks in the context's tracked entities before querying, and yields null
            // when no order has that id.
            return _context.PartyOrder.FindAsync(id).AsTask();
        }

        public async Task<PartyOrderList> GetDetailByIdAsync(int id)
        {
            // Returns null when the order does not exist or its company row is missing, because of
            // the inner join.
            var result =await (from a in _context.PartyOrder
                           join b in _context.Company
                           on a.CompanyId equals b.Id
                           where a.Id == id
                            select new  PartyOrderList() {

                                // Dates are joined without zero padding, so month 3 and day 5 end
                                // in "-3-5".
                                Id=a.Id,
                                Code=a.Code,
                                FrameCode=a.FrameCode,
                                SysCode=a.SystemCode,
                                CompanyName=b.Name,
                                OrderDate=a.OrderDate.Year+"-"+a.OrderDate.Month+"-"+a.OrderDate.Day,
                                CreateTime=a.CreateTime.Year + "-" + a.CreateTime.Month+ "-" + a.CreateTime.Day,
                                CreateName=a.CreateName
                            }).FirstOrDefaultAsync();
            return result;
        }

        public async Task<GetAllList> GetAllAsync(DateTime beginDate, DateTime endDate, string keys, int page, int size)
        {
            // Null or blank keys become empty, and Contains with an empty string matches every
            // row, leaving only the date range as a filter.
            if (string.IsNullOrWhiteSpace(keys))
            {
                keys = "";
            }
            GetAllList  getAll =new GetAllList
            {
                BeginDate = beginDate,
                EndDate = endDate,
                Keys = keys,
                Page = page,
                Size = size

            };
            // AsEnumerable does not execute the query, so Lists stays deferred and hits the
            // database when it is enumerated, not inside this Task.Run.
            return await Task.Run(() =>
            {
                // Comparing CreateTime.Date ignores the time of day, so an order from late on
                // endDate's day passes when endDate is that day's midnight; keys match Code,
                // FrameCode or SystemCode only, and paging is newest Id first, with page 3 of size
                // 10 skipping 20 rows.
                getAll.Lists = (from a in _context.PartyOrder
                                     join b in _context.Company
                                     on a.CompanyId equals b.Id
                                     where a.CreateTime.Date >= beginDate && a.CreateTime.Date <= endDate && (a.Code.Contains(keys) || a.FrameCode.Contains(keys) || a.SystemCode.Contains(keys))
                                     select new PartyOrderList()
                                     {
                                         Id = a.Id,
                                         Code = a.Code,
                                         FrameCode = a.FrameCode,
                                         SysCode = a.SystemCode,
                                         CompanyName = b.Name,                                       
                                         OrderDate=a.OrderDate.Year + "-" + a.OrderDate.Month + "-" + a.OrderDate.Day,
                                         CreateTime= a.CreateTime.Year + "-" + a.CreateTime.Month + "-" + a.CreateTime.Day,
                                         CreateName = a.CreateName

                                     }).OrderByDescending(x=>x.Id).Skip((page - 1) * size).Take(size).AsEnumerable();
                return getAll;
            });
        }

        public async Task UpdateAsync(UpdateParam param)
        {
            // When no order has param.Id nothing is modified here, and the save commits only
            // changes already pending in the shared context.
            var result = _context.PartyOrder.Find(param.Id);
            if (result != null)
            {
                result.Code = param.Code;
                result.FrameCode = param.FrameCode;           
                result.OrderDate = param.OrderDate;
                List<PartyOrderB> list = new List<PartyOrderB>();
                // This order's existing line Ids, loaded once so each incoming line can be checked
                // against them.
                var lineIds = _context.PartyOrderB.Where(x => x.PId == result.Id).Select(x => x.Id).ToList();
                foreach(var p in param.Lists)
                {
                    // A non-zero Id that is not one of this order's lines is skipped, so another
                    // order's lines are never rewritten; Id 0 passes through, and UpdateRange then
                    // marks it as a new row to insert.
                    if (p.Id != 0 && !lineIds.Contains(p.Id))
                    {
                        continue;
                    }
                    list.Add(new PartyOrderB()
                    {
                        Id = p.Id,
                        ProductId = p.ProductId,
                        Quantity = p.Quantity,
                        PId = result.Id,
                    });
                }
                // Existing lines absent from param.Lists are left unchanged; none are deleted.
                _context.UpdateRange(list);
            }
            await _context.SaveChangesAsync();
        }

        public async Task<IEnumerable<PartyOrderList>> GetPartyOrderList(DateTime beginDate, DateTime endDate, string keys, int page, int size)
        {
            if (string.IsNullOrWhiteSpace(keys))
            {
                keys = "";
            }
            // Unlike GetAllAsync, keys also match the creator and company name, rows come in
            // ascending Id order, and ToListAsync runs the query right away.
            var result = await (from a in _context.PartyOrder
                                join b in _context.Company
                     on a.CompanyId equals b.Id
                                where a.CreateTime.Date >= beginDate
                                && a.CreateTime.Date <= endDate
                                && (a.Code.Contains(keys) 
                                || a.FrameCode.Contains(keys)
                                || a.SystemCode.Contains(keys)
                                || a.CreateName.Contains(keys)
                                || b.Name.Contains(keys))
                        select new PartyOrderList()
                        {
                            Id = a.Id,
                            Code = a.Code,
                            FrameCode = a.FrameCode,
                            SysCode = a.SystemCode,
                            CompanyName = b.Name,
                            CreateName = a.CreateName,
                            CreateTime = a.CreateTime.Year + "-" + a.CreateTime.Month + "-" +a.CreateTime.Day,
                            OrderDate = a.OrderDate.Year + "-" + a.OrderDate.Month + "-" + a.OrderDate.Day

                        }).OrderBy(x => x.Id).Skip((page - 1) * size).Take(size).ToListAsync();
            return result;
        }
    }
}
