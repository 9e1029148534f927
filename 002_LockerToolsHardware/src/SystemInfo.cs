using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Manage device information
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// Get CPU Model
        /// </summary>
        public string CPUModel { get; private set; }

        /// <summary>
        /// Get cpu hardware
        /// </summary>
        public string CPUHardware { get; private set; }

        /// <summary>
        /// Get cpu serial. Should be unique
        /// </summary>
        public string CPUSerial { get; private set; }

        /// <summary>
        /// Get Linux "MachineID"
        /// </summary>
        public string LinuxMachineID { get; private set; }

        /// <summary>
        /// Get Unique Serial code
        /// Priority to cpu serial
        /// If not found, use Linux machine ID
        /// </summary>
        public string SerialCode { get; private set; }

        /// <summary>
        /// Capture ram capacity
        /// </summary>
        public double RAMCapacity { get; private set; }

        /// <summary>
        /// Constructor
        /// Read all values and store in properties
        /// </summary>
        public SystemInfo()
        {
            //Get OS Type
            //If its Linux proceed reaing
            if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                //Read CPU information
                try
                {
                    // ARM boards list Hardware and Serial lines here that x86 does not; missing
                    // lines leave the property null.
                    string[] values = File.ReadAllLines("/proc/cpuinfo");
                    // A later line with the same key overwrites an earlier one, so with several
                    // CPUs the last one wins.
                    foreach (string line in values)
                    {
                        //Empty information
                        if (string.IsNullOrEmpty(line))
                        {
                            continue;
                        }
                        // Only the first colon is meaningful; a value that contains colons is cut
                        // at the second.
                        string[] parts = line.Split(":");
                        //Wrong line formatting
                        if (parts.Count() < 2)
                        {
                            // Lines without a colon are skipped instead of failing the whole read.
                            continue;
                        }
                        //Get CPU Model
                        if (parts[0].StartsWith("model name"))
                        {
                            // StartsWith is used because the key is padded with tabs before the
                            // colon.
                            CPUModel = parts[1].Trim();
                        }
                        //Get Hardware Model
                        if (parts[0].StartsWith("Hardware"))
                        {
                            CPUHardware = parts[1].Trim();
                        }
                        //Get Serial
                        if (parts[0].StartsWith("Serial"))
                        {
                            CPUSerial = parts[1].Trim();
                        }
                    }
                }
                catch(Exception e)
                {
                    // A read failure leaves the CPU properties unset and the serial falls back to
                    // the machine id.
                    Locker.Tools.Tools.Debug.Error("Error: "+e.Message);
                    if(e.InnerException != null)
                    {
                        Locker.Tools.Tools.Debug.Error("Inner Exception: "+e.InnerException.Message);
                    }
                }
                // Reading Machine id
                try
                {
                // The file ends with a newline, which Trim removes so the id is comparable.
                string value = File.ReadAllText("/etc/machine-id");
                LinuxMachineID = value.Trim();
                }
                catch(Exception e)
                {
                    Locker.Tools.Tools.Debug.Error("Error: "+e.Message);
                    if(e.InnerException != null)
                    {
                        Locker.Tools.Tools.Debug.Error("Inner Exception: "+e.InnerException.Message);
                    }
                }
                //Reading memory information
                try
                {
                    // A read failure leaves RAMCapacity at zero.
                    string[] values = File.ReadAllLines("/proc/meminfo");
                    foreach (string line in values)
                    {
                        //Empty information
                        if (string.IsNullOrEmpty(line))
                        {
                            continue;
                        }
                        string[] parts = line.Split(":");
                        //Wrong line formatting
                        if (parts.Count() < 2)
                        {
                            // Lines without a colon are skipped.
                            continue;
                        }
                        //Get Memory Total
                        if (parts[0].StartsWith("MemTotal"))
                        {
                            // The value is in kB, so dividing by 1024 gives MB; "MemTotal: 2048000
                            // kB" gives 2000. Parsing uses the current culture.
                            RAMCapacity = double.Parse(parts[1].Trim().Split(" ")[0]) / 1024;
                        }
                    }
                }
                catch(Exception e)
                {
                    Locker.Tools.Tools.Debug.Error("Error: "+e.Message);
                    if(e.InnerException != null)
                    {
                        Locker.Tools.Tools.Debug.Error("Inner Exception: "+e.InnerException.Message);
                    }
                }
                //Create Unique Code
                if (!string.IsNullOrEmpty(CPUHardware) && !string.IsNullOrEmpty(CPUSerial) && CPUHardware.StartsWith("BCM2"))
                {
                    // The CPU serial is used only on hardware whose name starts with "BCM2";
                    // elsewhere it is not trusted as a unique id.
                    SerialCode = CPUSerial;
                }else if (!string.IsNullOrEmpty(LinuxMachineID))
                {
                    // The prefix keeps machine-id codes apart from CPU serials.
                    SerialCode = "LMId:"+LinuxMachineID;
                }
                // When neither id is found, SerialCode stays null on Linux.
                Locker.Tools.Tools.Debug.Log("SystemInfo: " + ToString());
            }else {
                // Off Linux the host name is used, which need not be unique.
                SerialCode = Environment.MachineName;
            }
        }

        /// <summary>
        /// Transform properties to a string content
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            Type t = GetType();
            // Reflection lists every public property, so new properties appear in the output
            // automatically.
            var p = t.GetProperties();
            StringBuilder sb = new StringBuilder();
            // Null values print as empty, and the result ends with a space.
            foreach (var info in p)
                sb.AppendFormat("{0}={1} ", info.Name, info.GetValue(this));
            return sb.ToString();
        }
    }
}
