using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using Tutorial.Web.Data;
using Tutorial.Web.Models;

namespace Tutorial.Web.Services.WareHouseService
{
	public class WareHouseEfService : IWareHouseService
	{
		private readonly DataContext _context;
		//线程锁
		private static readonly object WarehouseLock = new object();
		public WareHouseEfService(DataContext context)
		{
			_context = context;
		}
		/// <summary>
		///〖库存调整〗
		/// </summary>
		public void UpdateWareHouse(IEnumerable<UpdateWareHouseList> param)
		{
			// The lock is static, so it serialises stock updates only within this process.
			lock (WarehouseLock)
			{
				// The untracked stock rows are joined with param on the client; products with no
				// WareHouse row are skipped and get no stock.
				var query = _context.WareHouse.AsNoTracking().AsEnumerable().Join(param, a => a.ProductId, b => b.ProductId, (a, b) => new WareHouse
				{
					Id = a.Id,
					ProductId = a.ProductId,
					Quantity = a.Quantity + b.Quantity
				}).ToList();
				// The rows are new instances with existing Ids, so UpdateRange marks them as
				// modified and saves every column.
				_context.UpdateRange(query);
				_context.SaveChanges();
			}
		}
	}
}
