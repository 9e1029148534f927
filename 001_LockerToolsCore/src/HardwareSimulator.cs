/*
 * Simulates lock hardware in memory so callers can open cavities and read their door state without
 * a board. Cavities are kept in a dictionary keyed by address and channel. OpenAsync marks a
 * cavity open for ten seconds, and a background thread started by Start closes it once that time
 * has passed. ReadDoorAsync reports whether the cavity is still open. The other hardware
 * operations either throw NotSupportedException or return fixed placeholder values.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using NLog;
using Locker.Tools.Hardware;
using Locker.Tools.Hardware.Frames;
using Locker.Tools.Hardware.Frames.Response.Modbus;
using Locker.Tools.Hardware.Model;
using System.Threading.Tasks;

namespace Locker.Tools.Core;

public class HardwareSimulator : IHardwareManager
{
    public string API { get; set; }
    public BlockingCollection<Cavity> Cavities { get; } = new BlockingCollection<Cavity>();
    private CommandProcessor _commandProcessor;
    public static NLog.Logger LOG = NLog.LogManager.GetCurrentClassLogger();
    private Thread innerThread;
    private bool threadRun = false;
    /// <summary>
    /// Keys are built as "address/channel", for example "10/3". Entries are created on first use by
    /// OpenAsync or ReadDoorAsync and are never removed.
    /// </summary>
    private ConcurrentDictionary<string, CavityModel> CavityDict = new ConcurrentDictionary<string, CavityModel>();

    public void OpenSale(CustomVenda data)
    {
        throw new NotSupportedException();
    }

    public void OpenServiceOrder(AberturaOrdemServico data)
    {
        throw new NotSupportedException();
    }

    public void ReloadDb()
    {
        throw new NotSupportedException();
    }

    public void ResetMicrocontroller()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Every 100 ms the thread asks each cavity to close itself if its open time has run out. If
    /// Start is never called, opened cavities stay open forever. A second call starts a second
    /// thread.
    /// </summary>
    public bool Start()
    {
        threadRun = true;

        innerThread = new Thread(() =>
        {
            while(threadRun)
            {
                foreach (var item in CavityDict.Values)
                {
                    item.UpdateState();
                }

                Thread.Sleep(100);
            }
        });

        innerThread.Start();

        return true;
    }

    /// <summary>
    /// This only clears the flag. The loop ends after it finishes its current pass and sleep, up to
    /// about 100 ms later, and the thread is not joined.
    /// </summary>
    public bool Stop()
    {
        threadRun = false;
        return true;
    }

    public event EventHandler<TokenReceivedEventArgs> TokenReceived;
    public delegate void EventHandler(object source, TokenReceivedEventArgs args);

    public Task<bool?> CheckPresenceAsync(string address, int channel)
    {
        throw new NotSupportedException();
    }

    public Task<ClearLEDStripResponse> ClearLEDAsync(string address, int channel)
    {
        throw new NotSupportedException();
    }

    public Task<WriteLockResponse> DisableAsync(string address, int channel)
    {
        throw new NotSupportedException();
    }

    public void Dispose()
    {
        throw new NotSupportedException();
    }

    public Task<WriteLockResponse> EnableAsync(string address, int channel)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The board-info getters return a default-constructed response and carry no real data.
    /// </summary>
    public BoardInfoFrameResponse GetCompileDateTime()
    {
        return new BoardInfoFrameResponse();
    }

    public BoardInfoFrameResponse GetCompilerVersion()
    {
        return new BoardInfoFrameResponse();
    }

    public BoardInfoFrameResponse GetFirmwareVersion()
    {
        return new BoardInfoFrameResponse();
    }

    public Task<string> GetFirmwareVersionAsync(string address)
    {
        return Task.FromResult<string>("1.0.0-sim");
    }

    public Task<WriteLockResponse> OpenAsync(string address, int channel, string type = "Modbus")
    {

        // TryAdd leaves an existing model alone, so opening a cavity again only resets its timer.
        // If a cavity is opened at 0 s and again at 8 s, it stays open until after 18 s.
        CavityDict.TryAdd($"{address}/{channel}", new CavityModel());
        CavityDict[$"{address}/{channel}"].Open();

        // The response is built over seven zero bytes.
        return Task.FromResult<WriteLockResponse>(new WriteLockResponse(new byte[7]));
    }

    public Task<bool?> ReadDoorAsync(string address, int channel, int priority = 100)
    {
        // Reading an unknown cavity creates it in the closed state, so the result is false and
        // never null.
        CavityDict.TryAdd($"{address}/{channel}", new CavityModel());
        return Task.FromResult<bool?>(CavityDict[$"{address}/{channel}"].Status());
    }

    public Task<WriteLEDStripResponse> SetLEDAsync(string address, int channel, byte start, byte end, byte r, byte g, byte b)
    {
        throw new NotSupportedException();
    }
}

enum CavityLockState
{
    Open,
    Closed
}

class CavityModel
{
    /// <summary>
    /// innerDate marks the last opening, and openTime is how many milliseconds the cavity stays
    /// open after it.
    /// </summary>
    private DateTime innerDate = DateTime.Now;
    private CavityLockState state = CavityLockState.Closed;
    private int openTime = 0;
    /// <summary>
    /// Time is in milliseconds. The default 10000 keeps the cavity open for ten seconds. It and
    /// UpdateState run one at a time, so a poll cannot close a cavity as it is opened again.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void Open(int time = 10000)
    {
        openTime = time;
        innerDate=DateTime.Now;
        state = CavityLockState.Open;
    }

    /// <summary>
    /// Status is not synchronized, so it can read the state while Open or UpdateState is changing
    /// it.
    /// </summary>
    public bool Status()
    {
        return state == CavityLockState.Open;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void UpdateState()
    {
        if (state == CavityLockState.Open)
        {
            // The test is a strict greater-than, so with openTime 10000 a poll at exactly 10000 ms
            // leaves the cavity open. It closes on a later poll, which makes closing lag by up to
            // about 100 ms.
            if ((DateTime.Now - innerDate).TotalMilliseconds > openTime)
            {
                state = CavityLockState.Closed;
            }
        }
    }
}
