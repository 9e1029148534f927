/*
 * Tests the serial protocol layer: how frames are written as text and parsed back, and how the
 * reader, sender and command processor behave on a pseudo-terminal whose far end stands for the
 * board. Sub builds module sub-frames with a valid CRC, both for the parsing tests and for
 * hand-made board answers. Processor opens the near end and starts a CommandProcessor's reader.
 * The peripheral tests then call Light, PresenceSensor and Cavity, which get their answers through
 * that processor without being handed it. The scanner test covers code terminators and the
 * five-second gap between codes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Locker.Tools.Hardware;
using Locker.Tools.Hardware.Frames;
using Locker.Tools.Hardware.Frames.Request;
using Locker.Tools.Hardware.Frames.Request.Modbus;
using Locker.Tools.Hardware.Frames.Response.Modbus;
using Locker.Tools.Hardware.Model;
using Lock = Locker.Tools.Hardware.Model.Lock;
using Xunit;

namespace Locker.Tools.Tests
{
    public class SerialFrameTests
    {
        // A module sub-frame as hex, its CRC appended low byte first.
        internal static string Sub(params byte[] bytes)
        {
            // CRCCalculate runs over the data bytes only. Its 16-bit result is then appended as
            // two bytes, low byte first, and the whole array is turned into hex text.
            var crc = SmartLockerProtocolFrame.CRCCalculate(bytes);
            return SmartLockerProtocolFrame.ByteArrayToString(bytes.Append((byte)(crc & 0xFF)).Append((byte)(crc >> 8)).ToArray());
        }

        [Fact]
        public void LockerRequestIsHeaderThenPayloadWithCrcLowByteFirst()
        {
            var request = new WriteLockRequest(1, 2, 3, LockType.UnlockTimeout, 100);
            // The header holds type 20 and the request's own sequence number. The payload is the
            // request's bytes in hex with the CRC last, low byte first.
            Assert.Equal($"$0,20,{request.SequenceNumber},0164000102200303648271#", request.GetFrame());
        }

        [Fact]
        public void ResponseFrameNeedsEightBytesAndItsCrc()
        {
            // Five data bytes plus a CRC are too few, so the result is null.
            Assert.Null(ResponseFrame.ConvertFrame(Sub(1, 100, 0, 1, 2)));
            var good = Sub(1, 100, 0, 1, 2, 0x30, 1);
            // The first 14 hex characters are the seven data bytes of the frame ending in 1. The
            // rest is the CRC of the frame ending in 0, so the CRC does not check and the result
            // is null.
            Assert.Null(ResponseFrame.ConvertFrame(good.Substring(0, 14) + Sub(1, 100, 0, 1, 2, 0x30, 0).Substring(14)));
            var door = Assert.IsType<ReadDoorResponse>(ResponseFrame.ConvertFrame(good));
            // SecondLevelAddress 2 comes from the fifth byte, and the final data byte 1 reads as
            // Status true.
            Assert.Equal((1, 2, true), (door.FirstLevelAddress, door.SecondLevelAddress, door.Status));
        }

        [Theory]
        [InlineData(0x20, typeof(WriteLockResponse))]
        [InlineData(0x30, typeof(ReadDoorResponse))]
        [InlineData(0x50, typeof(ClearLEDStripResponse))]
        [InlineData(0x51, typeof(WriteLEDStripResponse))]
        [InlineData(0x60, typeof(ReadPresenceSensorResponse))]
        [InlineData(0x31, typeof(ResponseFrame))]
        public void ResponseFrameIsTypedByItsSixthByte(byte tof, Type type)
        {
            // The sixth byte selects the subclass. 0x31 has none, so it still yields a plain
            // ResponseFrame carrying that TOF.
            var frame = ResponseFrame.ConvertFrame(Sub(1, 100, 0, 1, 1, tof, 0));
            Assert.Equal((type, (LockerTypeOfFrame)tof), (frame.GetType(), frame.TOF));
        }

        [Fact]
        public void EventDecodesRs232HexAndKeepsOtherPayloadsRaw()
        {
            // For a type 99 event, ConvertFrame returns the inner frame itself, which keeps the
            // event's sequence number 7. The test expects the hex payload to give CardID 1A0000FF.
            var card = SerialFrame.ConvertFrame("0,99,7,15,31,3141303030304646,30".Split(','));
            Assert.Equal(("1A0000FF", 7), (Assert.IsType<RS232FrameResponse>(card).CardID, card.SequenceNumber));
            // An inner type 20 payload stays a SmartLockerProtocolFrameResponse, with its
            // sub-frame parsed into ResponseFrame.
            var answer = SerialFrame.ConvertFrame(("0,99,7,20," + Sub(1, 100, 0, 1, 1, 0x30, 1)).Split(','));
            Assert.IsType<ReadDoorResponse>(Assert.IsType<SmartLockerProtocolFrameResponse>(answer).ResponseFrame);
        }

        [Theory]
        [InlineData("1", typeof(SetFrameResponse))]
        [InlineData("2", typeof(GetFrameResponse))]
        [InlineData("15", typeof(RS232FrameResponse))]
        [InlineData("20", typeof(SmartLockerProtocolFrameResponse))]
        [InlineData("99", typeof(AsyncEventHexFrameResponse))]
        [InlineData("100", typeof(AsyncEventFrameResponse))]
        [InlineData("3", typeof(SerialFrame))]
        public void ExtendedFrameIsTypedByItsTypeField(string type, Type expected)
        {
            // The second field picks the type, and 3 has no subclass, so it gives a plain
            // SerialFrame. Unlike ConvertFrame, GetExtendedFrame keeps events wrapped. A single
            // field is too few and gives null.
            Assert.Equal(expected, SerialFrame.GetExtendedFrame(new[] { "0", type, "5", "0", "41" }).GetType());
            Assert.Null(SerialFrame.GetExtendedFrame(new[] { "0" }));
        }

        [Fact]
        public void PlainFramesText()
        {
            // Each text is the frame without its leading $0, and trailing #, with {0} filled by
            // the frame's own sequence number. The expected texts write Read as 1 and Write as 0,
            // and only the write carries the extra value.
            var frames = new Dictionary<SerialFrame, string>
            {
                [new SetFrame(1, 2, 3, 4)] = "1,{0},1,2,3,4",
                [new GetFrame(1, 9, 0)] = "2,{0},1,9,0",
                [new LockerFrame(5, LockerFrame.LockerOp.Read, 2, 1)] = "10,{0},5,1,2,1",
                [new LockerFrame(5, LockerFrame.LockerOp.Write, 2, 1, -2)] = "10,{0},5,0,2,1,-2",
                [new BuzzerFrame(BuzzerFrame.BuzzerType.StartSession)] = "7,{0},3",
                [new RelaysFrame(1, 2, 3)] = "16,{0},1,2,3",
                [new SystemFrame(4, 10)] = "5,{0},4,10",
                [new BoardInfoFrame(1)] = "4,{0},1",
                [new RS232Frame()] = "15,{0}",
            };
            foreach (var (frame, text) in frames)
            {
                Assert.Equal("$0," + string.Format(text, frame.SequenceNumber) + "#", frame.GetFrame());
            }
        }
    }

    public class SerialLinkTests
    {
        internal static CommandProcessor Processor(PtyPair pty)
        {
            // Each call opens its own port on the near end. The reader is started before returning
            // so callers can send at once, and each test stops it when done.
            var port = new SerialPort(pty.Near, 115200);
            port.Open();
            var processor = new CommandProcessor(port);
            processor.StartReader();
            return processor;
        }

        [Fact]
        public void FrameSplitAcrossReadsArrivesWhole()
        {
            using var pty = new PtyPair();
            using var port = new SerialPort(pty.Near, 115200);
            port.Open();
            var frames = new BlockingCollection<SerialFrame>();
            var reader = new SerialReader(port);
            reader.FrameReceived += (s, e) => frames.Add(e.Frame);
            reader.Start();
            using var far = pty.OpenFar();
            // Text before the $ is ignored. The frame is split in the middle of its hex payload,
            // and the pause makes the two halves arrive as separate reads.
            far.Write("noise\r$0,99,3,15,31,3141");
            Thread.Sleep(300);
            far.Write("303030304646,30#");
            Assert.True(frames.TryTake(out var frame, 5000));
            // Through SerialReader, the hex event stays wrapped as AsyncEventHexFrameResponse,
            // with the card frame in InnerFrame.
            Assert.Equal("1A0000FF", ((RS232FrameResponse)((AsyncEventHexFrameResponse)frame).InnerFrame).CardID);
        }

        [Fact]
        public void FrameWhoseWriteTimesOutIsLoggedAsNotSent()
        {
            var log = new Output();
            Console.SetOut(log);
            using var pty = new PtyPair();
            // The megabyte frame written below runs into this 200 ms write timeout.
            using var port = new SerialPort(pty.Near, 115200) { WriteTimeout = 200 };
            port.Open();
            var sender = new SerialSender(port);
            sender.Start();
            // Nobody reads the far end, so a large frame fills the link and its write times out.
            sender.Send(new SerialFrame(new[] { "0", "1", "0", new string('x', 1 << 20) }));
            // Only the start of the frame's text is matched in the log.
            Assert.True(log.Shows("-Error: Frame not sent: $0,1,0,xxx"));
            sender.Stop();
        }

        [Fact]
        public async Task RequestWithoutAnswerGivesNullAfterItsTimeout()
        {
            using var pty = new PtyPair();
            using var far = pty.OpenFar();
            var processor = Processor(pty);
            var watch = Stopwatch.StartNew();
            var pending = processor.SendFrameAsync(new ReadDoorRequest(1, 1, 2));
            // The far end reads the request line but never answers it.
            Assert.StartsWith("$0,20,", far.ReadLine());
            Assert.Null(await pending);
            Assert.InRange(watch.ElapsedMilliseconds, 1000, 3000);
            processor.StopReader();
        }

        [Fact]
        public async Task AnswerIsMatchedToItsRequest()
        {
            using var pty = new PtyPair();
            using var far = pty.OpenFar();
            var processor = Processor(pty);
            var request = new GetFrame(1, (int)GetFrame.GetReg.LockerNumber, 0);
            var pending = processor.SendFrameAsync(request);
            far.ReadLine();
            Board.SendCard(far, "1A0000FF");
            // One line holds two frames: a type 2 answer with the next sequence number and a type
            // 1 answer with the right one. Neither completes the request, and neither does the
            // card event before them, so a match needs both the type and the sequence number.
            far.Write($"$0,2,{request.SequenceNumber + 1},0,9,7#$0,1,{request.SequenceNumber},0#\n");
            Thread.Sleep(200);
            Assert.False(pending.IsCompleted);
            // Type 2 with the request's own sequence number completes the request, and its value 5
            // is read as LockerNumber.
            far.Write($"$0,2,{request.SequenceNumber},0,9,5#\n");
            Assert.Equal(5, Assert.IsType<GetFrameResponse>(await pending).LockerNumber);
            processor.StopReader();
        }

        [Fact]
        public async Task CardReadSentAsAsyncEventIsRaised()
        {
            using var pty = new PtyPair();
            using var far = pty.OpenFar();
            var processor = Processor(pty);
            var card = new TaskCompletionSource<string>();
            processor.TokenReceived += (s, e) => card.TrySetResult(e.Token);
            // A card carried in a type 100 event still raises TokenReceived, as a type 99 event
            // does.
            far.Write("$0,100,0,15,31,3141303030304646,30#\n");
            Assert.Equal("1A0000FF", await card.Task.WaitAsync(TimeSpan.FromSeconds(5)));
            processor.StopReader();
        }
    }

    public class BarcodeScannerTests
    {
        [Fact]
        public void TerminatorsEndACodeAndASecondCodeWithinFiveSecondsIsDropped()
        {
            // Each terminator gets its own scanner and pty, so the three cases never share one
            // five-second gap.
            var ends = new[] { "\r", "\n", "\u0003" };
            var pairs = ends.Select(_ => new PtyPair()).ToArray();
            var tokens = new BlockingCollection<string>();
            foreach (var pty in pairs)
            {
                var scanner = new BarcodeScanner(pty.Near);
                scanner.TokenReceived += (s, e) => tokens.Add(e.Token);
                scanner.Start();
            }
            // The five seconds also run from the scanner's start.
            Thread.Sleep(5100);
            var fars = pairs.Select(p => p.OpenFar()).ToArray();
            for (int i = 0; i < ends.Length; i++)
            {
                // Each write holds noise, an STX, code A, a BEL and the digit, the terminator,
                // then code B. The expected A0, A1 and A2 show that the last STX starts the code,
                // the BEL is dropped, and B, arriving within five seconds, is ignored.
                fars[i].Write($"\u0002x\u0002A\u0007{i}{ends[i]}B{ends[i]}");
            }
            Thread.Sleep(500);
            // Tokens come from three scanners in any order, so they are sorted before comparing.
            Assert.Equal(new[] { "A0", "A1", "A2" }, tokens.OrderBy(t => t));
            Array.ForEach(fars, f => f.Dispose());
            Array.ForEach(pairs, p => p.Dispose());
        }
    }

    public class BoardPeripheralTests
    {
        [Fact]
        public async Task EachAnswerComesBackAsItsResponseType()
        {
            using var pty = new PtyPair();
            using var far = pty.OpenFar();
            var processor = SerialLinkTests.Processor(pty);
            // Each call is started before the board answers. The second argument to
            // AnswerLockerRequest becomes the answer's status, and 1 reads back as true.
            var clear = new Light { Address = "1-1", Channel = 2 }.ClearAsync();
            Board.AnswerLockerRequest(far, 0);
            Assert.IsType<ClearLEDStripResponse>(await clear);
            var light = new Light { Address = "1-1", Channel = 2, End = 9, Red = 255 }.ActivateAsync();
            Board.AnswerLockerRequest(far, 0);
            Assert.IsType<WriteLEDStripResponse>(await light);
            var sensor = new PresenceSensor { Address = "1-1", Channel = 2 }.ReadSensorAsync();
            Board.AnswerLockerRequest(far, 1);
            Assert.True((await sensor).Status);
            // Two locks give two requests, answered in order. The results keep the locks' order,
            // so answers 1 then 0 read as true, false.
            var cavity = new Cavity { Locks = new() { new Lock { Address = "1-1", Channel = 1 }, new Lock { Address = "1-2", Channel = 2 } } };
            var open = cavity.OpenAsync();
            Board.AnswerLockerRequest(far, 0);
            Board.AnswerLockerRequest(far, 0);
            Assert.All(await open, r => Assert.IsType<WriteLockResponse>(r));
            var doors = cavity.GetDoorAsync();
            Board.AnswerLockerRequest(far, 1);
            Board.AnswerLockerRequest(far, 0);
            Assert.Equal(new[] { true, false }, (await doors).Select(d => d.Status));
            processor.StopReader();
        }

        [Fact]
        public async Task AFailedAnswerGivesNull()
        {
            using var pty = new PtyPair();
            using var far = pty.OpenFar();
            var processor = SerialLinkTests.Processor(pty);
            // Both locks share address 1-1 and differ only by channel.
            var cavity = new Cavity { Locks = new() { new Lock { Address = "1-1", Channel = 1 }, new Lock { Address = "1-1", Channel = 2 } } };
            var doors = cavity.GetDoorAsync();
            // The first answer's CRC does not check.
            var fields = far.ReadLine().Trim('$', '#', '\n').Split(',');
            // The answer reuses the request's sequence number from its third field. Its last two
            // hex characters, the CRC's high byte, are replaced with 00, so the CRC fails.
            far.Write($"$0,99,{fields[2]},20,{SerialFrameTests.Sub(1, 100, 0, 1, 1, 0x30, 1)[..^2]}00#\n");
            Board.AnswerLockerRequest(far, 1);
            var result = await doors;
            // The failed answer yields null for the first lock, while the second lock's answer
            // still arrives.
            Assert.Null(result[0]);
            Assert.True(result[1].Status);
            processor.StopReader();
        }
    }
}
