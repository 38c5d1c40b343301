/*
 * Entity Framework context holding the Identity tables through IdentityDbContext, plus one set per
 * warehouse table. Program points it at SQLite and creates the schema at startup, and the tests
 * reach it through the service provider to run raw SQL.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace Tutorial.Web.Data
{
    /// <summary>
    /// The warehouse tables beside the Identity tables; rows refer to each other by id only.
    /// </summary>
    public class DataContext : IdentityDbContext
    {
        public DataContext(DbContextOptions<DataContext> options) : base(options)
        {
        }

        public DbSet<Company> Company { get; set; }
        public DbSet<PartyOrder> PartyOrder { get; set; }
        /// <summary>
        /// Line rows of a party order, each with a product id and a quantity, and an Id that an
        /// update uses to find an existing line.
        /// </summary>
        public DbSet<PartyOrderB> PartyOrderB { get; set; }
        public DbSet<Product> Product { get; set; }
        public DbSet<ProductClass> ProductClass { get; set; }
        public DbSet<WareHouse> WareHouse { get; set; }
        public DbSet<WareHousingOrder> WareHousingOrder { get; set; }
        public DbSet<WareHousingOrderB> WareHousingOrderB { get; set; }
        public DbSet<ExWareHousingOrder> ExWareHousingOrder { get; set; }
        public DbSet<ExWareHousingOrderB> ExWareHousingOrderB { get; set; }
    }
}
