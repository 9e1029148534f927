/*
 * Runs Program.RunOptions and Main against a fresh locker.db to check the semicolon-separated user
 * and device imports row by row, and that bad command-line options stop everything. It also covers
 * Authenticator: the access flags, the signals it logs to the console, and a live kiosk started on
 * a socat pty pair. A test drives the kiosk by sending card frames from the far end while it
 * watches the captured console output. Program's static fields and the database are shared, so
 * these tests depend on running one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Locker.Tools.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// A temporary file holding the text in UTF-8.
        /// </summary>
        public static string TempFile(string text)
        {
            // GetTempFileName already creates the empty file; WriteAllText replaces its contents.
            var file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void UserImportMapsTypesAndMakesADepartmentOnce()
        {
            TestDb.Fresh();
            // Each row reads name;department;card;type, and "User" is expected to map to
            // AccessType.Default. "Warehouse" appears twice, yet only two departments exist
            // afterwards, so the second row reuses the department made by the first.
            Program.RunOptions(new Options { UserFile = TempFile("Ana;Warehouse;1A:255;User\nRui;Warehouse;1B:4660;Master\nEva;Office;1C:1;Maintenance\n") });

            using var ctx = new AppDBContext();
            // Ordering by ID gives the insertion order, which should match the order of the file's
            // rows.
            var users = ctx.Users.Include(b => b.Tokens).Include(b => b.Department).OrderBy(b => b.ID).ToList();
            Assert.Equal(new[] { "Ana", "Rui", "Eva" }, users.Select(b => b.Name));
            Assert.Equal(new[] { AccessType.Default, AccessType.Master, AccessType.Maintenance }, users.Select(b => b.AccessType));
            Assert.Equal(new[] { "1A:255", "1B:4660", "1C:1" }, users.Select(b => b.Tokens.Single().Value));
            Assert.Equal(new[] { "Warehouse", "Warehouse", "Office" }, users.Select(b => b.Department.Name));
            Assert.Equal(2, ctx.Department.Count());
        }

        [Fact]
        public void UserImportSkipsBadRowsAndACardAlreadyHeldAndLinksAFreeOne()
        {
            TestDb.Fresh();
            using (var db = new AppDBContext())
            {
                db.Tokens.Add(new Token { Type = TokenType.RFID, Value = "1F:1" });
                db.SaveChanges();
            }
            // The header row, the three-field row and the unknown type "Admin" add no user. The
            // repeated Ana and Rui both carry 1A:255, already held by the first Ana, so both are
            // skipped. 1F:1 already exists with no owner, so Eva is linked to it and no second
            // token is made.
            Program.RunOptions(new Options { UserFile = TempFile("name;department;card;type\nShort;Warehouse;1D:1\nBad;Warehouse;1E:1;Admin\n"
                + "Ana;Warehouse;1A:255;User\nAna;Warehouse;1A:255;User\nRui;Warehouse;1A:255;User\nEva;Office;1F:1;User\n") });

            using var ctx = new AppDBContext();
            Assert.Equal(new[] { "Ana", "Eva" }, ctx.Users.OrderBy(b => b.ID).Select(b => b.Name));
            Assert.Equal(new[] { "1A:255", "1F:1" }, ctx.Tokens.OrderBy(b => b.Value).Select(b => b.Value));
            Assert.Equal("Eva", ctx.Users.Single(b => b.Tokens.Any(t => t.Value == "1F:1")).Name);
        }

        [Fact]
        public void DeviceImportMapsTheFourTypeWords()
        {
            TestDb.Fresh();
            using (var ctx = new AppDBContext())
            {
                // One product type per family, all of brand "Zeta", so each import row can only
                // match by model.
                ctx.ProductTypes.AddRange(new ProductType { Family = ProductFamily.RF, Brand = "Zeta", Model = "M1" },
                    new ProductType { Family = ProductFamily.RF_SPE, Brand = "Zeta", Model = "M2" },
                    new ProductType { Family = ProductFamily.PRINTER, Brand = "Zeta", Model = "P1" },
                    new ProductType { Family = ProductFamily.RF_RETRACTABLE, Brand = "Zeta", Model = "M3" });
                ctx.SaveChanges();
            }
            // Rows read brand;model;serial;type word. The four words "RF Picking", "RF SPE",
            // "Impressora" and "RF Retrátil" are expected to give RF, RF_SPE, PRINTER and
            // RF_RETRACTABLE in that order; the accented word relies on the file being written as
            // UTF-8.
            Program.RunOptions(new Options { DeviceFile = TempFile("Zeta;M1;S1;RF Picking\nZeta;M2;S2;RF SPE\nZeta;P1;S3;Impressora\nZeta;M3;S4;RF Retrátil\n") });

            using var db = new AppDBContext();
            var products = db.Products.Include(b => b.Type).OrderBy(b => b.ID).ToList();
            Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, products.Select(b => b.SerialNumber));
            Assert.Equal(new[] { ProductFamily.RF, ProductFamily.RF_SPE, ProductFamily.PRINTER, ProductFamily.RF_RETRACTABLE }, products.Select(b => b.Family));
            Assert.Equal(new[] { "M1", "M2", "P1", "M3" }, products.Select(b => b.Type.Model));
        }

        [Fact]
        public void DeviceImportMatchesTypesIgnoringCaseAndSkipsKnownSerialsAndMissingTypes()
        {
            TestDb.Fresh();
            using (var ctx = new AppDBContext())
            {
                ctx.ProductTypes.Add(new ProductType { Family = ProductFamily.RF, Brand = "Zeta", Model = "MC33" });
                ctx.SaveChanges();
            }
            // "zETA;mc33" still finds Zeta/MC33, the repeated S2 row is skipped, and S3 names
            // model MC99, which no type has, so only S1 and S2 are stored.
            Program.RunOptions(new Options { DeviceFile = TempFile("zETA;mc33;S1;RF Picking\nZeta;MC33;S2;RF Picking\nZeta;MC33;S2;RF Picking\nZeta;MC99;S3;RF Picking\n") });

            using var db = new AppDBContext();
            Assert.Equal(new[] { "S1", "S2" }, db.Products.OrderBy(b => b.ID).Select(b => b.SerialNumber));
        }

        [Fact]
        public void WrongOptionsAreLoggedAndNothingRuns()
        {
            // The database is deleted first so that the final assertion can show that nothing
            // created locker.db.
            using (var ctx = new AppDBContext()) ctx.Database.EnsureDeleted();
            var file = TempFile("Ana;Warehouse;1A:255;User\n");

            var log = new Output();
            Console.SetOut(log);
            // Main is non-public and static, so it is called through reflection. "--bogus" is an
            // unknown option, so parsing fails and the parse error handler logs its name and the
            // error type instead of running the "-u" import.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!
                .Invoke(null, new object[] { new[] { "-u", file, "--bogus" } });
            Assert.Contains("HandleParseError", log.ToString());
            Assert.Contains("UnknownOptionError", log.ToString());
            Assert.False(File.Exists("locker.db"));
        }
    }

    public class AuthenticatorTests
    {
        [Fact]
        public void AccessTypeSetsTheFlagsAndLogoutClearsThem()
        {
            var auth = new Authenticator();
            // Master sets only isMaster, Default sets neither flag, and Maintenance sets both.
            // Each call replaces the flags set by the previous user.
            auth.authenticatedUser(new User { Name = "Rui", AccessType = AccessType.Master });
            Assert.True(auth.isMaster && !auth.isMaintenance);
            auth.authenticatedUser(new User { Name = "Ana", AccessType = AccessType.Default });
            Assert.False(auth.isMaster || auth.isMaintenance);
            auth.authenticatedUser(new User { Name = "Eva", AccessType = AccessType.Maintenance });
            Assert.True(auth.isMaster && auth.isMaintenance);
            auth.logout();
            Assert.False(auth.isMaster || auth.isMaintenance);
        }

        [Fact]
        public void OtherCallsActivateTheirSignalsAndCodesAreRefused()
        {
            var log = new Output();
            Console.SetOut(log);
            var auth = new Authenticator();
            // The parcel code and the maintenance code are both refused here, each logging one
            // authenticationFailed signal, which gives the count of 2 asserted below.
            auth.authenticateParcel("123456");
            auth.authenticateMaintenance("0000");
            auth.requestClientLogin("P1");
            auth.tooManyRetries(30);
            // Splitting on the signal text gives one more piece than there are occurrences, hence
            // the minus one.
            Assert.Equal(2, log.ToString().Split("Signal Authenticator.authenticationFailed()").Length - 1);
            // This prefix would match authenticated and authenticatedUser alike, but not
            // authenticationFailed.
            Assert.DoesNotContain("Signal Authenticator.authenticated", log.ToString());
            Assert.Contains("Signal Authenticator.requestClientLogin(P1)", log.ToString());
            Assert.Contains("Signal Authenticator.tooManyRetries(30)", log.ToString());
        }

        /// <summary>
        /// The kiosk runs in this process on a thread of its own and is left running: its Exec and
        /// watchdog never end.
        /// </summary>
        [Fact]
        public void CardReadWhileAuthIsDisabledIsDropped()
        {
            TestDb.Fresh();
            // Seeds the only user, Ana, with card 1A:255, for the kiosk to recognise later.
            Program.RunOptions(new Options { UserFile = ImportTests.TempFile("Ana;Warehouse;1A:255;User\n") });

            using var pty = new PtyPair();
            var log = new Output();
            Console.SetOut(log);
            // This call never returns, so it runs on a background thread, which does not keep the
            // test process alive.
            new Thread(() => Program.RunOptions(new Options { SerialPort = pty.Near, SerialReader = "/nonexistent/scanner" })) { IsBackground = true }.Start();
            // The first wait allows up to 10 s for the database; the second uses Shows' 5 s
            // default.
            Assert.True(log.Shows("Database is ready", 10000) && log.Shows("SerialReader started"));
            // Program holds its Authenticator in a private static field, read here so the test can
            // switch authentication off and on directly.
            var auth = (Authenticator)typeof(Program).GetField("authenticator", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
            using var far = pty.OpenFar();

            // What the watchdog does while it registers the context properties again.
            auth.disableAuth();
            Board.SendCard(far, "1A0000FF");
            Assert.True(log.Shows("Auth not allowed"));
            Thread.Sleep(300);
            // After 300 ms no authentication has run for the card read while disabled.
            Assert.DoesNotContain("Executing auth", log.ToString());

            auth.enableAuth();
            Board.SendCard(far, "1A0000FF");
            // With authentication enabled again, the same card is expected to authenticate Ana,
            // the one imported user.
            Assert.True(log.Shows("Signal Authenticator.authenticatedUser()"));
        }
    }
}
