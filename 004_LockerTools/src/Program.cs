/*
 * Runs a locker kiosk in one of three modes, chosen from the parsed command line. Two modes import
 * users or devices from a semicolon-separated file into the database, then return. The third
 * starts the QML interface: shared static objects are exposed to QML as context properties, a
 * background thread migrates the database and loads doors, and a watchdog thread re-registers the
 * properties if any goes missing. Card tokens from the hardware manager are matched to stored
 * users and passed to the authenticator on the dispatcher thread, and the process exits with the
 * Qt event loop's result. SystemInfo picks a device serial code from several sources in a fixed
 * order, while the remaining classes hold theme values and a flat list model for QML.
 */
using CommandLine;
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Locker.Tools.Tools;
using Microsoft.EntityFrameworkCore;
using Qml.Net;
using Qml.Net.Runtimes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using HALManager = Locker.Tools.Core.HardwareManager;
using Thread = System.Threading.Thread;

namespace Locker.Tools
{
    /// <summary>
    /// Static field initializers run before Main, so every shared object, including SystemInfo with
    /// its file reads, exists before any mode starts. The engine and the watchdog both use these
    /// same instances.
    /// </summary>
    internal class Program
    {
        private static UIThemeSpec appStyle = new UIThemeSpec();
        private static SystemInfo sysInfo = new SystemInfo();
        private static LanguageChooser langChooser = new LanguageChooser();
        private static Authenticator authenticator = new Authenticator();
        private static DoorManager doorManager = new DoorManager();
        private static ProductManager productManager = new ProductManager();
        private static LockerLayoutSpecification lockerSpecs = new LockerLayoutSpecification("layout-spec.json");
        private static Parcel parcel = new Parcel();
        private static DBSettings dbSettings = new DBSettings();

        /// <summary>
        /// Hal and Scanner are set only in the interface path and stay null after an import.
        /// </summary>
        public static HALManager Hal { get; private set; }
        public static Options Options { get; private set; }
        public static BarcodeScanner Scanner { get; private set; }
        public static String[] Args { get; private set; }
        private static void Main(string[] args)
        {
            // The raw arguments are kept because QGuiApplication is built from them later, and the
            // parsed Options object does not carry them.
            Args = args;
            // When parsing fails, only the errors are logged. Main then returns and no mode runs.
            Parser.Default.ParseArguments<Options>(args)
                   .WithParsed(RunOptions)
                   .WithNotParsed(HandleParseError);

        }

