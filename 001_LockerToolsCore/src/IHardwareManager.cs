/*
 * Defines the hardware manager contract. Callers start and stop it, open, enable or disable locks,
 * read door and presence state per address and channel, drive LED strips, query board firmware
 * details and receive tokens through an event. HardwareSimulator implements it but supports only
 * some members.
 */
using System;
using System.Collections.Concurrent;
using Locker.Tools.Hardware;
using Locker.Tools.Hardware.Model;
using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames.Response.Modbus;
using NLog;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Locker.Tools.Hardware.Frames;


namespace Locker.Tools.Core;

public interface IHardwareManager
{
    string API { get; set; }
    BlockingCollection<Cavity> Cavities { get; }
    event EventHandler<TokenReceivedEventArgs> TokenReceived;
    Task<WriteLockResponse> DisableAsync(string address, int channel);
    void Dispose();
    Task<WriteLockResponse> EnableAsync(string address, int channel);
    BoardInfoFrameResponse GetCompileDateTime();
    BoardInfoFrameResponse GetCompilerVersion();
    BoardInfoFrameResponse GetFirmwareVersion();
    Task<string> GetFirmwareVersionAsync(string address);
    /// <summary>
    /// type defaults to "Modbus", and the simulator ignores it.
    /// </summary>
    Task<WriteLockResponse> OpenAsync(string address, int channel, string type = "Modbus");
    void OpenSale(CustomVenda data);
    void OpenServiceOrder(AberturaOrdemServico data);
    /// <summary>
    /// priority defaults to 100, and the simulator ignores it. The result is a nullable bool.
    /// </summary>
    Task<bool?> ReadDoorAsync(string address, int channel, int priority = 100);
    void ReloadDb();
    void ResetMicrocontroller();
    /// <summary>
    /// start and end are passed as a byte range along with r, g and b colour bytes, and the
    /// simulator throws.
    /// </summary>
    Task<WriteLEDStripResponse> SetLEDAsync(string address, int channel, byte start, byte end, byte r, byte g, byte b);
    bool Start();
    bool Stop();
    Task<bool?> CheckPresenceAsync(string address, int channel);
    Task<ClearLEDStripResponse> ClearLEDAsync(string address, int channel);
}
