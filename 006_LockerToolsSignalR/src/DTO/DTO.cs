/*
 * Plain data types sent to and returned from the hub calls in ServerManager. Result and Result<T>
 * carry an Ok flag and a Message in place of exceptions, and their factory methods fill both
 * fields consistently.
 */
using System.Collections.Generic;
using Locker.Tools.Data.Models;

namespace Locker.Tools.SignalR.DTO
{
    /// <summary>
    /// A cavity with its grid position (Column, Row), its Size and the address and channel pairs in
    /// Locks; ID is nullable, so it may arrive unset.
    /// </summary>
    public class CavitiesDTO
    {
        public string Name { get; set; }
        public long? ID { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
        public int Size { get; set; }
        public IEnumerable<LockModelDTO> Locks { get; set; }
    }

    /// <summary>
    /// Sent as the first argument of every hub invoke in ServerManager; Init overwrites Serial
    /// before connecting.
    /// </summary>
    public class Context
    {
        public string Serial { get; set; }
        public string Name { get; set; }
    }

    public class LockModelDTO
    {
        public string Address { get; set; }
        public int Channel { get; set; }
    }

    /// <summary>
    /// Has no fields; it exists only so Ping has a typed argument, and PongDTO likewise a typed
    /// reply.
    /// </summary>
    public class PingDTO
    {

    }

    public class PongDTO
    {

    }

    public class ProductCavityDTO
    {
        public CavitiesDTO Cavity { get; set; }
        public ProductDTO Product { get; set; }
    }

    /// <summary>
    /// The setters are internal, so only code in this assembly can fill these properties; outside
    /// code can only read them.
    /// </summary>
    public class ProductDataDTO
    {
        public string Name { get; internal set; }
        public ProductFamily Type { get; internal set; }
        public string? Image { get; internal set; }
        public Visibility Available { get; internal set; }
        public int Column { get; internal set; }
    }

    public class ProductDTO
    {
        public long? ID { get; set; }
        public string? Type { get; set; }
        public string? SubType { get; set; }
        public string Name { get; set; }
        public string? Model { get; set; }
        public string? Brand { get; set; }
        public string SerialNumber { get; set; }
        public string? Image { get; set; }
        public int TypeID { get; set; }
    }

    /// <summary>
    /// NewOk sets Message to an empty string, not null; NewError leaves Value at default(T), for
    /// example null for a class or 0 for an int, so check Ok before reading Value.
    /// </summary>
    public class Result<T>
    {
        public T Value { get; set; }
        public string Message { get; set; }
        public bool Ok { get; set; }

        public static Result<T> NewOk(T value) => new Result<T> { Value = value, Ok = true, Message = ""};
        public static Result<T> NewError(string message) => new Result<T> { Message = message, Ok = false };
    }

    /// <summary>
    /// The same contract as Result&lt;T&gt;, for calls that return no value.
    /// </summary>
    public class Result
    {
        public string Message { get; set; }
        public bool Ok { get; set; }

        public static Result NewOk() => new Result { Ok = true, Message = "" };
        public static Result NewError(string message) => new Result { Message = message, Ok = false };
    }

    public class UsersDTO
    {
        public string Token { get; set; }
        public string Name { get; set; }
        public string? Team { get; set; }
        public string Department { get; set; }
        public Locker.Tools.Data.AccessType Type { get; set; }
    }

    /// <summary>
    /// Backed by a byte with implicit values Visible = 0, Hidden = 1, Collapsed = 2, so reordering
    /// the members changes the stored numbers.
    /// </summary>
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }
}
