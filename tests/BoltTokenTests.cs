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

        [Theory]
        [InlineData(63, 31, 63, 31)]
        [InlineData(64, 32, 0, 0)]
        [InlineData(70, 37, 6, 5)]
        public void UserTokenKeepsNamesAndUidAndCutsSkinTo6BitsAndIdTo5(int skinId, int userId, int readSkinId, int readUserId)
        {
            var sent = new UserToken("Игрок", skinId, userId, "uid-42");
            sent.SetCensoredName("***");

            var read = Carry(sent);

            Assert.Equal("***", read.CensoredName);
            Assert.Equal("Игрок", read.UserName);
            Assert.Equal("uid-42", read.UserUID);
            Assert.Equal(readSkinId, read.SkinId);
            Assert.Equal(readUserId, read.UserId);
        }

        [Theory]
        [InlineData(true, "1.4.2")]
        [InlineData(false, "")]
        [InlineData(true, "1.4.2-beta-build-long")]
        public void ServerRoomTokenKeepsOpenFlagAndWholeVersion(bool isOpen, string version)
        {
            var read = Carry(new ServerRoomToken(isOpen, version));

            Assert.Equal(isOpen, read.IsOpen);
            Assert.Equal(version, read.Version);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(-5)]
        [InlineData(int.MaxValue)]
        public void PlayerBodyTokenKeepsTheWholeUserId(int userId)
        {
            Assert.Equal(userId, Carry(new PlayerBodyToken(userId)).UserId);
        }

        [Fact]
        public void FoodInitProtocolTokenKeepsItsFourIntsInOrder()
        {
            var read = Carry(new FoodInitProtocolToken { angle = 270, shift = -13, bakedFoodIndex = 5, bakedBitMaskIndex = int.MinValue });

            Assert.Equal(270, read.angle);
            Assert.Equal(-13, read.shift);
            Assert.Equal(5, read.bakedFoodIndex);
            Assert.Equal(int.MinValue, read.bakedBitMaskIndex);
        }

        [Theory]
        [InlineData((int)DisconnectionStatus.SkinNotAvailable, (int)DisconnectionStatus.SkinNotAvailable)]
        [InlineData((int)DisconnectionStatus.ConnectionInterrupted, (int)DisconnectionStatus.ConnectionInterrupted)]
        [InlineData(8, 0)]
        [InlineData(-1, 7)]
        public void GameDisconnectionTokenCutsTheStatusTo3UnsignedBits(int statusCode, int readStatusCode)
        {
            Assert.Equal(readStatusCode, Carry(new GameDisconnectionToken(statusCode)).StatusCode);
        }
    }
}
