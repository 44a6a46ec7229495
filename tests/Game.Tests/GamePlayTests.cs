using System;
using System.Linq;
using GameSupport;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class GamePlayTests
    {
        readonly ITestOutputHelper output;
        public GamePlayTests(ITestOutputHelper output) { this.output = output; }

        static void StartLevel(MAP_TYPES map, int level)
        {
            Play.Start();
            Play.Do("call StartScene.loadSceneLoading", "wait 1");
            GameManager.Instance.OnCreateModelLevel(map, level);
            GameAnalys.Instance.OnSetData(map, level);
            GameManager.Instance.OnLoadingSceneAsync("4.GamePlay");
            Engine.Run(3f);
        }

        [Fact]
        public void Explore()
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            StartLevel(MAP_TYPES.GRAY_1, 0);
            output.WriteLine("scene " + Play.Scene + " state " + GameManager.Instance.gameState + " t=" + sw.ElapsedMilliseconds);
            for (int i = 0; i < 20; i++)
            {
                Engine.Run(1f);
                var monsters = UnityEngine.Object.FindObjectsOfType<MonsterHandle>();
                output.WriteLine($"{i} state {GameManager.Instance.gameState} hp {PlayerController.Instance.modelPlayer.hp.get()} monsters {monsters.Length} " +
                    string.Join(",", monsters.Select(m => m.modelMonster.name + ":" + m.monsterState + "@" + m.transform.position)));
            }
            output.WriteLine("t=" + sw.ElapsedMilliseconds);
            foreach (string l in Debug.Lines.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).Distinct().Take(20)) output.WriteLine(l);
        }
    }
}