        /// <summary>
        /// A device file takes precedence over a user file, and both default to empty strings,
        /// which count as unset. Either import returns without starting the interface. With neither
        /// set, the interface runs until the Qt loop ends, and the process then exits with that
        /// code.
        /// </summary>
        public static void RunOptions(Options opts)
        {


            if (!string.IsNullOrEmpty(opts.DeviceFile))
            {
                ImportDevices(opts.DeviceFile);

            }
            else if (!string.IsNullOrEmpty(opts.UserFile))
            {
                ImportUsers(opts.UserFile);
            }
            else
            {
                // On Arm and Arm64 no Qt runtime is searched for here. On every other architecture
                // Qml.Net must find or fetch one before QGuiApplication is created.
                switch (RuntimeInformation.ProcessArchitecture)
                {
                    case Architecture.Arm64:
                    case Architecture.Arm:
                        break;
                    default:
                        RuntimeManager.DiscoverOrDownloadSuitableQtRuntime();
                        break;
                }
                using var app = new QGuiApplication(Args);
                using var engine = new QQmlApplicationEngine();
                // QML imports these types as module "pt.quabelor" 1.0, and they must be registered
                // before Load.
                Qml.Net.Qml.RegisterType<QmlListModelWrapper>("pt.quabelor", 1, 0);

                // LockerDoor is registered in the same module and version as the list model, so
                // QML can import both with one statement.
                Qml.Net.Qml.RegisterType<Models.LockerDoor>("pt.quabelor", 1, 0);

                // The language list gets a single entry, which is then selected. The entry is
                // appended first, so the chosen name is already in the list.
                langChooser.languages.append("Português");
                langChooser.setLanguage("Português");


                // The watchdog checks and re-sets exactly these eight names. A property added here
                // has to be added to both of its lists as well, or it will not be restored.
                engine.SetContextProperty("lockerSpecs", lockerSpecs);
                engine.SetContextProperty("AppStyle", appStyle);
                engine.SetContextProperty("sysInfo", sysInfo);
                engine.SetContextProperty("authenticator", authenticator);
                engine.SetContextProperty("doorManager", doorManager);
                engine.SetContextProperty("productManager", productManager);
                engine.SetContextProperty("parcelContainer", parcel);
                engine.SetContextProperty("dbSettings", dbSettings);

                // main.qml is loaded only after every context property is set, so its bindings
                // find them on first load.
                engine.Load("QML/main.qml");

                // Database work runs off the UI thread, after the interface has loaded. Migration
                // runs first, then DefaultDB, and only then are doors loaded, so doorManager is
                // visible to QML before its load() has run.
                new Thread(() =>
                {
                    using AppDBContext appdb = new();
                    appdb.Database.Migrate();
                    AppDBContext.DefaultDB(4, false);
                    doorManager.load();
                    Debug.Log("Database is ready");
                }).Start();


                // Watchdog: once a second it has the dispatcher thread check both the static fields
                // and the engine's context properties. If any is missing, all eight are registered
                // again there, with authentication paused around it.
                new Thread(() =>
                {
                    // The loop never ends, and the thread is a foreground thread. It therefore
                    // keeps the process alive after everything else returns, and the program ends
                    // through Environment.Exit.
                    while (true)
                    {
                        // The checks run on the dispatcher thread, which owns the engine.
                        Dispatcher.Run(() =>
                        {
                            // Any failed check sets this flag, so a single re-registration
                            // restores all eight properties, whichever of them were missing.
                            var error = false;

                            // A property counts as missing when its static field is null or when
                            // the engine returns null for its name.
                            if (appStyle is null || engine.GetContextProperty("AppStyle") is null)
                            {
                                error = true;
                                Debug.Error("AppStyle is null");
                            }

                            if (sysInfo is null || engine.GetContextProperty("sysInfo") is null)
                            {
                                error = true;
                                Debug.Error("SystemInfo is null");
                            }

                            if (authenticator is null || engine.GetContextProperty("authenticator") is null)
                            {
                                error = true;
                                Debug.Error("Authenticator is null");
                            }

                            if (doorManager is null || engine.GetContextProperty("doorManager") is null)
                            {
                                error = true;
                                Debug.Error("DoorManager is null");

                            }

                            if (productManager is null || engine.GetContextProperty("productManager") is null)
                            {
                                error = true;
                                Debug.Error("ProductManager is null");
                            }

                            if (lockerSpecs is null || engine.GetContextProperty("lockerSpecs") is null)
                            {
                                error = true;
                                Debug.Error("LockerLayoutSpecification is null");
                            }

                            if (parcel is null || engine.GetContextProperty("parcelContainer") is null)
                            {
                                error = true;
                                Debug.Error("Parcel is null");
                            }

                            if (dbSettings is null || engine.GetContextProperty("dbSettings") is null)
                            {
                                error = true;
                                Debug.Error("DBSettings is null");
                            }

                            if (error)
                            {
                                // The engine handle is logged so repeated failures can be matched
                                // to one engine instance.
                                Debug.Log("Engine: " + engine.Handle);
                                // Authentication is switched off around re-registration and back
                                // on after it. The card handler below consults EnabledAuth before
                                // passing a user on.
                                authenticator.disableAuth();

                                // All eight names are set again, including those that passed their
                                // check.
                                Dispatcher.Run(() =>
                            {
                                engine.SetContextProperty("lockerSpecs", lockerSpecs);
                                engine.SetContextProperty("AppStyle", appStyle);
                                engine.SetContextProperty("sysInfo", sysInfo);
                                engine.SetContextProperty("authenticator", authenticator);
                                engine.SetContextProperty("doorManager", doorManager);
                                engine.SetContextProperty("productManager", productManager);
                                engine.SetContextProperty("parcelContainer", parcel);
                                engine.SetContextProperty("dbSettings", dbSettings);
                            });
                                authenticator.enableAuth();
                            }
                        });

                        // Pauses one second between check rounds.
                        Thread.Sleep(1000);
                    }
                }).Start();

                // The barcode reader uses its own serial port, COM8 by default. It is started
                // before productManager attaches to it.
                Scanner = new BarcodeScanner(opts.SerialReader);
                Scanner.Start();

                productManager.AttachScanner(Scanner);

                // The dispatcher is initialised with the app before the hardware manager starts,
                // and the card handler depends on it.
                Dispatcher.Init(app);

                // The board uses the serial port from the -s option, COM7 by default.
                Hal = new HALManager(opts.SerialPort);

                Hal.TokenReceived += (object? sender, TokenReceivedEventArgs e) =>
                {
                    // The first two characters of the token are kept and its last four are read as
                    // hex and written in decimal, e.g. "1A0000FF" becomes "1A:255". A token
                    // shorter than four characters, or with a non-hex tail, throws here, back to
                    // the board's reader, which logs it. The handler runs on the thread that
                    // raised the event.
                    var card = e.Token.Substring(0, 2) + ':' + int.Parse(e.Token.Substring(e.Token.Length - 4, 4), System.Globalization.NumberStyles.HexNumber);

                    Debug.Log("Card Received: " + e.Token + " -> " + card);

                    using AppDBContext appdb = new();

                    // Tokens are matched on the formatted "XX:decimal" value. ImportUsers stores a
                    // file's card text unchanged apart from trimming, so imported cards must
                    // already be written in that form to be found here.
                    var token = appdb.Tokens.Where(b => b.Value.Equals(card.Trim())).FirstOrDefault();

                    if (token is not null)
                    {
                        // The user is found by token membership. It is null when a stored token
                        // belongs to no user, and in that case authenticatedUser receives null.
                        var user = appdb.Users.Where(b => b.Tokens.Contains(token)).FirstOrDefault();
                        if (authenticator.EnabledAuth)
                        {
                            // Authentication is handed to the dispatcher because this handler runs
                            // on the thread that raised the event, not on the one that owns the
                            // engine.
                            Dispatcher.Run(() =>
                            {
                                Debug.Log("Executing auth...");
                                authenticator.authenticatedUser(user);
                            });
                        }
                        else
                        {
                            Debug.Log("Auth not allowed");
                        }
                    }
                    else
                    {
                        Debug.Log("Card not allowed");
                    }
                };
                // Start is called only after the handler is attached, so no token can be raised
                // before the subscription exists.
                Hal.Start();

                // Exec blocks until the Qt loop quits. The exit is then forced because the
                // watchdog thread never stops.
                var result = app.Exec();
                Debug.Error("App ended with: " + result);
                System.Environment.Exit(result);
            }



        }

