/*
 * Keeps one SignalR hub connection for the whole process and wraps the hub's methods as static
 * calls. A private singleton holds the connection, and the static ctx, whose Serial Init sets, is
 * sent as the first argument of every invoke. Connect builds and starts the connection and hooks
 * Closed to OnClosed, which restarts it after a random delay and keeps retrying while it stays
 * down, until Disconnect unhooks the handler and clears the connection. Each hub wrapper returns a
 * "Disconnected" error result without calling the server when not connected, and otherwise invokes
 * the hub method of the same name and logs the reply.
 */
using Microsoft.AspNetCore.SignalR.Client;
using NLog;
using Locker.Tools.SignalR.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Locker.Tools.Data.Models;
using ProductDTO = Locker.Tools.SignalR.DTO.ProductDTO;

namespace Locker.Tools.SignalR;

public class ServerManager
{
    /// <summary>
    /// Callers await it, and an exception from a step, such as a hub call that throws, reaches
    /// them. Steps run in order: the serial must be set before Connect because every invoke sends
    /// ctx.
    /// </summary>
    public static async Task Init(string url, string serial)
    {
        if (Instance == null)
            throw new NullReferenceException(nameof(Instance));
        
        ctx.Serial = serial;
        await Connect(url);
        await Ping(new PingDTO());
        // Connect catches its own failures, so Init goes on even when the connection is down;
        // these calls then return "Disconnected" error results, and Init discards all three
        // results.
        await GetCavities();
        await GetUsers();
    }

    /// <summary>
    /// Each call builds a new HubConnection and replaces the previous one without stopping it. A
    /// start that fails is logged and retried as a dropped connection is.
    /// </summary>
    public static async Task Connect(string endpoint)
    {
        try
        {
            LOG.Info($"Connecting to {endpoint}");
            // If new Uri or Build throws, connection still holds its previous value, which the
            // retry in the catch then starts, or nothing at all when that value is null.
            Instance.connection = new HubConnectionBuilder()
                .WithUrl(new Uri(endpoint))
                .Build();

            // event onclose retry connect; attached before the start, so that a connection that a
            // retry brings up is watched as well
            Instance.connection.Closed += Instance.OnClosed;

            await Instance.connection.StartAsync();

            RegisterMethods();
        }
        catch (Exception e)
        {
            // The failure goes to the console here; OnClosed then also logs it through LOG.
            Console.WriteLine("Error: " + e);
            // Closed is not raised for a start that fails, so the retry begins here.
            _ = Instance.OnClosed(e);
        }
    }

    /// <summary>
    /// Waits 0 to 4 whole seconds (Next(0,5) excludes 5), e.g. 3 gives a 3000 ms delay, to spread
    /// reconnects from many kiosks. Closed does not fire for a failed restart, so it is logged and
    /// tried again the same way while the connection stays down; Disconnect ends the retries.
    /// </summary>
    private async Task OnClosed(Exception? error)
    {
        try
        {
            LOG.Info(error, $"Disconnected");
            await Task.Delay(new Random().Next(0,5) * 1000);
            // Disconnect sets connection to null, so a retry that is still waiting out its delay
            // does nothing once it wakes.
            if (connection != null)
                await connection.StartAsync();
        }
        catch(Exception ex)
        {
            LOG.Error(ex);
            // Retries only while the state is Disconnected; if another start has already moved it
            // to Connecting or Connected, the loop stops. The discarded task catches its own
            // errors, so no exception is left unobserved.
            if (connection?.State == HubConnectionState.Disconnected)
                _ = OnClosed(ex);
        }
    }

    public static async Task Disconnect()
    {
        try
        {
            LOG.Info("Disconnected");
            if (Instance.connection != null)
            {
                // Unhooked before StopAsync, because stopping raises Closed, and OnClosed would
                // otherwise schedule a reconnect of the connection being shut down.
                Instance.connection.Closed -= Instance.OnClosed;
                await Instance.connection.StopAsync();
                // No connection is left for a pending retry to start again.
                Instance.connection = null;
            }
        }
        catch (Exception e)
        {
            // If StopAsync throws, connection stays non-null but the handler is already unhooked,
            // so no retry follows.
            Console.WriteLine("Error: " + e);
            LOG.Error(e);
        }
    }

