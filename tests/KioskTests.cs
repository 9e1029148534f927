/*
 * Runs the kiosk's card, scan and door handling against the static objects Program holds, reached
 * through reflection. A pseudo-terminal's far end plays the board. A QGuiApplication is built once
 * and runs its event loop on a background thread, so tests can wait for dispatched signals in
 * captured console output. Doors seeds a fresh four-cavity database and reloads the shared door
 * manager, and StartHal installs a started HardwareManager as Program.Hal. The card test instead
 * runs the kiosk as separate processes: first to import users, then to serve.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Locker.Tools.Core;
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Locker.Tools.Models;
using Qml.Net;
using Xunit;

namespace Locker.Tools.Tests
{
    /// <summary>
    /// The kiosk's card, scan and door work on the objects that Program made, as the QML reaches
    /// them, with the test as the board. Signals are printed by the dispatcher running as app.Exec
    /// runs it in the kiosk.
    /// </summary>
    public class KioskTests
    {
        /// <summary>
        /// Lazy, so all tests that call Watch share one application and one Exec thread.
        /// IsBackground lets the test process end while Exec is still running.
        /// </summary>
        private static readonly Lazy<QGuiApplication> app = new(() =>
        {
            var a = new QGuiApplication(Array.Empty<string>());
            Dispatcher.Init(a);
            new Thread(() => a.Exec()) { IsBackground = true }.Start();
            return a;
        });

        private static Output Watch()
        {
            // Reading Value forces the application to exist before console output is redirected.
            _ = app.Value;
            var output = new Output();
            // SetOut is process-wide, so each call discards what earlier Watch calls captured. The
            // door-error test relies on this to look at a second opening on its own.
            Console.SetOut(output);
            return output;
        }

        /// <summary>
        /// Reads a private static field of Program by name. A wrong name fails on the null that
        /// GetField returns.
        /// </summary>
        private static T Field<T>(string name) => (T)typeof(Program).GetField(name, BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;

        /// <summary>
        /// Program.Hal made and started as Program does, on the near end; the far end is the board.
        /// </summary>
        private static SerialPort StartHal(PtyPair pty)
        {
            var hal = new HardwareManager(pty.Near);
            Assert.True(hal.Start());
            // Set through reflection, replacing any HardwareManager an earlier test left there.
            typeof(Program).GetProperty(nameof(Program.Hal))!.SetValue(null, hal);
            return pty.OpenFar();
        }

        private static DoorManager Doors()
        {
            TestDb.Fresh();
            AppDBContext.DefaultDB(4, false);
            var doors = Field<DoorManager>("doorManager");
            // load runs after the seeding, on a manager object that persists across tests.
            doors.load();
            return doors;
        }

        private static Product Device(string serial, ProductFamily family)
        {
            using var ctx = new AppDBContext();
            // The product and its new type are saved together, so the returned product carries its
            // database ID.
            var product = new Product { SerialNumber = serial, Family = family, Type = new ProductType { Family = family, Brand = "Zebra", Model = "MC3300" } };
            ctx.Products.Add(product);
            ctx.SaveChanges();
            return product;
        }

        private static Process Kiosk(string dir, string args, Output output)
        {
            // Runs the built kiosk with dotnet in the given directory, so relative paths such as
            // the user file resolve there. Each stdout line is forwarded to output.
            var kiosk = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Locker.Tools.dll") + " " + args) { WorkingDirectory = dir, RedirectStandardOutput = true })!;
            kiosk.OutputDataReceived += (sender, e) => output.WriteLine(e.Data);
            kiosk.BeginOutputReadLine();
            return kiosk;
        }

        [Fact]
        public void CardOfAnImportedUserLogsInAndAnUnknownCardIsRefused()
        {
            var dir = Directory.CreateTempSubdirectory("kiosk").FullName;
            // A single user line of four semicolon-separated fields. The card is in the 1A:255
            // form that the log shows later.
            File.WriteAllText(Path.Combine(dir, "users.txt"), "Ana Silva;Warehouse;1A:255;User\n");
            // The -u run imports the file and exits, and its output is ignored.
            Kiosk(dir, "-u users.txt", new Output()).WaitForExit();

            using var hmi = new PtyPair();
            using var scanner = new PtyPair();
            var output = new Output();
            // The -s port is the board's near end and -r is the scanner's.
            using var kiosk = Kiosk(dir, $"-s {hmi.Near} -r {scanner.Near}", output);
            try
            {
                Assert.True(output.Shows("SerialSender started!"));
                using var far = hmi.OpenFar();
                // A card id too short to convert is logged, and the kiosk goes on.
                Board.SendCard(far, "1A");
                Assert.True(output.Shows("Error: Error: startIndex"));
                // The log shows 1A0000FF turned into 1A:255, the imported user's card, so login
                // succeeds. 1A0000FE becomes 1A:254, which no user has.
                Board.SendCard(far, "1A0000FF");
                Assert.True(output.Shows("Card Received: 1A0000FF -> 1A:255"));
                Assert.True(output.Shows("Signal Authenticator.authenticatedUser()"));
                Board.SendCard(far, "1A0000FE");
                Assert.True(output.Shows("Card Received: 1A0000FE -> 1A:254"));
                Assert.True(output.Shows("Card not allowed"));
            }
            finally
            {
                // Kill(true) also ends any processes the kiosk started.
                kiosk.Kill(true);
            }
        }

        [Fact]
        public void ScannedSerialGivesItsDeviceOrIsUnknown()
        {
            TestDb.Fresh();
            Device("SN0001", ProductFamily.RF);
            var output = Watch();
            using var pty = new PtyPair();
            var scanner = new BarcodeScanner(pty.Near);
            scanner.Start();
            Field<ProductManager>("productManager").AttachScanner(scanner);
            using var far = pty.OpenFar();

            // The scanner takes a code only five seconds after the last one (or its start).
            var lastSend = typeof(BarcodeScanner).GetField("lastSend", BindingFlags.NonPublic | BindingFlags.Instance)!;
            // Setting lastSend to MinValue lets this write be taken without waiting five seconds.
            lastSend.SetValue(scanner, DateTime.MinValue);
            far.Write("SN0001\r");
            Assert.True(output.Shows("Signal ProductManager.productChanged()"));
            // The product that was found stays on productManager.product.
            Assert.Equal("SN0001", Field<ProductManager>("productManager").product.SerialNumber);

            lastSend.SetValue(scanner, DateTime.MinValue);
            far.Write("SN0002\r");
            Assert.True(output.Shows("Signal ProductManager.productUnknown(SN0002)"));
        }

        [Fact]
        public void DepositDoorOpensAndClosesThenGivesTheDeviceBack()
        {
            var doors = Doors();
            var device = Device("SN0001", ProductFamily.RF);
            var output = Watch();
            using var pty = new PtyPair();
            using var far = StartHal(pty);

            var door = doors.depositDoor(device, false);
            Assert.Equal("1", door.number);
            // The first answer goes to the unlock and the second to a door read, where 1 means
            // open. A later poll answered 0 closes the door.
            door.open();
            Board.AnswerLockerRequest(far, 0);
            Board.AnswerLockerRequest(far, 1);
            Assert.True(output.Shows("Signal Parcel.doorOpening()"));
            Assert.True(output.Shows("Signal Parcel.doorOpened()"));
            Board.AnswerLockerRequest(far, 0);
            Assert.True(output.Shows("Signal Parcel.doorClosed()"));
            // Parcel.Instance holds the very door object that was opened.
            Assert.Same(door, Parcel.Instance.door);

            // Once the device is deposited, a request for its family gives door 1 back. getDoor
            // finds a door by its name.
            doors.setDeposit(door, device, false);
            Assert.Equal("1", doors.requestDoor((int)ProductFamily.RF).number);
            Assert.Equal("3", doors.getDoor("3").number);
        }

        [Fact]
        public void NoDoorForAFamilyNotStoredOrADeviceAlreadyDeposited()
        {
            var doors = Doors();
            var device = Device("SN0001", ProductFamily.RF);
            // Door 2 now holds the device. Depositing it again gives null, and no door offers the
            // PRINTER family.
            doors.setDeposit(doors.getDoor("2"), device, false);

            Assert.Null(doors.requestDoor((int)ProductFamily.PRINTER));
            Assert.Null(doors.depositDoor(device, false));
        }

        [Fact]
        public void BrokenDepositMarksTheCompartmentWhichIsThenNotGiven()
        {
            var doors = Doors();
            var device = Device("SN0001", ProductFamily.RF);
            // Passing true records the deposit as broken. The cavity and its CavityProducts row
            // both become Broken, the product stays on the cavity, and requestDoor stops offering
            // it.
            doors.setDeposit(doors.getDoor("2"), device, true);

            using var ctx = new AppDBContext();
            var cavity = ctx.Cavities.Single(b => b.Name == "2");
            Assert.Equal((CavityStatus.Broken, device.ID), (cavity.Status, cavity.ProductID));
            Assert.Equal(CavityStatus.Broken, ctx.CavityProducts.Single().Status);
            Assert.Null(doors.requestDoor((int)ProductFamily.RF));
        }

        [Fact]
        public void DoorWhoseReadsFailFiveTimesEndsInError()
        {
            var doors = Doors();
            var output = Watch();
            using var pty = new PtyPair();
            using var far = StartHal(pty);

            var door = doors.getDoor("3");
            door.open();
            Board.AnswerLockerRequest(far, 0);
            Board.AnswerLockerRequest(far, 1);
            Assert.True(output.Shows("Signal Parcel.doorOpened()"));

            // The board answers no more. Its 2 s poll is shortened so five timed-out reads take
            // seconds.
            var timer = typeof(LockerDoor).GetField("doorTimer", BindingFlags.NonPublic | BindingFlags.Instance)!;
            while (timer.GetValue(door) is null) Thread.Sleep(10);
            ((System.Timers.Timer)timer.GetValue(door)!).Interval = 200;
            Assert.True(output.Shows("Signal Parcel.doorError()"));
            Assert.False(output.Shows("Signal Parcel.doorClosed()", 0));
            // The reads still on their way time out before the door is opened again.
            Thread.Sleep(2000);
            // Request lines from the failed polls are dropped, so the answers below meet the new
            // opening's requests.
            far.DiscardInBuffer();

            // A new opening counts its own failures: one failed read is no error.
            output = Watch();
            door.open();
            Board.AnswerLockerRequest(far, 0);
            Board.AnswerLockerRequest(far, 1);
            // This poll is read and left unanswered, giving one failed read before the door reads
            // closed.
            far.ReadLine();
            Board.AnswerLockerRequest(far, 0);
            Assert.True(output.Shows("Signal Parcel.doorClosed()"));
            Assert.False(output.Shows("Signal Parcel.doorError()", 0));
        }

        [Fact]
        public void DoorOpenedAgainIsPolledByItsLastOpeningOnly()
        {
            var doors = Doors();
            var output = Watch();
            using var pty = new PtyPair();
            using var far = StartHal(pty);

            var door = doors.getDoor("2");
            var timer = typeof(LockerDoor).GetField("doorTimer", BindingFlags.NonPublic | BindingFlags.Instance)!;
            // The door is opened twice. Each time the loop waits until doorTimer exists before
            // moving on.
            for (int i = 0; i < 2; i++)
            {
                door.open();
                Board.AnswerLockerRequest(far, 0);
                Board.AnswerLockerRequest(far, 1);
                while (timer.GetValue(door) is null) Thread.Sleep(10);
            }
            // A single closed answer ends the polling, so no read from the first opening is left
            // running.
            Board.AnswerLockerRequest(far, 0);
            Assert.True(output.Shows("Signal Parcel.doorClosed()"));
            // Once closed, the door is read no more.
            far.ReadTimeout = 3000;
            // Once polling has stopped, no request line reaches the far end within three seconds.
            Assert.Throws<TimeoutException>(() => far.ReadLine());
        }
    }
}
