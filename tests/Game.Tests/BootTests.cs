using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void StartSceneLoadsTheLoadingScene()
        {
            Play.Start();
            Assert.Equal(Host.Game.FirstScene, Play.Scene);
            Play.Do("call StartScene.loadSceneLoading");
            Assert.Equal("1.Loading", Play.Scene);
        }
    }
}
