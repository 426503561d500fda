using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class BufferTests
    {
        private static Buffer NewBuffer(long from, long to)
        {
            var buffer = new Buffer();
            buffer.AddChannel(1);
            buffer.Tick = 10;
            buffer.ResizeBuffer(from, to);
            return buffer;
        }

        [Fact]
        public void NewTickReallocatesTheWindow()
        {
            var buffer = NewBuffer(100, 1100);
            buffer.AddData(1, 100, new[] { 5, 6 });
            Buffer.NeedUpdateEventArgs asked = null;
            buffer.EvtNeedUpdate += (sender, e) => asked = e;

            buffer.Tick = 5;
            Assert.Equal(200, buffer.Get(1).Length);
            Assert.Equal(0, buffer.Get(1, 105));
            Assert.Equal(100, asked.From);
            Assert.Equal(1100, asked.To);

            buffer.AddData(1, 100, new[] { 5, 6 });
            buffer.Tick = 20;
            Assert.Equal(50, buffer.Get(1).Length);
            Assert.Equal(0, buffer.Get(1, 100));
        }

        [Fact]
        public void RangeMinMaxReachTheLastSlot()
        {
            var buffer = NewBuffer(0, 1000);
            buffer.AddData(1, 0, new[] { -3 });
            buffer.AddData(1, 990, new[] { 9 });

            Assert.Equal(-3, buffer.Min(1, 0, 1000));
            Assert.Equal(9, buffer.Max(1, 0, 1000));
            Assert.Equal(-3, buffer.Min(0, 1000));
            Assert.Equal(9, buffer.Max(0, 1000));
        }
    }
}
