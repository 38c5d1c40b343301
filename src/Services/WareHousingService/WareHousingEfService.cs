using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.Services.WareHouseService;
using Tutorial.Web.ViewModels.WareHousing;

namespace Tutorial.Web.Services.WareHousingService
{
	public class WareHousingEfService : IWareHousingService
	{
		private readonly DataContext _context;
		private readonly IWareHouseService _service;
		public WareHousingEfService(DataContext context, IWareHouseService service)
		{
			_context = context;
			_service = service;
		}

		/// <summary>
		///〖明细〗
		/// </summary>
		/// <param name="id">入库单Id</param>
		public async Task<IEnumerable<WareHousingDetailB>> DetailAsync(int id)
		{
			// The query is only composed inside Task.Run; it runs against the database when the
			// caller enumerates the result, not here.
			var list = await Task.Run(() => _context.WareHousingOrderB
				.Join(_context.Product, a => a.ProductId, b => b.Id, (a, b) => new
				{
					a,
					b
				})
				.Where(x => x.a.Pid == id)
			.Select(x => new WareHousingDetailB
			{
				FirstName = x.b.FirstName,
				LastName = x.b.LastName,
				UnitName = x.b.UnitName,
				Quantity = x.a.Quantity,
				Type = x.a.Type == 0 ? "订单货品" : "新增货品"
			}).AsEnumerable());
			return list;
		}

		/// <summary>
		///〖新增入库单〗
		/// </summary>
		/// <param name="createName">创建人</param>
		/// <param name="param">明细</param>
		public async Task CreateAsync(string createName, CreateParam param)
		{
			using (var transaction = _context.Database.BeginTransaction())
			{
				try
				{
					// The code is "SYS-WI-" plus year, month and day without padding, then this
					// year's order count padded to three digits, e.g. 2019-03-05 with 12 prior
					// orders gives "SYS-WI-201935012".
					var model = new WareHousingOrder
					{
						SystemCode = "SYS-WI-" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + _context.WareHousingOrder.Count(x=>x.CreateTime.Year==DateTime.Now.Year).ToString("000"),
						PartyOrderId = param.PartyOrderId,
						State = 0,
						CreateTime = DateTime.Now.Date,
						CreateName = createName,
					};
					_context.WareHousingOrder.Add(model);
					// The first save assigns model.Id, which every line item needs as its Pid.
					await _context.SaveChangesAsync();
					_context.WareHousingOrderB.AddRange(param.Lists.Select(x =>
					{
						return new WareHousingOrderB
						{
							Pid = model.Id,
							ProductId = x.ProductId,
							Quantity = x.Quantity,
							Type = x.Type
						};
					}).ToList());
					await _context.SaveChangesAsync();
					transaction.Commit();
				}
				catch (Exception e)
				{
					// Any failure rolls back both the order and its lines and is passed on to the
					// caller.
					transaction.Rollback();
					throw;
				}
			}
		}
		/// <summary>
		///〖条件查询〗
		/// </summary>
		/// <param name="beginDate">开始日期</param>
		/// <param name="endDate">结束日期</param>
		/// <param name="keys">关键字[候入编号/候入状态]</param>
		/// <param name="page">页码</param>
		/// <param name="size">数量</param>
		public async Task<GetAllList> GetAllAsync(
			DateTime beginDate, DateTime endDate, string keys, int page, int size)
		{
			if (string.IsNullOrWhiteSpace(keys))
			{
				keys = "";
			}
			// GetStateText is a local C# method that EF Core cannot translate to SQL, so the keys
			// filter runs on the client. An order whose party order is gone stays listed.
			var list = await Task.Run(() => new GetAllList { BeginDate = beginDate, EndDate = endDate, Keys = keys, Page = page, Size = size,
				Lists = ListQuery(_context.WareHousingOrder.Where(x => x.CreateTime >= beginDate && x.CreateTime <= endDate))
						.AsEnumerable()
						.Where(x => x.SysCode.Contains(keys) || GetStateText(x.State).Contains(keys))
						.OrderByDescending(x => x.Id)
						.Skip((page - 1) * size).Take(size) });
			return list;
		}

		/// <summary>
		/// The orders' rows with their party order's codes and company name; an order whose
		/// party order is gone keeps its row.
		/// </summary>
		private IQueryable<WareHousingList> ListQuery(IQueryable<WareHousingOrder> orders)
		{
			return from a in orders
				   join p in _context.PartyOrder on a.PartyOrderId equals p.Id into ps
				   from p in ps.DefaultIfEmpty()
				   join c in _context.Company on p.CompanyId equals c.Id into cs
				   from c in cs.DefaultIfEmpty()
				   select new WareHousingList
				   {
					   Id = a.Id,
					   SysCode = a.SystemCode,
					   Code = p.Code,
					   FrameCode = p.FrameCode,
					   CompanyName = c.Name,
					   State = a.State,
					   CreateTime = a.CreateTime.ToString("yyyy-MM-dd"),
					   CreateName = a.CreateName
				   };
		}

		#region 转化方法
		private static string GetStateText(int state)
		{
			// State 0 means unprocessed; every other value reads as processed.
			if (state == 0)
			{
				return "未处理";
			}
			return "已处理";
		}
		#endregion

		/// <summary>
		///〖单据查询〗
		/// </summary>
		/// <param name="id">候入Id</param>
		public Task<WareHousingOrder> GetByIdAsync(int id)
		{
			return _context.WareHousingOrder.FindAsync(id).AsTask();
		}
		/// <summary>
		///〖明细查看〗
		/// </summary>
		/// <param name="id">候入Id</param>
		public async Task<WareHousingList> GetDetailByIdAsync(int id)
		{
			// The order's header; null for an unknown id.
			return await ListQuery(_context.WareHousingOrder.Where(x => x.Id == id)).FirstOrDefaultAsync();
		}

		/// <summary>
		///〖确认入库〗
		/// </summary>
		public async Task Confirm(int id)
		{
			var model = _context.WareHousingOrder.FirstOrDefault(x => x.Id == id);
			// Only an unconfirmed order (State 0) is applied, so a repeat call never adds stock
			// twice.
			if (model != null && model.State == 0)
			{
				model.State = 1;
				// Quantities are summed per product, so repeated lines for one product give one
				// stock update.
				var list = _context.WareHousingOrderB.Where(a => a.Pid == id).GroupBy(a => a.ProductId, a => a.Quantity)
					.Select(temp => new UpdateWareHouseList
					{
						ProductId = temp.Key,
						Quantity = temp.Sum()
					}).AsNoTracking().ToList();
				using (var transaction = _context.Database.BeginTransaction())
				{
					try
					{
						// Saving State = 1 and the stock update share one transaction, so a failed
						// stock update also rolls back the state change. The state only moves from
						// 0, so of two confirmations at once only one adds the stock.
						if (await _context.WareHousingOrder.Where(x => x.Id == id && x.State == 0).ExecuteUpdateAsync(s => s.SetProperty(x => x.State, 1)) == 1)
						{
							_service.UpdateWareHouse(list);
						}
						transaction.Commit();
					}
					catch (Exception e)
					{
						// The failure is passed on to the caller after the rollback.
						transaction.Rollback();
						throw;
					}
				}
			}
		}
	}
}
