namespace Tests
{
    public class BitMathHelperTests
    {
        [Fact]
        public void FoodMaskSurvivesTheSplitIntoTwoIntStateProperties()
        {
            // High bit of the long and sign bit of the low word both set.
            const ulong mask = 0x8000000080000001UL;

            var words = BitMathHelper.LongBitwiseOperations.Long2doubleInt(mask);

            Assert.Equal(mask, BitMathHelper.LongBitwiseOperations.DoubleInt2long(words[0], words[1]));
        }
    }
}
