using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Locker.Tools.Data;
using Locker.Tools.Hardware.Frames.Request;
using Microsoft.EntityFrameworkCore;
using Xunit;

// locker.db, the board's singletons and Program's statics are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Locker.Tools.Tests
{
    /// <summary>
    /// A socat pty pair: the code under test opens Near, the test drives Far.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly Process socat;
        private readonly string dir = Directory.CreateTempSubdirectory("pty").FullName;

        public string Near => Path.Combine(dir, "near");
        public string Far => Path.Combine(dir, "far");

        public PtyPair()
        {
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Near} pty,raw,echo=0,link={Far}"));
            for (int i = 0; i < 100 && !(File.Exists(Near) && File.Exists(Far)); i++) Thread.Sleep(50);
        }

        /// <summary>
        /// The far end as a port, at the board's settings.
        /// </summary>
        public SerialPort OpenFar()
        {
            var port = new SerialPort(Far, 115200) { ReadTimeout = 5000 };
            port.Open();
            return port;
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
        }
    }

    /// <summary>
    /// What the program prints, read as it comes.
    /// </summary>
    public sealed class Output : TextWriter
    {
        private readonly StringBuilder text = new();

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            lock (text) text.Append(value);
        }

        public override string ToString()
        {
            lock (text) return text.ToString();
        }

        public bool Shows(string s, int ms = 5000)
        {
            for (var waited = 0; waited <= ms; waited += 50, Thread.Sleep(50))
            {
                if (ToString().Contains(s)) return true;
            }
            return false;
        }
    }

    public static class Board
    {
        /// <summary>
        /// Reads one locker request ($0,20,sn,hex) and answers it as the board does, as an
        /// AsyncEventHex frame whose bytes carry the request's type and the given status byte.
        /// </summary>
        public static void AnswerLockerRequest(SerialPort far, byte status)
        {
            var fields = far.ReadLine().Trim().Trim('$', '#').Split(',');
            Assert.Equal("20", fields[1]);
            var request = SmartLockerProtocolFrame.StringToByteArray(fields[3]);
            var bytes = new byte[] { request[0], 100, 0, request[3], request[4], request[5], status };
            var crc = SmartLockerProtocolFrame.CRCCalculate(bytes);
            var answer = bytes.Concat(new[] { (byte)(crc & 0xFF), (byte)(crc >> 8) }).ToArray();
            far.Write($"$0,99,{fields[2]},20,{SmartLockerProtocolFrame.ByteArrayToString(answer)}#\n");
        }

        /// <summary>
        /// A card read as the board sends it: read indicator "1", the card id and error code "0",
        /// each in ASCII hex.
        /// </summary>
        public static void SendCard(SerialPort far, string id)
        {
            far.Write($"$0,99,0,15,31,{string.Concat(id.Select(c => ((int)c).ToString("X2")))},30#\n");
        }
    }

    public static class TestDb
    {
        /// <summary>
        /// An empty, migrated locker.db in the working directory.
        /// </summary>
        public static void Fresh()
        {
            using var ctx = new AppDBContext();
            ctx.Database.EnsureDeleted();
            ctx.Database.Migrate();
        }
    }
}
