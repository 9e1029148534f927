// Stand-in for the back office's SignalR hub: the methods ServerManager invokes, with its arguments,
// answered from the cavities, users and products held in memory. A product's family is its TypeID.
using System.Collections.Generic;
using System.Linq;
using Locker.Tools.SignalR.DTO;
using Microsoft.AspNetCore.SignalR;

namespace BackOffice
{
    /// <summary>
    /// The back office's state: Stored maps a cavity name to the serial of the product in it, Damaged
    /// holds the serials of products deposited broken, BrokenDoors the names of cavities out of use.
    /// </summary>
    public class BackOfficeData
    {
        public List<CavitiesDTO> Cavities { get; set; }
        public List<UsersDTO> Users { get; set; }
        public List<ProductDTO> Products { get; set; }
        public Dictionary<string, string> Stored { get; set; }
        public HashSet<string> Damaged { get; set; }
        public HashSet<string> BrokenDoors { get; set; }
    }

    public class BackOfficeHub : Hub
    {
        private readonly BackOfficeData data;

        public BackOfficeHub(BackOfficeData data)
        {
            this.data = data;
        }

        public Result<PongDTO> Ping(Context ctx, PingDTO ping)
        {
            return Result<PongDTO>.NewOk(new PongDTO());
        }

        public Result<UsersDTO> AuthenticateUser(Context ctx, string userToken)
        {
            var user = data.Users.FirstOrDefault(u => u.Token == userToken);
            return user != null ? Result<UsersDTO>.NewOk(user) : Result<UsersDTO>.NewError($"No user with token {userToken}");
        }

        public Result<List<CavitiesDTO>> GetCavities(Context ctx)
        {
            return Result<List<CavitiesDTO>>.NewOk(data.Cavities);
        }

        public Result<List<UsersDTO>> GetUsers(Context ctx)
        {
            return Result<List<UsersDTO>>.NewOk(data.Users);
        }

        public Result SetDepositDoor(Context ctx, UsersDTO currentUser, CavitiesDTO doorVal, ProductDTO product, bool avariado)
        {
            if (FindCavity(doorVal.Name) == null)
                return Result.NewError($"No cavity {doorVal.Name}");
            if (FindProduct(product.SerialNumber) == null)
                return Result.NewError($"No product {product.SerialNumber}");
            data.Stored[doorVal.Name] = product.SerialNumber;
            if (avariado)
                data.Damaged.Add(product.SerialNumber);
            else
                data.Damaged.Remove(product.SerialNumber);
            return Result.NewOk();
        }

        public Result<CavitiesDTO> RequestDepositDoor(Context ctx, UsersDTO currentUser, ProductDTO product)
        {
            var cavity = data.Cavities.FirstOrDefault(c => !data.Stored.ContainsKey(c.Name) && !data.BrokenDoors.Contains(c.Name));
            return cavity != null ? Result<CavitiesDTO>.NewOk(cavity) : Result<CavitiesDTO>.NewError("No free cavity");
        }

        public Result<ProductCavityDTO> RequestDoor(Context ctx, UsersDTO currentUser, int productFamily)
        {
            foreach (var stored in data.Stored)
            {
                var product = FindProduct(stored.Value);
                if (product != null && product.TypeID == productFamily && !data.Damaged.Contains(stored.Value) && !data.BrokenDoors.Contains(stored.Key))
                    return Result<ProductCavityDTO>.NewOk(new ProductCavityDTO { Cavity = FindCavity(stored.Key), Product = product });
            }
            return Result<ProductCavityDTO>.NewError($"No product of family {productFamily} stored");
        }

        public Result SetBrokenRetrieveDoor(Context ctx, UsersDTO currentUser, CavitiesDTO doorVal)
        {
            if (!data.Stored.TryGetValue(doorVal.Name, out var serial) || !data.Damaged.Contains(serial))
                return Result.NewError($"No broken product in cavity {doorVal.Name}");
            data.Stored.Remove(doorVal.Name);
            data.Damaged.Remove(serial);
            return Result.NewOk();
        }

        public Result<CavitiesDTO> RequestBroken(Context ctx, UsersDTO currentUser)
        {
            var name = data.Stored.FirstOrDefault(s => data.Damaged.Contains(s.Value)).Key;
            return name != null ? Result<CavitiesDTO>.NewOk(FindCavity(name)) : Result<CavitiesDTO>.NewError("No broken product stored");
        }

        public Result SetBrokenDoor(Context ctx, UsersDTO currentUser, CavitiesDTO doorVal, bool broken)
        {
            if (FindCavity(doorVal.Name) == null)
                return Result.NewError($"No cavity {doorVal.Name}");
            if (broken)
                data.BrokenDoors.Add(doorVal.Name);
            else
                data.BrokenDoors.Remove(doorVal.Name);
            return Result.NewOk();
        }

        public Result<CavitiesDTO> GetDoor(Context ctx, string number)
        {
            var cavity = FindCavity(number);
            return cavity != null ? Result<CavitiesDTO>.NewOk(cavity) : Result<CavitiesDTO>.NewError($"No cavity {number}");
        }

        public Result SetRetrieveDoor(Context ctx, UsersDTO currentUser, CavitiesDTO doorVal, ProductDTO product)
        {
            if (!data.Stored.TryGetValue(doorVal.Name, out var serial) || serial != product.SerialNumber)
                return Result.NewError($"No product {product.SerialNumber} in cavity {doorVal.Name}");
            data.Stored.Remove(doorVal.Name);
            return Result.NewOk();
        }

        public Result<List<ProductDTO>> ProductsAvailable(Context ctx, UsersDTO currentUser)
        {
            return Result<List<ProductDTO>>.NewOk(data.Stored.Values.Select(FindProduct).Where(p => p != null).ToList());
        }

        public Result<ProductDTO> GetProduct(Context ctx, string sn)
        {
            var product = FindProduct(sn);
            return product != null ? Result<ProductDTO>.NewOk(product) : Result<ProductDTO>.NewError($"No product {sn}");
        }

        private CavitiesDTO FindCavity(string name)
        {
            return data.Cavities.FirstOrDefault(c => c.Name == name);
        }

        private ProductDTO FindProduct(string serial)
        {
            return data.Products.FirstOrDefault(p => p.SerialNumber == serial);
        }
    }
}
