/*
 * Exercises the static ServerManager client against the BackOffice server, which is built and
 * started inside the test process on a loopback port. The tests cover a full round of retrieving,
 * depositing and reporting a broken door; every call when nothing listens; a connection made once
 * the hub starts later; and a hub error raised during Init. To get a port with no listener, the
 * tests bind a TcpListener to port 0 and then stop it. Each test disconnects in finally before
 * stopping the app.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Locker.Tools.SignalR;
using Locker.Tools.SignalR.DTO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Xunit;

namespace Locker.Tools.Tests
{
    // ServerManager is static: each test leaves it disconnected.
    public class ServerManagerTests
    {
        [Fact]
        public async Task RetrievesAndDepositsThroughTheHub()
        {
            // Port 0 lets the system pick a free port; after StartAsync, app.Urls holds the
            // address actually bound.
            var app = BackOffice.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await app.StartAsync();
            try
            {
                await ServerManager.Init(app.Urls.First() + "/hub", "LOCKER-01");

                // The BackOffice data is expected to hold four cavities named 1 to 4, the fourth
                // with a single lock on channel 4.
                var cavities = (await ServerManager.GetCavities()).Value;
                Assert.Equal(new[] { "1", "2", "3", "4" }, cavities.Select(c => c.Name));
                Assert.Equal(4, cavities[3].Locks.Single().Channel);
                Assert.Equal("No user with token FF:0", (await ServerManager.AuthenticateUser("FF:0")).Message);
                // Token 1B:4660 is expected to belong to Rui Costa, a Master user.
                var user = (await ServerManager.AuthenticateUser("1B:4660")).Value;
                Assert.Equal(("Rui Costa", Data.AccessType.Master), (user.Name, user.Type));

                // Family 0 first yields cavity 1 with SN0001. Once SetRetrieveDoor takes that
                // product out, the same request reports that nothing of family 0 is stored, so it
                // was the only one.
                var door = (await ServerManager.RequestDoor(user, 0)).Value;
                Assert.Equal(("1", "SN0001"), (door.Cavity.Name, door.Product.SerialNumber));
                Assert.True((await ServerManager.SetRetrieveDoor(user, door.Cavity, door.Product)).Ok);
                Assert.Equal("No product of family 0 stored", (await ServerManager.RequestDoor(user, 0)).Message);
                Assert.Equal("Zebra", (await ServerManager.GetProduct("SN0001")).Value.Brand);

                // The product is put back into a free cavity, passing true to SetDepositDoor.
                // RequestBroken then names that same cavity.
                var free = (await ServerManager.RequestDepositDoor(user, door.Product)).Value;
                Assert.True((await ServerManager.SetDepositDoor(user, free, door.Product, true)).Ok);
                Assert.Equal(free.Name, (await ServerManager.RequestBroken(user)).Value.Name);
            }
            finally
            {
                await ServerManager.Disconnect();
                await app.StopAsync();
            }
        }

        [Fact]
        public async Task EveryCallSaysDisconnectedWhenNoHubAnswers()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener frees the port, so the Connect call below targets an address
            // where nothing answers.
            listener.Stop();
            await ServerManager.Connect($"http://127.0.0.1:{port}/hub");

            var user = new UsersDTO();
            var door = new CavitiesDTO();
            var product = new ProductDTO();
            var messages = new[]
            {
                (await ServerManager.Ping(new PingDTO())).Message,
                (await ServerManager.AuthenticateUser("1A:255")).Message,
                (await ServerManager.GetCavities()).Message,
                (await ServerManager.GetUsers()).Message,
                (await ServerManager.SetDepositDoor(user, door, product, false)).Message,
                (await ServerManager.RequestDepositDoor(user, product)).Message,
                (await ServerManager.RequestDoor(user, 0)).Message,
                (await ServerManager.SetBrokenRetrieveDoor(user, door)).Message,
                (await ServerManager.RequestBroken(user)).Message,
                (await ServerManager.SetBrokenDoor(user, door, true)).Message,
                (await ServerManager.GetDoor("1")).Message,
                (await ServerManager.SetRetrieveDoor(user, door, product)).Message,
                (await ServerManager.ProductsAvailable(user)).Message,
                (await ServerManager.GetProduct("SN0001")).Message,
            };
            // With no hub, each call is expected to return a result whose Message is
            // "Disconnected" rather than throw.
            Assert.All(messages, m => Assert.Equal("Disconnected", m));
            await ServerManager.Disconnect();
        }

        [Fact]
        public async Task HubThatComesUpLaterIsConnectedTo()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            await ServerManager.Connect(url + "/hub");
            // Longer than the first retry's wait, so that retry fails too.
            await Task.Delay(5000);
            // The server now starts on the very URL the client has been retrying. The loop below
            // polls for up to 100 × 100 ms, about 10 s, for a later retry to succeed.
            var app = BackOffice.Program.Build(new[] { "--urls", url });
            await app.StartAsync();
            try
            {
                for (int i = 0; i < 100 && !ServerManager.IsConnected(); i++)
                    await Task.Delay(100);
                Assert.True(ServerManager.IsConnected());
            }
            finally
            {
                await ServerManager.Disconnect();
                await app.StopAsync();
            }
        }

        [Fact]
        public async Task HubCallThatThrowsDuringInitReachesTheCaller()
        {
            var app = BackOffice.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            // FailingHub is mapped on the same app at "/failing"; Init is pointed there instead of
            // "/hub".
            app.MapHub<FailingHub>("/failing");
            await app.StartAsync();
            try
            {
                // Ping is the only method FailingHub offers, so the HubException expected here
                // comes from Init's Ping call and is passed up to the caller.
                await Assert.ThrowsAsync<HubException>(() => ServerManager.Init(app.Urls.First() + "/failing", "LOCKER-01"));
            }
            finally
            {
                await ServerManager.Disconnect();
                await app.StopAsync();
            }
        }
    }

    /// <summary>
    /// A hub whose Ping fails on the server.
    /// </summary>
    public class FailingHub : Hub
    {
        /// <summary>
        /// SignalR passes a HubException's message on to the calling client, where it surfaces as a
        /// HubException.
        /// </summary>
        public Result<PongDTO> Ping(Context ctx, PingDTO ping) => throw new HubException("Ping failed");
    }
}
