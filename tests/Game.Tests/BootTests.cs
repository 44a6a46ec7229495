/*
 * Drives the game from its first scene through the scenes a player passes, using the script
 * commands given to Play.Do, and checks the loaded scene name after each step. Play.Start begins a
 * fresh run. keepSave: true keeps what the earlier run saved, so a first start leads to Story and
 * a later start leads to Home.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>From the start through every scene, as a player goes.</summary>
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

        [Fact]
        public void AFirstStartShowsTheStoryThenTheMapAndTheNextStartGoesHome()
        {
            Play.Start();
            // Going from the loading scene to Story takes two seconds of waiting, as the later
            // starts here expect too.
            Play.Do("call StartScene.loadSceneLoading", "wait 2");
            Assert.Equal("5.Story", Play.Scene);
            Play.Do("tap btnOK", "wait 2");
            Assert.Equal("3.Map", Play.Scene);

            Play.Start(keepSave: true);
            Play.Do("call StartScene.loadSceneLoading", "wait 2");
            Assert.Equal("2.Home", Play.Scene);
        }

        [Fact]
        public void HomeToMapToGamePlayAndBack()
        {
            Play.Start();
            // Marking the story as seen sends this first start straight to Home instead of Story.
            PlayerPrefs.SetInt("Story", 1);
            Play.Do("call StartScene.loadSceneLoading", "wait 2");
            Assert.Equal("2.Home", Play.Scene);
            Play.Do("call UIHomeHandle.OnClickPlay", "wait 2");
            Assert.Equal("3.Map", Play.Scene);
            // The level button opens the start panel, and btnStart loads GamePlay, which is given
            // three seconds.
            Play.Do("tap Map1Level1", "wait 2", "tap btnStart", "wait 3");
            Assert.Equal("4.GamePlay", Play.Scene);
            Play.Do("tap btnPause", "wait 1", "tap btnExit", "wait 2");
            Assert.Equal("3.Map", Play.Scene);
        }
    }
}
