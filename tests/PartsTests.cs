/*
 * Checks small building blocks against their expected behaviour: integer settings read from
 * locker.db, where the machine serial comes from, the dictionary GetDefault extension, change
 * notification on ObservableItem, and the simulated door timer. The settings test starts from a
 * freshly migrated database. The serial test writes and removes a file in the working directory
 * and reads /etc/machine-id. The simulator test reaches into private fields through reflection so
 * that it does not have to wait out a real timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Locker.Tools.Core;
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Tools;
using Xunit;
using HardwareSystemInfo = Locker.Tools.Hardware.SystemInfo;

namespace Locker.Tools.Tests
{
    public class PartsTests
    {
        [Fact]
        public void GetIntValueGivesTheDefaultForAMissingKeyAndElseTheStoredNumber()
        {
            // Fresh deletes and re-migrates locker.db, so "doors" is absent and the default 7
            // comes back.
            TestDb.Fresh();
            Assert.Equal(7, new DBSettings().getIntValue("doors", 7));
            using (var ctx = new AppDBContext())
            {
                // The value is stored as the text "12", and getIntValue is expected to parse it
                // and prefer it over the default.
                ctx.Settings.Add(new Settings { Key = "doors", Value = "12" });
                ctx.SaveChanges();
            }
            Assert.Equal(12, new DBSettings().getIntValue("doors", 7));
        }

        [Fact]
        public void SerialCodeTakesTheWorkdirFileFirstElseTheMachineId()
        {
            // The leading space and trailing newline are expected to be trimmed away, giving
            // "LOCKER-42".
            File.WriteAllText("serial_code", " LOCKER-42\n");
            try
            {
                Assert.Equal("LOCKER-42", new SystemInfo().serialCode);
            }
            finally
            {
                // Removed in finally so that the machine-id assertions below, and later tests,
                // never see the file even when the first assertion fails.
                File.Delete("serial_code");
            }

            // No "BCM2" hardware line in /proc/cpuinfo here, which would put the CPU serial first.
            var machineId = File.ReadAllText("/etc/machine-id").Trim();
            // The two SystemInfo types build the serial from the same machine id but with
            // different prefixes, "LinuxMachineId:" and "LMId:".
            Assert.Equal("LinuxMachineId:" + machineId, new SystemInfo().serialCode);
            Assert.Equal("LMId:" + machineId, new HardwareSystemInfo().SerialCode);
        }

        [Fact]
        public void GetDefaultStoresTheFallbackForAMissingKey()
        {
            var dict = new Dictionary<string, int> { ["a"] = 1 };
            Assert.Equal(1, dict.GetDefault("a", 5));
            // For a missing key GetDefault returns the fallback and also inserts it, which the
            // next line checks.
            Assert.Equal(5, dict.GetDefault("b", 5));
            Assert.Equal(5, dict["b"]);
        }

        [Fact]
        public void ObservableItemRaisesOnlyWhenTheValueDiffers()
        {
            var item = new ObservableItem<int> { Value = 3 };
            var changes = 0;
            item.PropertyChanged += (sender, e) => changes++;
            // Assigning 3 again, the value already held, must raise nothing.
            item.Value = 3;
            Assert.Equal(0, changes);
            item.Value = 4;
            Assert.Equal(1, changes);
        }

        [Fact]
        public async Task SimulatedDoorClosesOnceItsTimeHasPassed()
        {
            var sim = new HardwareSimulator();
            // Channel 2 of "1-1" was never opened, so it reads false (closed).
            Assert.False(await sim.ReadDoorAsync("1-1", 2));

            await sim.OpenAsync("1-1", 1);
            Assert.True(await sim.ReadDoorAsync("1-1", 1));
            // Even after Start and a 300 ms wait the door still reads open, because its time has
            // not yet run out.
            sim.Start();
            Thread.Sleep(300);
            Assert.True(await sim.ReadDoorAsync("1-1", 1));

            // The door's ten seconds are made to have passed rather than waited for.
            var door = ((IDictionary)typeof(HardwareSimulator).GetField("CavityDict", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(sim)!)["1-1/1"]!;
            // CavityDict keys each door as "cavity/channel", here "1-1/1". Moving its innerDate
            // 10.1 s into the past puts it just beyond ten seconds, and the following 300 ms sleep
            // gives the running simulator time to close it.
            door.GetType().GetField("innerDate", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(door, DateTime.Now.AddSeconds(-10.1));
            Thread.Sleep(300);
            Assert.False(await sim.ReadDoorAsync("1-1", 1));
            sim.Stop();
        }
    }
}
