/*
 * Tests RingBuffer<int> written in blocks stamped with a start time. It checks reads by time after
 * the buffer wraps, exceptions for reads outside the held span, and the span each EvtNewData
 * reports.
 */
using System;
using System.Collections.Generic;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class RingBufferTests
    {
        private const long Second = 1000000;

        [Fact]
        public void WrappedWritesReadBackByTime()
        {
            var ring = new RingBuffer<int> { Tick = Second };
            var spans = new List<(long, long)>();
            ring.EvtNewData += (sender, e) => spans.Add((e.Buffer.NewDataFrom, e.Buffer.NewDataTo));

            for (int n = 0; n < 15; n += 3)
            {
                // Five blocks of three samples write times 0 to 14 seconds, one sample per Tick.
                // The reads show that only 10 to 14 survive, so the older samples were
                // overwritten.
                ring.Write(n * Second, new[] { n, n + 1, n + 2 });
            }

            for (int n = 10; n < 15; n++)
            {
                Assert.Equal(n, ring.Read(n * Second));
            }
            Assert.Throws<Exception>(() => ring.Read(9 * Second));
            // Each event reports the span from the last time of the previous block to the new last
            // time, and the first span starts at 0. So block 0-2 gives (0, 2) and block 3-5 gives
            // (2, 5).
            Assert.Equal((0L, 2 * Second), spans[0]);
            Assert.Equal((2 * Second, 5 * Second), spans[1]);
            Assert.Equal((11 * Second, 14 * Second), spans[4]);
        }

        [Fact]
        public void ReadOutsideTheSpanThrows()
        {
            var ring = new RingBuffer<int> { Tick = Second };
            ring.Write(0, new[] { 7, 8, 9 });

            Assert.Equal(9, ring.Read(2 * Second));
            // The block at 0 holds three samples covering 0 to 2 seconds, so 3 seconds is past the
            // newest data.
            Assert.Throws<Exception>(() => ring.Read(3 * Second));
        }
    }
}
