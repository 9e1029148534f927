/*
 * Reads locker layout files through LockerLayoutSpecification and checks both a file that parses
 * and one that does not.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Locker.Tools.Tests
{
    public class ViewTests
    {
        [Fact]
        public void ShippedLayoutHoldsTheDefaultDoorsAndAController()
        {
            // Read from the working directory, where the shipped layout file is expected to be.
            var specs = new LockerLayoutSpecification("layout-spec.json");
            Assert.True(specs.valid());

            // lockerSpec is a list of rows of cells, flattened here into one list.
            var cells = specs.specification().lockerSpec.SelectMany(b => b).ToList();
            Assert.Equal(new[] { "1", "2", "3", "4" }, cells.Where(b => !b.isController).Select(b => b.number));
            Assert.Single(cells, b => b.isController);
        }

        [Fact]
        public void LayoutThatDoesNotParseIsInvalidAndHasNoSpecification()
        {
            var file = Path.GetTempFileName();
            // The JSON stops partway through a value, so it cannot parse.
            File.WriteAllText(file, "{ \"lockerSpec\": [ [ { \"number\": ");
            var specs = new LockerLayoutSpecification(file);

            Assert.False(specs.valid());
            Assert.Null(specs.specification());
            File.Delete(file);
        }
    }
}
