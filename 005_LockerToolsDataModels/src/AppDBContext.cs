using System.Linq;
using Locker.Tools.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Locker.Tools.Data
{
    /// <summary>
    /// The locker's SQLite database, locker.db in the working directory.
    /// </summary>
    public class AppDBContext : DbContext
    {
        public DbSet<Settings> Settings { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<ProductType> ProductTypes { get; set; }
        public DbSet<Cavity> Cavities { get; set; }
        public DbSet<CavityProduct> CavityProducts { get; set; }
        public DbSet<Token> Tokens { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Department> Department { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=locker.db");
        }

        /// <summary>
        /// A new locker's default data: doors "1".."N", each Working, of type Any, with no product and
        /// one lock at board address "1-1" on channel N. Only a database with no cavity gets them,
        /// unless reset first removes the cavities and their locks.
        /// </summary>
        public static void DefaultDB(int doors, bool reset)
        {
            using var ctx = new AppDBContext();
            if (reset)
            {
                var cavities = ctx.Cavities.Include(b => b.Locks).ToList();
                ctx.RemoveRange(cavities.SelectMany(b => b.Locks));
                ctx.Cavities.RemoveRange(cavities);
                ctx.SaveChanges();
            }

            if (ctx.Cavities.Any()) return;

            for (int i = 1; i <= doors; i++)
            {
                ctx.Cavities.Add(new Cavity
                {
                    Name = i.ToString(),
                    Type = CavityType.Any,
                    Status = CavityStatus.Working,
                    Locks = { new Lock { Address = "1-1", Channel = i } }
                });
            }
            ctx.SaveChanges();
        }
    }
}
