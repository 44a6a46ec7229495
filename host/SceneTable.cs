/*
 * Maps each scene name in SceneManager.Builders to a builder that calls Root with an object name
 * and its component types, or to a scene class's own Build method. Install must run before any
 * scene is built from this table.
 */
using UnityEngine.SceneManagement;
using static Host.Build;

namespace Host
{
    /// <summary>The scene table: which objects, with which components, each scene holds.</summary>
    public static class SceneTable
    {
        public static void Install()
        {
            // Clearing first drops builders that an earlier Install or other code left under names
            // this table no longer lists.
            SceneManager.Builders.Clear();
            SceneManager.Builders[Game.FirstScene] = () => Root("StartScene", typeof(StartScene));
            SceneManager.Builders["1.Loading"] = Loading;
            SceneManager.Builders["2.Home"] = HomeScene.Build;
            SceneManager.Builders["3.Map"] = MapScene.Build;
            SceneManager.Builders["4.GamePlay"] = GamePlayScene.Build;
            SceneManager.Builders["5.Story"] = () => Root("UITutorial", typeof(UITutorialHandle));
        }

        static void Loading()
        {
            // These four components sit together on one object.
            Root("GameManager", typeof(GameManager), typeof(NetworkManager), typeof(APIController), typeof(SDKManager));
            Root("AdsManager", typeof(AdsManager));
            Root("GameAnalys", typeof(GameAnalys));
            Root("SoundManager", typeof(SoundManager));
            Root("StoreManager", typeof(StoreManager));
            Root("SceneLoadingHandle", typeof(SceneLoadingHandle));
            Root("SocialManager", typeof(SocialManager));
            Root("UILoading", typeof(UILoadingHandle));
        }
    }
}