        /// <summary>
        /// Each line must have the form name;department;card;type, and every field is trimmed.
        /// Lines with fewer than four fields or an unknown type are skipped, and extra fields are
        /// ignored. For example, "Operator1;Stock;1A:255;Master" creates department Stock if it is
        /// absent, then an RFID token "1A:255", then a Master user linked to both.
        /// </summary>
        private static void ImportUsers(string userFile)
        {
            using AppDBContext appdb = new();
            // The schema is migrated and defaults applied in the same order as the interface path,
            // so an import also works on a fresh database.
            appdb.Database.Migrate();
            AppDBContext.DefaultDB(4, false);
            var lines = System.IO.File.ReadAllLines(userFile);

            foreach (var l in lines)
            {
                var ls = l.Split(";");
                if (ls.Length < 4) continue;

                var user = ls[0].Trim();
                var department = ls[1].Trim();
                var card = ls[2].Trim();
                var type = ls[3].Trim();

                AccessType access;

                // The type must match exactly, with case significant, after trimming. For example,
                // "user" or "master" cause the line to be skipped.
                switch (type)
                {
                    case "User":
                        access = AccessType.Default;
                        break;
                    case "Master":
                        access = AccessType.Master;
                        break;
                    case "Maintenance":
                        access = AccessType.Maintenance;
                        break;
                    default:
                        continue;
                }

                // The card value is matched exactly, with no reformatting.
                Token? tok = appdb.Tokens.Where(b => b.Value.Equals(card)).FirstOrDefault();
                // A row is skipped when any user is already linked to a token with this value.
                if (tok is not null && appdb.Users.Any(b => b.Tokens.Contains(tok)))
                {
                    continue;
                }

                Department? dept = appdb.Department.Where(b => b.Name.Equals(department)).FirstOrDefault();
                // A new department is saved at once so that dept.ID is set before the user row
                // uses it. Later lines naming the same department then find it.
                if (dept is null)
                {
                    dept = new Department()
                    {
                        Name = department
                    };

                    appdb.Department.Add(dept);
                    appdb.SaveChanges();
                }


                // A stored token that no user holds is linked to this user, not stored again.
                var tk = tok ?? new Token
                {
                    Type = TokenType.RFID,
                    Value = card,
                };
                if (tok is null) appdb.Tokens.Add(tk);
                // The token is saved before the user is added. When an existing token is reused,
                // this call has nothing new to write.
                appdb.SaveChanges();

                appdb.Users.Add(new User
                {
                    DepartmentID = dept.ID,
                    Name = user,
                    Tokens = new() { tk },
                    AccessType = access
                });

                // Each row is saved separately, so an exception on a later line leaves earlier
                // rows stored.
                appdb.SaveChanges();
            }
        }

