/*
 * Tests TypeHelper.SizeOf for values, references and types, and checks that a null argument
 * throws.
 */
using System;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class TypeHelperTests
    {
        private struct Pair
        {
            public long First;
            public int Second;
        }

        [Fact]
        public void SizeOfValuesReferencesAndTypes()
        {
            Assert.Equal(4, TypeHelper.SizeOf(1));
            Assert.Equal(8, TypeHelper.SizeOf(1L));
            // A nullable int takes 8 bytes: the value plus its has-value flag, padded.
            Assert.Equal(8, TypeHelper.SizeOf((int?)1));
            // The fields of Pair take 12 bytes, and aligning to the long pads it to 16.
            Assert.Equal(16, TypeHelper.SizeOf(new Pair { First = 1, Second = 2 }));
            // A string counts as a reference, so its size is the size of a pointer.
            Assert.Equal(IntPtr.Size, TypeHelper.SizeOf("text"));
            Assert.Equal(2, TypeHelper.SizeOf(typeof(short)));
        }

        [Fact]
        public void NullArgumentThrows()
        {
            Assert.Throws<ArgumentNullException>(() => TypeHelper.SizeOf((string)null));
            Assert.Throws<ArgumentNullException>(() => TypeHelper.SizeOf((Type)null));
        }
    }
}
