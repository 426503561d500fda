/*
 * Tests the ok and fail factories of ResultTuple, and how AddFailMessage turns an ok result into a
 * failure.
 */
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class ResultTupleTests
    {
        [Fact]
        public void CreatesOkAndFailResults()
        {
            Assert.True(ResultTuple.CreateOkTuple().IsOK());
            var fail = ResultTuple.CreateFailTuple("no disk");
            Assert.False(fail.IsOK());
            Assert.Equal("no disk", fail.Message);
        }

        [Fact]
        public void AddFailMessageTurnsOkIntoFailure()
        {
            var result = ResultTuple.CreateOkTuple();
            result.AddFailMessage("first");
            result.AddFailMessage("second");

            Assert.False(result.IsOK());
            // Each message is added after a newline, so the text begins with a newline and the
            // messages are separated by newlines.
            Assert.Equal("\nfirst\nsecond", result.Message);
        }
    }
}