        /// <summary>
        /// Each line must have the form brand;model;serial;type, with fields trimmed. A row is
        /// skipped if it has fewer than four fields, if its serial number already exists, if its
        /// type string is not one of the four listed, or if no stored product type matches it. No
        /// product types are created here.
        /// </summary>
        private static void ImportDevices(string deviceFile)
        {
            using AppDBContext appdb = new();
            appdb.Database.Migrate();
            AppDBContext.DefaultDB(4, false);
            var lines = System.IO.File.ReadAllLines(deviceFile);
            foreach (var l in lines)
            {
                var ls = l.Split(";");
                if (ls.Length < 4) continue;

                var brand = ls[0].Trim();
                var model = ls[1].Trim();
                var serial_number = ls[2].Trim();
                var type = ls[3].Trim();

                // The duplicate check runs before the type is parsed. Each product is saved as
                // soon as it is added, so a serial repeated later in the same file is also
                // skipped.
                if (appdb.Products.Any(b => b.SerialNumber.Equals(serial_number))) continue;

                ProductFamily family;

                switch (type)
                {
                    case "RF Picking":
                        family = ProductFamily.RF;
                        break;
                    case "RF SPE":
                        family = ProductFamily.RF_SPE;
                        break;
                    case "Impressora":
                        family = ProductFamily.PRINTER;
                        break;
                    case "RF Retrátil":
                        family = ProductFamily.RF_RETRACTABLE;
                        break;
                    default:
                        continue;
                }

                // Brand and model are compared after lowering both sides, so "ZEBRA" matches
                // "Zebra", and the family must match as well. Without a match the row is dropped.
                ProductType? productType = appdb.ProductTypes.Where(b => b.Family == family && b.Brand.ToLower().Equals(brand.ToLower()) && b.Model.ToLower().Equals(model.ToLower()))?.FirstOrDefault();
                if (productType is null)
                {
                    continue;
                }

                appdb.Products.Add(new Product()
                {
                    Family = family,
                    SerialNumber = serial_number,
                    TypeID = productType.ID
                });
                appdb.SaveChanges();
            }
        }


        /// <summary>
        /// Each parse error is logged separately. Nothing else runs after them.
        /// </summary>
        private static void HandleParseError(IEnumerable<Error> errs)
        {
            foreach (var e in errs)
            {
                Debug.Error(e.ToString());
            }
        }

    }

    /// <summary>
    /// Every option is optional. Empty import paths mean "start the interface", and the two serial
    /// ports fall back to COM7 and COM8.
    /// </summary>
    public class Options
    {
        [Option('u', "users", Required = false, HelpText = "Import Users",
Default = "")]
        public string UserFile { get; set; }

        [Option('d', "devices", Required = false, HelpText = "Import Devices",
Default = "")]
        public string DeviceFile { get; set; }

        [Option('s', "serial", Required = false, HelpText = "HMI serial port",
Default = "COM7")]
        public string SerialPort { get; set; }

        [Option('r', "reader", Required = false, HelpText = "Barcode serial port",
Default = "COM8")]
        public string SerialReader { get; set; }


        /// <summary>
        /// Every public property is written as Name=value followed by a space, in reflection order.
        /// For example, with the defaults the result contains "SerialPort=COM7 " and "UserFile= ".
        /// </summary>
        public override string ToString()
        {
            Type type = this.GetType();
            var props = type.GetProperties();
            System.Text.StringBuilder sb = new();
            foreach (var prop in props) sb.AppendFormat("{0}={1} ", prop.Name, prop.GetValue(this));
            return sb.ToString();
        }
    }

