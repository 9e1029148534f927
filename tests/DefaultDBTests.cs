/*
 * Checks AppDBContext.DefaultDB against a freshly reset test database. On an empty table it seeds
 * the requested number of cavities, each holding exactly one lock. A later call keeps the cavities
 * already there, unless its second argument asks for a reset.
 */
using System.Linq;
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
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
            // Include loads each cavity's Locks so that Single() can be called on them. Ordering
            // by ID lets names and channels be compared as whole sequences.
            var doors = ctx.Cavities.Include(b => b.Locks).OrderBy(b => b.ID).ToList();
            Assert.Equal(new[] { "1", "2", "3", "4" }, doors.Select(b => b.Name));
            Assert.All(doors, b => Assert.True(b.Status == CavityStatus.Working && b.Type == CavityType.Any && b.ProductID == null));
            // Lock channels count up with the door, while every lock shares address 1-1.
            Assert.Equal(new[] { 1, 2, 3, 4 }, doors.Select(b => b.Locks.Single().Channel));
            Assert.All(doors, b => Assert.Equal("1-1", b.Locks.Single().Address));
        }

        [Fact]
        public void ExistingCavitiesStayUnlessReset()
        {
            TestDb.Fresh();
            AppDBContext.DefaultDB(2, false);
            // Two cavities already exist, so this call with 4 adds nothing and the count stays 2.
            // Only the reset call below replaces them, leaving 3 cavities and 3 locks.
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
}
