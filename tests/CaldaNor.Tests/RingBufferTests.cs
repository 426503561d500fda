using System;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class RingBufferTests
    {
        [Fact]
        public void ReadOutsideTheSpanThrows()
        {
            var ring = new RingBuffer<int>();
            ring.Tick = 1000000;
            ring.Write(0, new[] { 7, 8, 9 });

            Assert.Equal(9, ring.Read(2000000));
            Assert.Throws<Exception>(() => ring.Read(3000000));
        }
    }
}