    /// <summary>
    /// A flat list exposed to QML. append is the way to add items so that sizeChanged is raised.
    /// </summary>
    [Signal("sizeChanged")]
    public class QmlListModelWrapper
    {
        public List<object> items = new List<object>();

        /// <summary>
        /// The parent index is ignored because the list has no children.
        /// </summary>
        public int rowCount(QModelIndex _)
        {
            return items.Count;
        }

        /// <summary>
        /// Returns null for any row at or past the end. Otherwise the index always gets column 1
        /// and no parent, whatever the caller passed.
        /// </summary>
        public QModelIndex? index(int row, int column, ref QModelIndex parent)
        {
            if (row >= items.Count) return null;
            return new QModelIndex(row, 1, null);
        }

        public object data(QModelIndex index, int role)
        {
            // The role is ignored and the whole stored object is returned. A row outside the list
            // makes ElementAt throw.
            return items.ElementAt(index.Row);
        }

        public void append(object item)
        {
            items.Add(item);
            // The signal fires after the item is added, so listeners reading rowCount see the new
            // size.
            this.ActivateSignal("sizeChanged");
        }

    }

    /// <summary>
    /// An immutable row, column and parent triple, built by QmlListModelWrapper.index.
    /// </summary>
    public class QModelIndex
    {
        public int Column { get; }
        public QModelIndex Parent { get; }
        public QModelIndex(int row, int column, QModelIndex parent)
        {
            this.Row = row;
            this.Column = column;
            this.Parent = parent;
        }
        public int Row { get; }
    }

    /// <summary>
    /// Host facts exposed to QML. All values are gathered once, in the constructor.
    /// </summary>
    public class SystemInfo
    {

        [NotifySignal("cpuModelChanged")]
        public string? cpuModelName { get; set; }

        [NotifySignal("qtVersionChanged")]
        public string? qtVersion { get; set; }

        [NotifySignal("versionChanged")]
        public string version { get; set; } = "1.0.0";

        [NotifySignal("ramCapacityChanged")]
        public long ramCapacity { get; set; }

        [NotifySignal("serialCodeChanged")]
        public string serialCode { get; set; }

        [NotifySignal("hostnameChanged")]
        public string hostname { get; set; } = System.Net.Dns.GetHostName();

