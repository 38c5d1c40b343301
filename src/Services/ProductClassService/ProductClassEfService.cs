/*
 * Stores and reads product class records through one injected EF Core DataContext: it adds and
 * removes classes, looks one up by key, checks whether any product still uses a class, and builds
 * paged or simple lists. Create and delete save their changes at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Microsoft.EntityFrameworkCore;
using Tutorial.Web.ViewModels.ProductClass;
using Microsoft.AspNetCore.Mvc;


namespace Tutorial.Web.Services.ProductClassService
{
    public class ProductClassEfService : IProductClassService
    {

        private readonly DataContext _context;
        public ProductClassEfService(DataContext context)
        {
            _context = context;
        }


        public async Task CreateAsync(CreateParam param)
        {
            _context.ProductClass.Add(new Data.ProductClass() { Name = param.ClassName, Memo=param.Memo, CreateTime = DateTime.Now });

            await _context.SaveChangesAsync();
        }

        public async Task DeleteAsync(Data.ProductClass model)
        {
            _context.ProductClass.Remove(model);

            await _context.SaveChangesAsync();
        }

        /// <summary>
        /// FindAsync can return an entity the context already tracks without querying; AsTask turns
        /// its ValueTask into a Task.
        /// </summary>
        public Task<Data.ProductClass> GetByIdAsync(int id)
        {
            return _context.ProductClass.FindAsync(id).AsTask();
        }

        /// <summary>
        /// True when any product has this ClassId, so callers can see a class still in use.
        /// </summary>
        public Task<bool> FindSonAsync(int id)
        {
            return _context.Product.AnyAsync(x=>x.ClassId == id);
        }


        public async Task<GetAllList> GetListAsync(string keys, int page, int size)
        {
            // Null or blank keys become empty, and Contains("") matches every name, so no filter
            // applies.
            if (string.IsNullOrWhiteSpace(keys)) {
                keys = "";
            }
            var viewModels = await Task.Run(() => new GetAllList
            {
                Lists = _context.ProductClass
                .Where(x => x.Name.Contains(keys))
                .Select(x => new Models.ProductClassList
                {
                    Id = x.Id,
                    Name=x.Name,
                    Memo=x.Memo
                })
                .OrderBy(x => x.Id)
                .Skip((page - 1) * size)
                .Take(size),
                Keys=keys,
                Page=page,
                Size=size
            });

            return viewModels;
        }

        public async Task<IEnumerable<SimpleProductClassList>> ClassList()
        {
            // The projection is returned without running; rows are read when the caller enumerates
            // it.
            var viewModels = await Task.Run(() =>_context.ProductClass
                .Select(x => new ViewModels.ProductClass.SimpleProductClassList
                {
                    Name=x.Name,
                    Id=x.Id
                })
            );

            return viewModels;
        }

    }
}
