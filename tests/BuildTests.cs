using System.Linq;
using System.Threading.Tasks;
using Locker.Tools.Core;
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Locker.Tools.Tests
{
    public class DefaultDBTests
    {
        [Fact]
        public void EmptyDatabaseGetsDoorsWithOneLockEach()
        {
            TestDb.Fresh();
            AppDBContext.DefaultDB(4, false);

            using var ctx = new AppDBContext();
            var doors = ctx.Cavities.Include(b => b.Locks).OrderBy(b => b.ID).ToList();
            Assert.Equal(new[] { "1", "2", "3", "4" }, doors.Select(b => b.Name));
            Assert.All(doors, b => Assert.True(b.Status == CavityStatus.Working && b.Type == CavityType.Any && b.ProductID == null));
            Assert.Equal(new[] { 1, 2, 3, 4 }, doors.Select(b => b.Locks.Single().Channel));
            Assert.All(doors, b => Assert.Equal("1-1", b.Locks.Single().Address));
        }

        [Fact]
        public void ExistingCavitiesStayUnlessReset()
        {
            TestDb.Fresh();
            AppDBContext.DefaultDB(2, false);
            AppDBContext.DefaultDB(4, false);
            using (var ctx = new AppDBContext())
            {
                Assert.Equal(2, ctx.Cavities.Count());
            }

            AppDBContext.DefaultDB(3, true);
            using (var ctx = new AppDBContext())
            {
                Assert.Equal(3, ctx.Cavities.Count());
                Assert.Equal(3, ctx.Set<Lock>().Count());
            }
        }
    }

    public class HardwareManagerTests
    {
        [Fact]
        public async Task OpensAndReadsADoorAndRaisesCards()
        {
            using var pty = new PtyPair();
            var hal = new HardwareManager(pty.Near);
            Assert.True(hal.Start());
            using var far = pty.OpenFar();

            var open = hal.OpenAsync("1-1", 2);
            Board.AnswerLockerRequest(far, 0);
            Assert.NotNull(await open);

            var read = hal.ReadDoorAsync("1-1", 2);
            Board.AnswerLockerRequest(far, 1);
            Assert.True(await read);

            var card = new TaskCompletionSource<string>();
            hal.TokenReceived += (sender, e) => card.TrySetResult(e.Token);
            Board.SendCard(far, "1A0000FF");
            Assert.Equal("1A0000FF", await card.Task.WaitAsync(System.TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void PortThatCannotOpenGivesFalse()
        {
            Assert.False(new HardwareManager("/nonexistent/tty").Start());
        }
    }
}
