/*
 * Links the locker device to a remote HTTP API. Init stores the API address and serial code that
 * later calls read. Each public operation calls Login, which keeps a bearer token in static state,
 * then builds a PetroliferaAPI over that address and one of two shared HttpClients. It blocks on
 * the async call with .Result, logs any failure message through Debug, and returns the response
 * value, its Ok flag, or null or false. Most operations catch and log exceptions.
 * RegisterDoorEvent and RegisterSensorEvent have no try block; they read the local database to map
 * a lock address and channel to a cavity, then hand the event to RegisterEvent.
 */
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Locker.Tools.Tools;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Locker.Tools.Core
{
    /// <summary>
    /// All state is held in the static fields below, so every caller in the process shares one
    /// address, one serial code and one token.
    /// </summary>
    public static class CommManager
    {
        /// <summary>
        /// Base address given to every PetroliferaAPI built here; it is null until Init runs.
        /// </summary>
        private static string _api;
        /// <summary>
        /// Serial code sent by Login. GetGvm and RegisterPi send the serial code read from
        /// SystemInfo instead of this one.
        /// </summary>
        private static string _serialCode;
        /// <summary>
        /// Set only when a login succeeds. A failed login leaves the earlier value in place, and
        /// before any success it is null, so the header reads just "Bearer ".
        /// </summary>
        private static string _token;

        /// <summary>
        /// Login's client, with no Authorization header; shared, as is BaseClient's.
        /// </summary>
        private static readonly HttpClient _loginClient = new HttpClient();
        /// <summary>
        /// One instance lives for the whole process; BaseClient rewrites its default headers on
        /// every read.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// The one shared client, given on each read whatever token the last successful Login
        /// stored.
        /// </summary>
        public static HttpClient BaseClient
        {
            get
            {
                // This is the shared instance itself, so the header change below is seen by every
                // request made through it.
                var client = _client;
                // The old value is removed first so the header carries only the current token; for
                // example, with token "abc" it becomes "Bearer abc".
                client.DefaultRequestHeaders.Remove("Authorization");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + _token);
                return client;
            }
        }

        /// <summary>
        /// Must run before Login or any operation, since they all read the address and serial code
        /// stored here.
        /// </summary>
        public static void Init(string api, string serialCode)
        {
            _api = api;
            _serialCode = serialCode;
        }

        /// <summary>
        /// Returns the response's Ok flag. On failure it logs the message and keeps the old token.
        /// An exception from the blocking wait is logged and gives false.
        /// </summary>
        public static bool Login()
        {
            try
            {
                // Built over the login client, so no Authorization header from an earlier token
                // goes with the login request.
                PetroliferaAPI api = new PetroliferaAPI(_api, _loginClient);
                var response = api.LoginAsync(_serialCode, "<API_SECRET>").Result;
                if (!response.Ok)
                {
                    Debug.Log(response.Message);
                }
                else
                {
                    // The token is the response value; BaseClient puts it in the header on its
                    // next read.
                    _token = response.Value;
                }

                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Logs a failed response but still returns its Value. It returns null only when an
        /// exception is caught.
        /// </summary>
        public static GvmDTO GetGvm()
        {
            try
            {
                // The login result is not checked here or in the methods below; the request goes
                // out with whatever token is stored.
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                // The serial code comes from the device's SystemInfo rather than from Init.
                SystemInfo info = new SystemInfo();
                var response = api.GetGvmAsync(info.SerialCode).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Value;

            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Registers this device by its SystemInfo serial code and returns the Ok flag, or false on
        /// an exception.
        /// </summary>
        public static bool RegisterPi()
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, _loginClient);
                SystemInfo info = new SystemInfo();
                var response = api.RegistarRaspberryPiAsync(info.SerialCode).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// A true status is sent as PortaDesbloqueada and a false status as PortaBloqueada.
        /// RegisterEvent logs in again on its own.
        /// </summary>
        public static void RegisterDoorEvent(string address, int index, bool status)
        {
            Login();
            TipoEvento evento = status ? TipoEvento.PortaDesbloqueada : TipoEvento.PortaBloqueada;

            // The context stays open until RegisterEvent has returned, so the HTTP call runs
            // inside the using block.
            using (AppDBContext context = new AppDBContext())
            {
                // The lookups find the door of the lock at this address and index.
                Lock lc = context.Locks.Where(b => !b.Deleted).FirstOrDefault(b => b.Address.Equals(address) && b.Channel.Equals(index));
                Cavity cavidade = context.Cavities.Where(b => !b.Deleted).FirstOrDefault(b => b.Locks.Contains(lc));
                // The event is registered with that door (none if no lock matches) and an empty
                // message. Its result is discarded, and an exception thrown here propagates
                // because there is no try block.
                RegisterEvent((TiposTipoEvento)evento, string.Empty, cavidade?.ID);
            }
        }

        /// <summary>
        /// Same lock-to-cavity lookup as RegisterDoorEvent, but always sends GarrafaRemovida.
        /// Database exceptions reach the caller, since only RegisterEvent catches.
        /// </summary>
        public static void RegisterSensorEvent(string address, int index)
        {
            Login();
            TipoEvento evento = TipoEvento.GarrafaRemovida;

            using (AppDBContext context = new AppDBContext())
            {
                // With no lock matching, lc is null and the cavity lookup below may find nothing;
                // the event then goes out with no door.
                Lock lc = context.Locks.Where(b => !b.Deleted).FirstOrDefault(b => b.Address.Equals(address) && b.Channel.Equals(index));
                Cavity cavidade = context.Cavities.Where(b => !b.Deleted).FirstOrDefault(b => b.Locks.Contains(lc));
                RegisterEvent((TiposTipoEvento)evento, string.Empty, cavidade?.ID);
            }
        }

        /// <summary>
        /// Returns null both for a failed response and for an exception, so callers cannot tell the
        /// two apart.
        /// </summary>
        public static CustomVenda GetSale(string token)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.GetVendaAsync(token).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Creates a sale from a QR code, a product reference and the container flag, and returns
        /// the response's string value, or null.
        /// </summary>
        public static string GetCardSale(string qr, long refproduto, bool vasilhame)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.CriarVendaAsync(qr, refproduto, vasilhame).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The nullable return lets null mean failure as opposed to any card state.
        /// </summary>
        public static CartaoEstado? GetCard(string token)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.ValidarCartaoAsync(token).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Sends the card token with its PIN; the product list comes back only when Ok is true,
        /// otherwise null.
        /// </summary>
        public static ICollection<ProdutoQuantidadeDTO2> GetCardProducts(string token, string pin)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.ObterProdutosAsync(token, pin).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// True only when the API answers Ok; a failed response or an exception gives false.
        /// </summary>
        public static bool SetPin(string qr, string pin)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.AtribuirPinAsync(qr, pin).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// The sale id is logged before the request, so the log line appears whether or not the
        /// cancel succeeds.
        /// </summary>
        public static bool CancelCardSale(long venda)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                Debug.Log(string.Format("Closed sale {0}", venda));
                var response = api.AnularVendaAsync(venda).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Product and container ids are optional. A null one formats as empty in the log, so sale
        /// 7 with neither logs "Closed sale 7  ".
        /// </summary>
        public static bool CloseSale(long venda, long? produto = null, long? vasilhame = null)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                Debug.Log(string.Format("Closed sale {0} {1} {2}", venda, produto, vasilhame));
                var response = api.FinalizarVendaAsync(venda, produto, vasilhame).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Blocks on .Result like the other operations and returns the identification tokens for
        /// user type _3, or null.
        /// </summary>
        public static ICollection<IdentificationToken> GetMaintenanceUsersAsync()
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.GetTokenUtilizadoresAsync(TipoUtilizador._3).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the string value the API gives for the product id, or null on failure.
        /// </summary>
        public static string DownloadImage(long produto)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.DownloadImageAsync(produto).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The compartment id may be null and is passed on as given.
        /// </summary>
        public static bool ChangeState(long? compartimento, EstadosCompartimentoEstado estado)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.AlterarEstadoAsync(compartimento, estado).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Both RegisterDoorEvent and RegisterSensorEvent end up here. The door is null when no
        /// cavity matched, and the Ok flag is returned.
        /// </summary>
        public static bool RegisterEvent(TiposTipoEvento evento, string msg, long? door)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                Debug.Log(string.Format("Registered event {0} {1} {2}", evento, msg, door));
                var response = api.RegistarEventoAsync(evento, msg, door).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns the opened service order, or null on a failed response or an exception.
        /// </summary>
        public static AberturaOrdemServico OpenServiceOrder(string token)
        {
            try
            {
                Login();
                Debug.Log("Checking Service Order " + token);
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.AbrirOrdemServicoAsync(token).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                return response.Value;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// On success it returns the response message, not a value, after logging it.
        /// </summary>
        public static string RequestServiceOrder(string token)
        {
            try
            {
                Login();
                Debug.Log("Creating Service Order " + token);
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.CriarOrdemServicoAsync(token).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                    return null;
                }
                Debug.Log(response.Message);
                return response.Message;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// doors is a params array copied into a list. With no doors an empty list is sent.
        /// </summary>
        public static bool Return(long serviceOrder, params long[] doors)
        {
            try
            {
                Login();
                // For service order 5 with doors 1 and 2, this logs "Returned 5 1,2 ".
                Debug.Log(string.Format("Returned {0} {1} ", serviceOrder, string.Join(",", doors)));
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.RecolhaAsync(serviceOrder, new List<long>(doors)).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends a deposit of the product into the door under the service order and returns the Ok
        /// flag.
        /// </summary>
        public static bool Replace(long serviceOrder, long door, long product)
        {
            try
            {
                Login();
                Debug.Log(string.Format("Replaced {0} {1} {2}", serviceOrder, door, product));
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.DepositoAsync(serviceOrder, door, product).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Forwards the given status object and returns the Ok flag; false on an exception.
        /// </summary>
        public static bool KeepAlive(AliveDTO alive)
        {
            try
            {
                Login();
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.KeepAliveAsync(alive).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns the Ok flag of the close request; the order id is logged first.
        /// </summary>
        public static bool CloseServiceOrder(long serviceOrder)
        {
            try
            {
                Login();
                Debug.Log("Closing service order "+serviceOrder);
                PetroliferaAPI api = new PetroliferaAPI(_api, BaseClient);
                var response = api.FinalizarOrdemServicoAsync(serviceOrder).Result;
                if (!response.Ok)
                {
                    Debug.Error(response.Message);
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                Debug.Error("Exception: " + ex.Message);
            }

            return false;
        }
    }
}
