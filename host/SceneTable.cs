using UnityEngine.SceneManagement;
using static Host.Build;

namespace Host
{
    /// <summary>The scene table: which objects, with which components, each scene holds (jobs.md §1).</summary>
    public static class SceneTable
    {
        public static void Install()
        {
            SceneManager.Builders.Clear();
            SceneManager.Builders[Game.FirstScene] = () => Root("StartScene", typeof(StartScene));
            SceneManager.Builders["1.Loading"] = Loading;
        }

        static void Loading()
        {
            Root("GameManager", typeof(NetworkManager), typeof(APIController), typeof(SDKManager));
        }
    }
}