        private string? cpuinfo_hardware = null;
        private string? cpuinfo_serial = null;
        private string? linux_machine_id = null;
        private string? workdir_serial_code = null;
        /// <summary>
        /// Each source is read in its own try block. A missing or unreadable file is only written
        /// to the console, and its field stays null, so on a host lacking all of them serialCode
        /// falls back to the hostname.
        /// </summary>
        public SystemInfo()
        {
            try
            {
                var lines = System.IO.File.ReadAllLines("/proc/cpuinfo");
                foreach (var l in lines)
                {
                    // Lines are split on every colon and only the first two parts are used, so a
                    // value containing a colon is cut short. When a key appears more than once,
                    // the last value wins.
                    var ls = l.Split(":");
                    if (ls.Length < 2) continue;
                    if (ls[0].StartsWith("model name"))
                    {
                        cpuModelName = ls[1].Trim();
                    }
                    if (ls[0].StartsWith("Hardware"))
                    {
                        cpuinfo_hardware = ls[1].Trim();
                    }
                    if (ls[0].StartsWith("Serial"))
                    {
                        cpuinfo_serial = ls[1].Trim();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            try
            {
                // The prefix records which source produced the serial code.
                linux_machine_id = "LinuxMachineId:" + System.IO.File.ReadAllText("/etc/machine-id").Trim();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            try
            {
                // The path is relative, so it is read from the process working directory. A file
                // found there overrides every other source.
                workdir_serial_code = System.IO.File.ReadAllText("serial_code").Trim();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            try
            {
                var lines = System.IO.File.ReadAllLines("/proc/meminfo");
                foreach (var l in lines)
                {
                    var ls = l.Split(":");
                    if (ls.Length < 2) continue;
                    if (ls[0].StartsWith("MemTotal"))
                    {
                        // MemTotal is given in kB, so the first number is multiplied by 1024 to
                        // get bytes. For example, "MemTotal:  8000000 kB" yields 8192000000.
                        ramCapacity = long.Parse(ls[1].Trim().Split(" ")[0]) * 1024;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            //check workdir
            if (workdir_serial_code != null)
            {
                serialCode = workdir_serial_code;
            }
            //if serial is hardware rpi
            else if (cpuinfo_hardware != null && cpuinfo_serial != null && cpuinfo_hardware.StartsWith("BCM27"))
            {
                serialCode = "RPI:" + cpuinfo_serial;

            }
            else if (linux_machine_id != null)
            {
                serialCode = linux_machine_id;
            }
            else
            {
                serialCode = hostname;
            }

        }
    }

    /// <summary>
    /// Fixed theme values for QML. Each property declares a notify signal, so bindings update if a
    /// value is changed at run time.
    /// </summary>
    public class UIThemeSpec
    {

        [NotifySignal("pickupPrimaryColorChanged")]
        public string pickupPrimaryColor { get; set; } = "#00457C";

        [NotifySignal("pickupSecondaryColorChanged")]
        public string pickupSecondaryColor { get; set; } = "#088FA7";//blue2

        [NotifySignal("pickupTertiaryColorChanged")]
        public string pickupTertiaryColor { get; set; } = "#0B6AF1";//blue3

        [NotifySignal("primaryColorChanged")]
        public string primaryColor { get; set; } = "#00457C";//blue1

        [NotifySignal("primaryInvColorChanged")]
        public string primaryInvColor { get; set; } = "#BB40EB";

        [NotifySignal("secondaryColorChanged")]
        public string secondaryColor { get; set; } = "#43BE13";//secondary - green

        [NotifySignal("tertiaryColorChanged")]
        public string tertiaryColor { get; set; } = "#43BE13";

        [NotifySignal("quaternaryColorChanged")]
        public string quaternaryColor { get; set; } = "#43BE13";

        [NotifySignal("addParcelColorChanged")]
        public string addParcelColor { get; set; } = "#04B852";//green

        [NotifySignal("addParcelInvColorChanged")]
        public string addParcelInvColor { get; set; } = "#FA46AC";//pink

        [NotifySignal("modifyParcelColorChanged")]
        public string modifyParcelColor { get; set; } = "#088FA7";

        [NotifySignal("modifyParcelInvColorChanged")]
        public string modifyParcelInvColor { get; set; } = "#F66F57";//red

        [NotifySignal("housingParcelColorChanged")]
        public string housingParcelColor { get; set; } = "#0B6AF1";

        [NotifySignal("housingParcelInvColorChanged")]
        public string housingParcelInvColor { get; set; } = "#F3940D";

        [NotifySignal("textColorChanged")]
        public string textColor { get; set; } = "white";

        [NotifySignal("buttonShadowColorChanged")]
        public string buttonShadowColor { get; set; } = "#35ffffff";

        [NotifySignal("pageTimeoutIntervalChanged")]
        public int pageTimeoutInterval { get; set; } = 10000;

        [NotifySignal("logoBrandChanged")]
        public string logoBrand { get; set; } = "../Images/Logo_cliente.png";

        [NotifySignal("logoBrandWidthChanged")]
        public int logoBrandWidth { get; set; } = 450;

        [NotifySignal("iconBrandChanged")]
        public string iconBrand { get; set; } = "../Icons/logoquabelor_SmartLocker_IxdaLia.png";

        [NotifySignal("iconBrandWidthChanged")]
        public int iconBrandWidth { get; set; } = 55;

        [NotifySignal("iconBrandTopChanged")]
        public int iconBrandTop { get; set; } = 30;

        [NotifySignal("iconBrandRightChanged")]
        public int iconBrandRight { get; set; } = 30;

        [NotifySignal("logoSmartlockerVisibleChanged")]
        public bool logoSmartlockerVisible { get; set; } = true;

        [NotifySignal("fontFaceChanged")]
        public string fontFace { get; set; } = "Gilroy Light";

        [NotifySignal("fontFaceMonoChanged")]
        public string fontMonoFace { get; set; } = "HyperFont";

        [NotifySignal("fontFaceBoldChanged")]
        public string fontBoldFace { get; set; } = "Gilroy ExtraBold";

        [NotifySignal("sizeChanged")]
        public int size { get; set; } = 1;

    }

}
