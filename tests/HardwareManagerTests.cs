/*
 * Drives HardwareManager over a pseudo-terminal pair whose far end plays the board. Each request
 * is started, answered by the board in order, and only then awaited. A card the board sends must
 * raise TokenReceived. A port path that cannot be opened makes Start return false.
 */
using System.Threading.Tasks;
using Locker.Tools.Core;
using Xunit;

namespace Locker.Tools.Tests
{
    public class HardwareManagerTests
    {
        [Fact]
        public async Task OpensAndReadsADoorAndRaisesCards()
        {
            using var pty = new PtyPair();
            var hal = new HardwareManager(pty.Near);
            Assert.True(hal.Start());
            using var far = pty.OpenFar();

            // The task starts first so that its request is already on the wire when the board
            // answers.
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
