/*
 * Tests Buffer, which keeps one int array per channel over a time window set by ResizeBuffer, cut
 * into slots of Tick units. The tests cover the events that ask for data and report filled
 * channels, and where AddData puts samples by time. They also cover min and max tracking,
 * shrinking to an inner window, clearing, removal and reallocation when Tick changes.
 */
using System.Collections.Generic;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class BufferTests
    {
        /// <summary>
        /// A window from-to with Tick 10 gives (to - from) / 10 slots for channel 1, for example 10
        /// slots for 0 to 100.
        /// </summary>
        private static Buffer NewBuffer(long from, long to)
        {
            var buffer = new Buffer();
            buffer.AddChannel(1);
            buffer.Tick = 10;
            buffer.ResizeBuffer(from, to);
            return buffer;
        }

        [Fact]
        public void ResizeAsksForTheWindowAndAddDataFillsIt()
        {
            var buffer = new Buffer();
            buffer.AddChannel(1);
            buffer.AddChannel(2);
            buffer.Tick = 10;
            Buffer.NeedUpdateEventArgs asked = null;
            buffer.EvtNeedUpdate += (sender, e) => asked = e;
            // Resizing to 1000 to 1100 raises EvtNeedUpdate with exactly that range, so the data
            // source knows what to fill.
            buffer.ResizeBuffer(1000, 1100);
            Assert.Equal(1000, asked.From);
            Assert.Equal(1100, asked.To);

            // Channel 1 samples start at 1000 and fill slots 0 to 2. The single channel 2 sample
            // at 1020 lands in slot (1020 - 1000) / 10 = 2.
            buffer.AddData(1, 1000, new[] { 4, -2, 7 });
            buffer.AddData(2, 1020, new[] { 9 });
            Assert.Equal(new[] { 4, -2, 7, 0, 0, 0, 0, 0, 0, 0 }, buffer.Get(1));
            // Time 1015 falls in slot 1, which holds -2.
            Assert.Equal(-2, buffer.Get(1, 1015));
            Assert.Equal(new Dictionary<int, int> { { 1, 7 }, { 2, 9 } }, buffer.Get(1020L));
            // Channel 3 was never added, so the result leaves it out and does not show a default
            // value.
            Assert.Equal(new Dictionary<int, int> { { 2, 9 } }, buffer.Get(new List<int> { 2, 3 }, 1020));
            Assert.Equal(-2, buffer.Min(1));
            Assert.Equal(7, buffer.Max(1));
            // Without a channel argument, Min and Max span all channels: -2 comes from channel 1
            // and 9 from channel 2.
            Assert.Equal(-2, buffer.Min());
            Assert.Equal(9, buffer.Max());
        }

        [Fact]
        public void WritingTheLastSlotFinishesTheChannel()
        {
            var buffer = NewBuffer(0, 100);
            buffer.AddChannel(2);
            int channelsFinished = 0;
            int updatesFinished = 0;
            buffer.EvtChUpdateFinished += (sender, e) => channelsFinished++;
            buffer.EvtUpdateFinished += (sender, e) => updatesFinished++;

            // Five zeros fill slots 0 to 4 and do not reach the last slot, so no channel finishes.
            buffer.AddData(1, 0, new int[5]);
            Assert.Equal(0, channelsFinished);
            // Eight samples from time 50 would cover slots 5 to 12, but only slots up to 9 exist.
            // Slot 9 gets 5, and because it is the last slot, channel 1 finishes.
            buffer.AddData(1, 50, new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.Equal(5, buffer.Get(1)[9]);
            Assert.Equal(1, channelsFinished);
            Assert.Equal(0, updatesFinished);
            // Channel 2 fills its last slot at time 90, and with both channels finished,
            // EvtUpdateFinished fires once.
            buffer.AddData(2, 90, new[] { 1 });
            Assert.Equal(2, channelsFinished);
            Assert.Equal(1, updatesFinished);
        }

        [Fact]
        public void InnerWindowKeepsItsSamples()
        {
            var buffer = NewBuffer(0, 100);
            buffer.AddData(1, 0, new[] { 9, 1, 2, 3, -5 });
            bool asked = false;
            buffer.EvtNeedUpdate += (sender, e) => asked = true;

            // The window 10 to 40 lies inside the held 0 to 100, so no data is asked for. Old
            // slots 1 to 3 become slots 0 to 2, and Min and Max now see only those.
            buffer.ResizeBuffer(10, 40);
            Assert.False(asked);
            Assert.Equal(new[] { 1, 2, 3 }, buffer.Get(1));
            Assert.Equal(2, buffer.Get(1, 20));
            Assert.Equal(1, buffer.Min(1));
            Assert.Equal(3, buffer.Max(1));
        }

        [Fact]
        public void IgnoresStrayDataClearsAndRemoves()
        {
            var buffer = NewBuffer(0, 100);
            // Channel 2 does not exist and time 110 is past the window end, so both writes are
            // ignored: no channel is created and channel 1 stays all zeros.
            buffer.AddData(2, 0, new[] { 5 });
            buffer.AddData(1, 110, new[] { 5 });
            Assert.False(buffer.Exist(2));
            Assert.Equal(new int[10], buffer.Get(1));

            buffer.AddData(1, 0, new[] { 5 });
            // After Clear, the samples are zero and Min reports int.MaxValue.
            buffer.Clear();
            Assert.Equal(new int[10], buffer.Get(1));
            Assert.Equal(int.MaxValue, buffer.Min(1));

            buffer.Remove(1);
            Assert.False(buffer.Exist(1));
            // Get on a removed channel returns null, not an empty array.
            Assert.Null(buffer.Get(1));
        }

        [Fact]
        public void NewTickReallocatesTheWindow()
        {
            var buffer = NewBuffer(100, 1100);
            buffer.AddData(1, 100, new[] { 5, 6 });
            Buffer.NeedUpdateEventArgs asked = null;
            buffer.EvtNeedUpdate += (sender, e) => asked = e;

            // Halving Tick to 5 doubles the slots for 100 to 1100 from 100 to 200. The old samples
            // are dropped and the whole window is asked for again.
            buffer.Tick = 5;
            Assert.Equal(200, buffer.Get(1).Length);
            Assert.Equal(0, buffer.Get(1, 105));
            Assert.Equal(100, asked.From);
            Assert.Equal(1100, asked.To);

            buffer.AddData(1, 100, new[] { 5, 6 });
            // Tick 20 gives 1000 / 20 = 50 slots, and these are also cleared.
            buffer.Tick = 20;
            Assert.Equal(50, buffer.Get(1).Length);
            Assert.Equal(0, buffer.Get(1, 100));

            var fromZero = NewBuffer(0, 100);
            // A window that starts at 0 is reallocated as well: 100 / 5 = 20 slots.
            fromZero.Tick = 5;
            Assert.Equal(20, fromZero.Get(1).Length);
        }

        [Fact]
        public void RangeMinMaxReachTheLastSlot()
        {
            // The window 0 to 1000 has 100 slots, and time 990 lands in slot 99, the last one.
            var buffer = NewBuffer(0, 1000);
            buffer.AddData(1, 0, new[] { -3 });
            buffer.AddData(1, 990, new[] { 9 });

            // A range that ends at the window end 1000 still includes slot 99, so 9 is found as
            // the maximum.
            Assert.Equal(-3, buffer.Min(1, 0, 1000));
            Assert.Equal(9, buffer.Max(1, 0, 1000));
            Assert.Equal(-3, buffer.Min(0, 1000));
            Assert.Equal(9, buffer.Max(0, 1000));
        }
    }
}
