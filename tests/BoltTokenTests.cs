/*
 * Sends each game token through the simulator after registering its class, then compares what
 * comes back, so the expectations record which fields survive whole and which are cut to a few
 * bits. The UserToken case passes 127 and 63, both all ones in their low bits, so a 6-bit field
 * reads 63 and a 5-bit field reads 31, whichever argument feeds which. A status of -1 cut to 3
 * unsigned bits reads 7.
 */
namespace Tests
{
    /// <summary>The game's tokens as the other peer reads them: written with their Write, read back with their Read.</summary>
    public class BoltTokenTests
    {
        private static T Carry<T>(T token) where T : Bolt.IProtocolToken, new()
        {
            BoltNetwork.RegisterTokenClass<T>();
            return (T)BoltSimulator.Carry(token);
        }

        [Fact]
        public void UserTokenKeepsNamesAndUidAndCutsSkinTo6BitsAndIdTo5()
        {
            var sent = new UserToken("Игрок", 127, 63, "uid-42");
            sent.SetCensoredName("***");

            var read = Carry(sent);

            Assert.Equal("***", read.CensoredName);
            Assert.Equal("Игрок", read.UserName);
            Assert.Equal("uid-42", read.UserUID);
            Assert.Equal(63, read.SkinId);
            Assert.Equal(31, read.UserId);
        }

        [Fact]
        public void ServerRoomTokenKeepsOpenFlagAndWholeVersion()
        {
            var read = Carry(new ServerRoomToken(true, "1.4.2-beta-build-long"));

            Assert.True(read.IsOpen);
            Assert.Equal("1.4.2-beta-build-long", read.Version);
        }

        [Fact]
        public void PlayerBodyTokenKeepsTheWholeUserId()
        {
            Assert.Equal(-5, Carry(new PlayerBodyToken(-5)).UserId);
        }

        [Fact]
        public void FoodInitProtocolTokenKeepsItsFourIntsInOrder()
        {
            // int.MinValue and a negative shift check that the full 32 bits, sign included, come
            // back.
            var read = Carry(new FoodInitProtocolToken { angle = 270, shift = -13, bakedFoodIndex = 5, bakedBitMaskIndex = int.MinValue });

            Assert.Equal(270, read.angle);
            Assert.Equal(-13, read.shift);
            Assert.Equal(5, read.bakedFoodIndex);
            Assert.Equal(int.MinValue, read.bakedBitMaskIndex);
        }

        [Fact]
        public void GameDisconnectionTokenCutsTheStatusTo3UnsignedBits()
        {
            Assert.Equal(7, Carry(new GameDisconnectionToken(-1)).StatusCode);
        }
    }
}
