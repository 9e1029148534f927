// Example: a caller of Locker.Tools.SignalR's ServerManager. It connects to the back-office hub whose
// URL it is given, authenticates a card, retrieves a device of a family and prints each result.
using System;
using System.Linq;
using System.Threading.Tasks;
using Locker.Tools.SignalR;

namespace ServerManagerExample
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            // The hub URL must be the first argument, and Init must complete before any other
            // ServerManager call.
            await ServerManager.Init(args[0], "LOCKER-01");

            var cavities = await ServerManager.GetCavities();
            // Each Result carries Ok, Message and Value; a null Value prints an empty list through
            // ?? [], and only each cavity's first lock is shown.
            Console.WriteLine($"GetCavities: ok={cavities.Ok} {cavities.Message} {string.Join(", ", cavities.Value?.Select(c => $"{c.Name} (lock {c.Locks.First().Address}/{c.Locks.First().Channel})") ?? [])}");

            var user = await ServerManager.AuthenticateUser("1A:255");
            Console.WriteLine($"AuthenticateUser 1A:255: ok={user.Ok} {user.Message} {user.Value?.Name} {user.Value?.Department} {user.Value?.Type}");

            // Asks for a door holding a product of family 0 for the user just authenticated.
            var door = await ServerManager.RequestDoor(user.Value, 0);
            Console.WriteLine($"RequestDoor family 0: ok={door.Ok} {door.Message} cavity {door.Value?.Cavity.Name} product {door.Value?.Product.SerialNumber}");

            // The retrieve and the product lookup run only on a granted door, whose Value holds
            // both the cavity and the product.
            if (door.Ok)
            {
                // Passes back the very cavity and product that RequestDoor returned.
                var retrieve = await ServerManager.SetRetrieveDoor(user.Value, door.Value.Cavity, door.Value.Product);
                Console.WriteLine($"SetRetrieveDoor {door.Value.Cavity.Name} {door.Value.Product.SerialNumber}: ok={retrieve.Ok} {retrieve.Message}");

                // Looks the product up again by its serial number to print brand, model and type.
                var product = await ServerManager.GetProduct(door.Value.Product.SerialNumber);
                Console.WriteLine($"GetProduct {door.Value.Product.SerialNumber}: ok={product.Ok} {product.Message} {product.Value?.Brand} {product.Value?.Model} {product.Value?.Type}");
            }

            // Closes the hub connection before Main returns.
            await ServerManager.Disconnect();
        }
    }
}
