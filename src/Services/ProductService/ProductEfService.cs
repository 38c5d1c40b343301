/*
 * Manages products through an EF Core context: it creates, updates, deletes and finds them, lists
 * them by page, and checks whether any order line uses one. Creating a product also adds its stock
 * row with quantity zero inside one transaction. Deleting a product removes its stock row in the
 * same save. Paged listing joins each product with its stock and class rows.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.ViewModels.Product;

namespace Tutorial.Web.Services.ProductService
{
	/// <summary>
	///〖货品服务〗
	/// </summary>
	public class ProductEfService : IProductService
	{
		private readonly DataContext _context;
		public ProductEfService(DataContext context)
		{
			_context = context;
		}
		/// <summary>
		///〖货品被订单使用〗
		/// </summary>
		public async Task<bool> AnyOrderUseAsync(int id)
		{
			// True as soon as one order line row carries this product Id.
			return await _context.PartyOrderB.AnyAsync(x => x.ProductId == id);
		}
		/// <summary>
		///〖新增货品〗
		/// </summary>
		public async Task CreateAsync(CreateParam param)
		{
			var model = new Product
			{
				FirstName = param.FirstName,
				LastName = param.LastName,
				ClassId = param.ClassId,
				CreateTime = DateTime.Now,
				UnitName = param.UnitName,
				Memo = param.Memo
			};
			_context.Add(model);
			using (var transaction = _context.Database.BeginTransaction())
			{
				try
				{
					// This first save gives model.Id its stored key, which the stock row needs
					// next.
					await _context.SaveChangesAsync();
					_context.Add(new WareHouse
					{
						ProductId = model.Id,
						Quantity = 0
					});
					await _context.SaveChangesAsync();
					// Commit comes only after both saves, so if the stock row fails the product
					// insert is undone as well.
					transaction.Commit();
				}
				catch (Exception e)
				{
					// The error is passed on after the rollback, so the caller sees that the
					// product was not created.
					transaction.Rollback();
					throw;
				}
			}
		}
		/// <summary>
		///〖删除货品〗
		/// </summary>
		public async Task DeleteAsync(Product model)
		{
			_context.Remove(model);
			// Finds the product's stock row, if there is one, so that the product and its stock
			// row are removed by the one SaveChangesAsync below.
			var data = _context.WareHouse.FirstOrDefault(x => x.ProductId == model.Id);
			if (data != null)
			{
				_context.Remove(data);
			}
			await _context.SaveChangesAsync();
		}

		/// <summary>
		///〖根据ID获取〗
		/// </summary>
		public Task<Product> GetByIdAsync(int id)
		{
			// FindAsync looks at tracked entities before querying, and gives null for an unknown
			// id.
			return _context.Product.FindAsync(id).AsTask();
		}
		/// <summary>
		///〖条件查询〗
		/// </summary>
		/// <param name="classId">分类Id</param>
		/// <param name="keys">关键字[姓名]</param>
		/// <param name="page">页码</param>
		/// <param name="size">数量</param>
		public async Task<GetAllList> GetAllAsync(int classId, string keys, int page, int size)
		{
			if (string.IsNullOrWhiteSpace(keys))
			{
				// An empty key makes each Contains test true, so every name passes the keyword
				// filter.
				keys = "";
			}
			// The inner join leaves out products without a WareHouse row; classId 0 matches every
			// class.
			var list = await Task.Run(() => new GetAllList { ClassId = classId, Keys = keys, Page = page, Size = size,
				Lists = _context.Product.Join(_context.WareHouse, a => a.Id, b => b.ProductId, (a, b) => new { a, b })
					.Join(_context.ProductClass, x => x.a.ClassId, productClass => productClass.Id, (x, productClass) => new { x.a, x.b, productClass })
					.Where(x => classId == 0 || x.productClass.Id == classId)
					.OrderByDescending(x => x.a.Id)
					.Where(x => x.a.FirstName.Contains(keys) || x.a.LastName.Contains(keys))
					.Skip((page - 1) * size).Take(size).Select(x => new Models.ProductList
					{
						Id = x.a.Id,
						FirstName = x.a.FirstName,
						LastName = x.a.LastName,
						UnitName = x.a.UnitName,
						WareHouseQty = x.b.Quantity,
						ClassName = x.productClass.Name,
						Memo = x.a.Memo,
						CreateTime = x.a.CreateTime
					}).AsEnumerable() });
			// Lists is not run inside Task.Run; the query executes when it is enumerated. With
			// page 3 and size 10 it skips 20 rows and takes 10, so pages start at 1.
			return list;
		}
		/// <summary>
		///〖获取货品列表〗
		/// </summary>
		/// <param name="keys">关键字[姓名]</param>
		/// <param name="page">页码</param>
		/// <param name="size">数量</param>
		public async Task<System.Collections.Generic.IEnumerable<Product>> GetProductList(string keys, int page, int size)
		{
			if (string.IsNullOrWhiteSpace(keys))
			{
				keys = "";
			}
			// Unlike GetAllAsync, this sorts by ascending Id and needs no stock or class row. The
			// paging works the same way.
			var list = await Task.Run(() => _context.Product.Where(x => x.FirstName.Contains(keys)
				|| x.LastName.Contains(keys)).OrderBy(x => x.Id).Skip((page - 1) * size).Take(size).AsEnumerable());
			return list;
		}
		/// <summary>
		///〖修改货品〗
		/// </summary>
		public async Task UpdateAsync(Product model)
		{
			// Marking the entry Modified attaches the entity if it is not tracked, and makes
			// SaveChanges write all of its columns.
			_context.Entry(model).State = EntityState.Modified;
			await _context.SaveChangesAsync();
		}
	}
}
