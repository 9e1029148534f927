/*
 * Turns Cavity rows into LockerDoor wrappers for the locker UI. load caches every cavity with its
 * locks and product so getDoor can look doors up by name, so load must run first. Every other
 * method opens its own AppDBContext and queries afresh. requestDoor finds an occupied cavity by
 * product family and depositDoor picks an empty one for a new product. setDeposit records the
 * product and a CavityProduct history row, and setRetrieve clears the link.
 */
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Locker.Tools.Models;
using Microsoft.EntityFrameworkCore;
using Locker.Tools.Tools;

namespace Locker.Tools
{
    public class DoorManager
    {
        /// <summary>
        /// Null until load runs, and getDoor throws before then.
        /// </summary>
        List<Cavity> doors;

        public LockerDoor getDoor(string number)
        {
            // Matches the name exactly; if two cavities share a name, the first one in the cache
            // wins.
            var door = doors.Where(b => b.Name.Equals(number)).FirstOrDefault();

            if (door == null) 
                return null;

            return new LockerDoor { assigned = false, number = door.Name, door = door };
        }

        public void load()
        {
            using(var ctx = new AppDBContext())
            {
                this.doors = ctx.Cavities.Include(b => b.Locks).Include(b => b.Product).ToList();
            }
        }
        
        public LockerDoor requestDoor(int productFamily)
        {
            using (var ctx = new AppDBContext())
            {
                // This stays an unexecuted query, so it is folded into the cavity query below
                // rather than loaded on its own.
                var products = ctx.Products
                    .Where(b => b.Family == (ProductFamily)productFamily)
                    .Select(b => b.ID);

                // Only working cavities holding a product of that family qualify; with no
                // ordering, the database decides which match comes first.
                var door = ctx.Cavities
                    .Include(b => b.Locks)
                    .Include(b => b.Product)                    
                    .Where(b => b.Status == CavityStatus.Working && b.ProductID != null && products.Contains(b.ProductID.Value))
                    .FirstOrDefault();


                if (door == null) return null;

                return new LockerDoor { assigned = false, number = door.Name, door = door };
            }
        }

        public LockerDoor depositDoor(Product product, bool avariado)
        {
            using (var ctx = new AppDBContext())
            {
                bool productAlreadyExists = ctx.Cavities
                    .Include(b => b.Locks)
                    .Include(b => b.Product)                    
                    .Any(b => b.ProductID == product.ID);


                if(productAlreadyExists)
                {
                    Debug.Log("Produto já depositado");
                    return null;
                }

                // Candidates are empty, working cavities of type Any; the product's own type plays
                // no part in the choice.
                var door = ctx.Cavities
                    .Include(b => b.Locks)
                    .Include(b => b.Product)
                    .Where(b => b.ProductID == null && b.Status == CavityStatus.Working && b.Type == CavityType.Any)
                    .FirstOrDefault();


                if (door == null) return null;

                return new LockerDoor { assigned = false, number = door.Name, door = door };
            }
        }

        public void setDeposit(LockerDoor doorVal, Product product, bool avariado)
        {
            using (var ctx = new AppDBContext())
            {
                // Reloads the cavity by ID in this context so the changes below are tracked and
                // saved; the cavity must still exist.
                var door = ctx.Cavities.Where(b => b.ID == doorVal.door.ID).FirstOrDefault();

                // The status is written even when product is null, so a null product only marks
                // the cavity broken or working.
                door.Status = avariado ? CavityStatus.Broken : CavityStatus.Working;

                if (product != null)
                {
                    door.ProductID = product.ID;

                    ctx.CavityProducts.Add(new CavityProduct()
                    {
                        CavityID = door.ID,
                        Date = DateTime.Now,
                        ProductID = product.ID,
                        Status = avariado ? CavityStatus.Broken : CavityStatus.Working
                    });
                }

                ctx.SaveChanges();
            }
        }

        public void setRetrieve(LockerDoor doorVal, Product product)
        {
            using (var ctx = new AppDBContext())
            {
                var door = ctx.Cavities.Where(b => b.ID == doorVal.door.ID).FirstOrDefault();

                // Only the product link is cleared; the status and history rows stay as they were.
                door.ProductID = null;

                ctx.SaveChanges();
            }
        }
        
        public QmlListModelWrapper getAllDoors()
        {
            using (var ctx = new AppDBContext())
            {               
                // Reads the database, not the cache from load, so the list reflects the current
                // rows.
                var doors = ctx.Cavities.Include(b => b.Locks).Include(b => b.Product).ToList();

                var list = new QmlListModelWrapper();

                foreach(Cavity door in doors)
                {
                    list.append(new LockerDoor { assigned = false, number = door.Name, door = door } );
                }

                return list;
            }
        }   
    }
}