    public static bool IsConnected()
    {
        // The property pattern checks both Instance and connection for null in one test.
        if (Instance is  { connection: not null })
            return Instance.connection.State == HubConnectionState.Connected;

        return false;
    }

    private static void RegisterMethods()
    {
        if (Instance == null || Instance.connection == null)
            throw new ArgumentException(nameof(Instance));
    }

    public static async Task<Result<PongDTO>> Ping(PingDTO ping)
    {
        // IsConnected already implies a non-null connection; the second check lets nullable
        // analysis accept the dereference below. The same guard opens every hub wrapper.
        if (!IsConnected() || Instance.connection == null)
            return Result<PongDTO>.NewError("Disconnected");
        LOG.Debug($"Ping: {ping}");
        // InvokeAsync sends the hub method name, ctx and the arguments, then awaits the server's
        // reply deserialised as the given Result type. If the call fails or the connection drops
        // mid-call, the exception reaches the caller instead of an error Result.
        var result = await Instance.connection.InvokeAsync<Result<PongDTO>>("Ping", ctx, ping);
        LOG.Debug($"Pong: {result}");
        return result;
    }
    
    public static async Task<Result<UsersDTO>> AuthenticateUser(string userToken)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<UsersDTO>.NewError("Disconnected");
        // Only the method name is logged here; the token itself is not.
        LOG.Debug("AuthenticateUser");
        var result = await Instance.connection.InvokeAsync<Result<UsersDTO>>("AuthenticateUser", ctx, userToken);
        LOG.Debug($"AuthenticateUser: {result}");
        return result;
    }

    public static async Task<Result<List<CavitiesDTO>>> GetCavities()
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<List<CavitiesDTO>>.NewError("Disconnected");
        LOG.Debug("GetCavities");
        var result = await Instance.connection.InvokeAsync<Result<List<CavitiesDTO>>>("GetCavities", ctx);
        LOG.Debug($"Cavities: {result}");
        return result;
    }

    /// <summary>
    /// Value is declared nullable, so a reply can have Ok set and still carry a null list.
    /// </summary>
    public static async Task<Result<List<UsersDTO>?>> GetUsers()
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<List<UsersDTO>?>.NewError("Disconnected");
        LOG.Debug("GetUsers");
        var result = await Instance.connection.InvokeAsync<Result<List<UsersDTO>?>>("GetUsers", ctx);
        LOG.Debug($"Users: {result}");
        return result;
    }

    /// <summary>
    /// avariado is passed through unchanged as the last hub argument.
    /// </summary>
    public static async Task<Result> SetDepositDoor(UsersDTO currentUser, CavitiesDTO doorVal, ProductDTO product, bool avariado)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result.NewError("Disconnected");
        LOG.Debug("SetDepositDoor");
        var result = await Instance.connection.InvokeAsync<Result>("SetDepositDoor", ctx, currentUser, doorVal, product, avariado);
        LOG.Debug($"SetDepositDoor: {result}");
        return result;
    }

    public static async Task<Result<CavitiesDTO>> RequestDepositDoor(UsersDTO currentUser, ProductDTO product)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<CavitiesDTO>.NewError("Disconnected");
        LOG.Debug("RequestDepositDoor");
        var result = await Instance.connection.InvokeAsync<Result<CavitiesDTO>>("RequestDepositDoor", ctx, currentUser, product);
        LOG.Debug($"RequestDepositDoor: {result}");
        return result;
    }

    /// <summary>
    /// The family goes to the hub as a plain int, not as the ProductFamily enum.
    /// </summary>
    public static async Task<Result<ProductCavityDTO>> RequestDoor(UsersDTO currentUser, int productFamily)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<ProductCavityDTO>.NewError("Disconnected");
        LOG.Debug("RequestDoor");
        var result = await Instance.connection.InvokeAsync<Result<ProductCavityDTO>>("RequestDoor", ctx, currentUser, productFamily);
        LOG.Debug($"RequestDoor: {result}");
        return result;
    }

    public static async Task<Result> SetBrokenRetrieveDoor(UsersDTO currentUser, CavitiesDTO doorVal)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result.NewError("Disconnected");
        LOG.Debug("SetBrokenRetrieveDoor");
        var result = await Instance.connection.InvokeAsync<Result>("SetBrokenRetrieveDoor", ctx, currentUser, doorVal);
        LOG.Debug($"SetBrokenRetrieveDoor: {result}");
        return result;
    }

    public static async Task<Result<CavitiesDTO>> RequestBroken(UsersDTO currentUser)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<CavitiesDTO>.NewError("Disconnected");
        LOG.Debug("RequestBroken");
        var result = await Instance.connection.InvokeAsync<Result<CavitiesDTO>>("RequestBroken", ctx, currentUser);
        LOG.Debug($"RequestBroken: {result}");
        return result;
    }

    public static async Task<Result> SetBrokenDoor(UsersDTO currentUser, CavitiesDTO doorVal, bool broken)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result.NewError("Disconnected");
        LOG.Debug("SetBrokenDoor");
        var result = await Instance.connection.InvokeAsync<Result>("SetBrokenDoor", ctx, currentUser, doorVal, broken);
        LOG.Debug($"SetBrokenDoor: {result}");
        return result;
    }

    /// <summary>
    /// Value is nullable, so an Ok reply may still hold no cavity.
    /// </summary>
    public static async Task<Result<CavitiesDTO?>> GetDoor(string number)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<CavitiesDTO?>.NewError("Disconnected");
        LOG.Debug("GetDoor");
        var result = await Instance.connection.InvokeAsync<Result<CavitiesDTO?>>("GetDoor", ctx, number);
        LOG.Debug($"GetDoor: {result}");
        return result;
    }

    public static async Task<Result> SetRetrieveDoor(UsersDTO currentUser, CavitiesDTO doorVal, ProductDTO product)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result.NewError("Disconnected");
        LOG.Debug("SetRetrieveDoor");
        var result = await Instance.connection.InvokeAsync<Result>("SetRetrieveDoor", ctx, currentUser, doorVal, product);
        LOG.Debug($"SetRetrieveDoor: {result}");
        return result;
    }

    public static async Task<Result<List<ProductDTO>>> ProductsAvailable(UsersDTO currentUser)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<List<ProductDTO>>.NewError("Disconnected");
        LOG.Debug("ProductsAvailable");
        var result = await Instance.connection.InvokeAsync<Result<List<ProductDTO>>>("ProductsAvailable", ctx, currentUser);
        LOG.Debug($"ProductsAvailable: {result}");
        return result;
    }

    public static async Task<Result<ProductDTO>> GetProduct(string sn)
    {
        if (!IsConnected() || Instance.connection == null)
            return Result<ProductDTO>.NewError("Disconnected");
        LOG.Debug("GetProduct");
        var result = await Instance.connection.InvokeAsync<Result<ProductDTO>>("GetProduct", ctx, sn);
        LOG.Debug($"GetProduct: {result}");
        return result;
    }

    private static readonly Logger LOG = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// These initial values stay in effect until Init replaces Serial; no shown code changes Name.
    /// </summary>
    private static Context ctx = new Context 
    {
        Name = "Teste",
        Serial = "985"
    };
    /// <summary>
    /// Created once when the type initialises, and get-only, so it is never replaced; all public
    /// members are static and reach the connection through it.
    /// </summary>
    private static ServerManager Instance { get; } = new ServerManager();
    
    /// <summary>
    /// Null before the first Connect and after Disconnect; each Connect replaces it.
    /// </summary>
    private HubConnection? connection;
}
