/*
 * Builds game components on their own, outside the game's scenes, and runs them frame by frame,
 * checking what they show, log, play or open. Objects that must be woken the way a scene wakes
 * them go through Scene, which stores a builder under one fixed scene name and loads it. Time
 * passes only through Engine.Run, Engine.Step or the waits in Play.Do. Results are read back from
 * the engine's recording lists: Debug.Lines, AudioSource.Played and Application.OpenedUrls. The
 * promo tile tests download their images from an ImageServer on a loopback port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels;
using GameSupport;
using Newtonsoft.Json;
using RenleRa.Json.Examples;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The parts of the game that the other jobs' tests do not reach, or that nothing creates:
    /// each is built as a scene would build it and run frame by frame.</summary>
    public class ComponentTests
    {
        /// <summary>Builds a scene of the given objects as the game's scenes are built: blank-filled, then woken.</summary>
        static void Scene(Action build)
        {
            // Every call reuses the same scene name, so this builder replaces the one an earlier
            // test stored. The tests read the objects captured by the builder right after this
            // returns.
            SceneManager.Builders["ComponentTests"] = build;
            SceneManager.Load("ComponentTests");
        }

        static GameObject Ui(string name, params Type[] components)
        {
            // RectTransform is placed ahead of the requested components, so the object always gets
            // a UI transform.
            return new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        }

        /// <summary>
        /// Last throws if nothing has been logged yet, so each use comes after the step that is
        /// expected to log.
        /// </summary>
        static string LastLog { get { return UnityEngine.Debug.Lines.Last(); } }

        /// <summary>The kept SoundManager, started as the Loading scene leaves it.</summary>
        static void StartSoundManager()
        {
            new GameObject("SoundManager", typeof(SoundManager));
            // One frame lets the SoundManager run its start-up before any test asks it for a
            // sound.
            Engine.Step();
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Compares within 0.001 instead of exactly, because the positions come from per-frame
            // movement with float rounding.
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
        }

        // ---- cross-promotion tiles ----

        /// <summary>Serves PNG headers of the size in the path (/W/H.png) on a free loopback port; 404 otherwise.</summary>
        sealed class ImageServer : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            readonly Thread loop;
            public readonly string Url;

            public ImageServer()
            {
                // Binding to port 0 lets the system choose a free port. The probe is stopped so
                // that HttpListener can listen on that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                loop = new Thread(Serve) { IsBackground = true };
                loop.Start();
            }

            void Serve()
            {
                while (true)
                {
                    HttpListenerContext context;
                    // Close in Dispose makes GetContext throw, which ends this loop so that the
                    // Join in Dispose returns.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    // For "/320/140.png", trimming the slashes and removing ".png" leaves
                    // "320/140", which splits into two numbers and gets a 200 reply with a 320x140
                    // header. A path such as "/gone.png" gives one part, so the reply is a 404
                    // with an empty body.
                    string[] parts = context.Request.Url.AbsolutePath.Trim('/').Replace(".png", "").Split('/');
                    byte[] body = parts.Length == 2 && int.TryParse(parts[0], out int w) && int.TryParse(parts[1], out int h) ? Png(w, h) : null;
                    context.Response.StatusCode = body == null ? 404 : 200;
                    body = body ?? new byte[0];
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }

            static byte[] Png(int width, int height)
            {
                var b = new List<byte> { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13 };
                b.AddRange("IHDR".Select(c => (byte)c));
                // On a little-endian machine, reversing gives the big-endian order the header
                // uses, so 320 becomes 00 00 01 40.
                b.AddRange(BitConverter.GetBytes(width).Reverse());
                b.AddRange(BitConverter.GetBytes(height).Reverse());
                b.AddRange(new byte[] { 8, 6, 0, 0, 0, 0, 0, 0, 0 });
                return b.ToArray();
            }

            public string Image(int width, int height) { return Url + width + "/" + height + ".png"; }

            /// <summary>
            /// Waits at most five seconds for the serving thread to leave after the listener is
            /// closed.
            /// </summary>
            public void Dispose() { listener.Close(); loop.Join(TimeSpan.FromSeconds(5)); }
        }

        /// <summary>A tile as its prefab has it: hidden (scale 0) until its image is there.</summary>
        static T Tile<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = Ui(name, typeof(Image), typeof(T));
            if (parent != null) go.transform.SetParent(parent, false);
            // Zero scale matches the prefab's hidden state. The tests take a scale of (1, 1) as
            // the sign that the image arrived and the tile showed itself.
            go.transform.localScale = Vector3.zero;
            return go.GetComponent<T>();
        }

        static AdvertiserInfo Ad(string image, string name)
        {
            // Link, Title and SubTitle are all derived from the name, so each click and text check
            // can predict its value from the tile type alone.
            return new AdvertiserInfo { Image = image, Link = "https://store.example/" + name, Title = name + " title", SubTitle = name + " subtitle" };
        }

        [Fact]
        public void PromoTilesShowTheirDownloadedImageAndOpenTheirLink()
        {
            using (var server = new ImageServer())
            {
                Play.Start();
                BannerAdsItemController banner = null; IconAdsItemController icon = null;
                FullHorizontalAdsItemController horizontal = null; FullVerticalAdsItemController vertical = null;
                GameObject panel = null;
                Scene(() =>
                {
                    banner = Tile<BannerAdsItemController>("Banner");
                    icon = Tile<IconAdsItemController>("Icon");
                    panel = Ui("FullHorizontalAds", typeof(ShowFullHorizontalAdsController));
                    horizontal = Tile<FullHorizontalAdsItemController>("Horizontal", panel.transform);
                    vertical = Tile<FullVerticalAdsItemController>("Vertical");
                });
                // Set before SetUpItem, so that the icon tile's set-up already sees it.
                icon.featureType = true;
                banner.SetUpItem(Ad(server.Image(320, 140), "Banner"));
                icon.SetUpItem(Ad(server.Image(96, 96), "Icon"));
                horizontal.SetUpItem(Ad(server.Image(600, 400), "FullHorizontal"));
                vertical.SetUpItem(Ad(server.Image(400, 600), "FullVertical"));
                Play.Do("wait 0.1");

                foreach (Component tile in new Component[] { banner, horizontal, vertical })
                {
                    // The banner and both full tiles keep their sprite on their own Image. The
                    // icon tile keeps it on its icon field, which is checked separately below.
                    Assert.NotNull(tile.GetComponent<Image>().sprite);
                    Assert.Equal(new Vector2(1, 1), (Vector2)tile.transform.localScale);
                }
                Assert.NotNull(icon.icon.sprite);
                Assert.Equal(new Vector2(1, 1), (Vector2)icon.transform.localScale);
                Assert.Equal("Icon title", icon.titName.text);
                Assert.Equal("Icon subtitle", icon.info.text);

                foreach (string type in new[] { "Banner", "Icon", "FullHorizontal", "FullVertical" })
                {
                    // Each call names the controller type, for example
                    // BannerAdsItemController.OnItemClick, and must leave that tile's own link as
                    // the last URL opened.
                    Play.Do("call " + type + "AdsItemController.OnItemClick");
                    Assert.Equal("https://store.example/" + type, Application.OpenedUrls.Last());
                }

                // Closing the horizontal tile must deactivate the panel it is parented to, not
                // just the tile itself.
                Play.Do("call FullHorizontalAdsItemController.OnXbtnClick");
                Assert.False(panel.activeSelf);
            }
        }

        [Fact]
        public void PromoTileStaysHiddenWhenItsImageFailsOrIsTooSmall()
        {
            using (var server = new ImageServer())
            {
                Play.Start();
                BannerAdsItemController missing = null; FullVerticalAdsItemController small = null;
                Scene(() =>
                {
                    missing = Tile<BannerAdsItemController>("Banner");
                    small = Tile<FullVerticalAdsItemController>("Vertical");
                });
                // "gone.png" is a single path part, so the server answers 404 and the WWW error
                // starts with that status, which the game logs.
                missing.SetUpItem(Ad(server.Url + "gone.png", "missing"));
                Play.Do("wait 0.1");
                Assert.StartsWith("404", LastLog);
                // A 320x140 image downloads fine here, but on the vertical tile it makes the game
                // log that it could not create a sprite.
                small.SetUpItem(Ad(server.Image(320, 140), "small"));
                Play.Do("wait 0.1");
                Assert.Contains("Could not create sprite", LastLog);

                foreach (Component tile in new Component[] { missing, small })
                {
                    // After either failure the tile keeps no sprite and its scale stays zero.
                    Assert.Null(tile.GetComponent<Image>().sprite);
                    Assert.Equal(Vector3.zero, tile.transform.localScale);
                }
            }
        }

        // ---- FPS counter ----

        [Fact]
        public void FpsDisplayShowsTheMeanFrameRateColouredBySpeed()
        {
            // targetFrameRate is engine-wide state, so it is restored in finally for the tests
            // that run after this one.
            int rate = Application.targetFrameRate;
            try
            {
                Play.Start();
                Text text = new GameObject("FPS", typeof(Text), typeof(FPSDisplay)).GetComponent<Text>();
                foreach (var (fps, colour) in new[] { (60, Color.white), (20, Color.yellow), (5, Color.red) })
                {
                    Application.targetFrameRate = fps;
                    Engine.Run(1f);
                    // After one second at a fixed target rate, the text must show exactly that
                    // rate with two decimals, for example "20.00 FPS". The colour must be white at
                    // 60, yellow at 20 and red at 5.
                    Assert.Equal(fps + ".00 FPS", text.text);
                    Assert.Equal(colour, text.color);
                }
                // The font size is checked once after all three rates.
                Assert.Equal(40, text.fontSize);
            }
            finally { Application.targetFrameRate = rate; }
        }

        // ---- UI helper components ----

        [Fact]
        public void RotateIconTurnsInStepsUntilDisabled()
        {
            Play.Start();
            RotateIcon rotate = new GameObject("Loading", typeof(RotateIcon)).GetComponent<RotateIcon>();
            rotate.speed = 1f;
            Engine.Run(1f);
            float angle = rotate.transform.rotation.eulerAngles.z;
            // At speed 1, one second must give a z angle between 5 and 30 degrees that is a whole
            // number, so the icon turns in whole-degree steps rather than smoothly.
            Assert.InRange(angle, 5f, 30f);
            Assert.Equal(Math.Round(angle), angle, 3);

            rotate.gameObject.SetActive(false);
            Engine.Run(1f);
            // While the object is inactive the angle must not change. After it is active again,
            // turning must resume within half a second.
            Assert.Equal(angle, rotate.transform.rotation.eulerAngles.z, 3);
            rotate.gameObject.SetActive(true);
            Engine.Run(0.5f);
            Assert.True(rotate.transform.rotation.eulerAngles.z > angle);
        }

        [Fact]
        public void AnimationBlinkingFadesBetweenItsAlphasUntilStopped()
        {
            Play.Start();
            GameObject go = new GameObject("Blink", typeof(SpriteRenderer), typeof(AnimationBlinking));
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            Engine.Run(0.5f);
            // The alpha is 0.2 after half a second and 1 after a full second, so each fade takes
            // half a second. A quarter of a second later it lies between the two.
            Assert.Equal(0.2f, sprite.color.a, 2);
            Engine.Run(0.5f);
            Assert.Equal(1f, sprite.color.a, 2);
            Engine.Run(0.25f);
            Assert.InRange(sprite.color.a, 0.3f, 0.9f);

            go.GetComponent<AnimationBlinking>().Stop();
            Engine.Run(0.5f);
            // Half a second after Stop the alpha has settled, and it must stay the same over the
            // next second.
            float settled = sprite.color.a;
            Engine.Run(1f);
            Assert.Equal(settled, sprite.color.a);
        }

        [Fact]
        public void GameWinAnimationShowsTheRankedStarsOneByOne()
        {
            Play.Start();
            var stars = Enumerable.Range(0, 3).Select(i => new GameObject("Star" + i)).ToList();
            stars.ForEach(s => s.SetActive(false));
            GameWinAnimationManager win = new GameObject("GameWin", typeof(GameWinAnimationManager)).GetComponent<GameWinAnimationManager>();
            // Stars is assigned after the component is added and before any animation is asked
            // for.
            win.Stars = stars;

            // For "2star", the call logs "Error: 2" and shows the first star at once and the
            // second after half a second. The third star never appears, even a second later.
            win.SetAnimation("2star");
            Assert.Equal("Error: 2", LastLog);
            Assert.Equal(new[] { true, false, false }, stars.Select(s => s.activeSelf));
            Engine.Run(0.5f);
            Assert.Equal(new[] { true, true, false }, stars.Select(s => s.activeSelf));
            Engine.Run(1f);
            Assert.Equal(new[] { true, true, false }, stars.Select(s => s.activeSelf));
        }

        [Fact]
        public void EffectsRemoveThemselvesWhenTheirAnimationEnds()
        {
            Play.Start();
            GameObject fx = new GameObject("Fx", typeof(Animator), typeof(AutoDespawnAfterFinishAnimation));
            // The object must still exist at 0.9 seconds and be destroyed by 1.1 seconds. A
            // destroyed object compares equal to null through Unity's overloaded equality.
            Engine.Run(0.9f);
            Assert.True(fx != null);
            Engine.Run(0.2f);
            Assert.True(fx == null);

            // the Spine effect is pooled: it plays its animation on every enable and hides after it
            GameObject spine = new GameObject("SpineFx");
            // The object is made inactive before its components are added, so each SetActive(true)
            // in the loop is a fresh enable. In both uses, explode must play and the object must
            // hide between its duration plus 0.4 and plus 0.6 seconds, around the 0.5 delay.
            spine.SetActive(false);
            SkeletonAnimation sa = spine.AddComponent<SkeletonAnimation>();
            var despawn = spine.AddComponent<AutoDespawnAfterFinishAnimationSpine>();
            despawn.AnimationName = "explode";
            despawn.delay = 0.5f;
            for (int use = 0; use < 2; use++)
            {
                spine.SetActive(true);
                Assert.Equal("explode", sa.state.GetCurrent(0).Animation.Name);
                float duration = sa.state.GetCurrent(0).Animation.Duration;
                Engine.Run(duration + 0.4f);
                Assert.True(spine.activeSelf);
                Engine.Run(0.2f);
                Assert.False(spine.activeSelf);
            }
        }

        [Fact]
        public void OkPopupRunsItsCallbackOnceAfterTheHideAnimation()
        {
            Play.Start();
            StartSoundManager();
            UIMapPopUpHandle popup = null;
            Scene(() =>
            {
                GameObject go = Ui("PopUp", typeof(Animator), typeof(UIAnimator), typeof(UIMapPopUpHandle));
                popup = go.GetComponent<UIMapPopUpHandle>();
                popup.rectPanelPopUp = (RectTransform)go.transform;
                popup.animatorPopUp = go.GetComponent<Animator>();
            });
            // The popup hides itself when it is woken, so it starts inactive.
            Assert.False(popup.gameObject.activeSelf);

            int calls = 0;
            // OnShow activates the popup, shows the title and keeps the callback for later.
            UIMapPopUpHandle.Instance.OnShow("not enough gold", () => calls++);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("not enough gold", popup.txtTitle.text);
            Play.Do("tap btnOK");
            Assert.Contains("PlayOneShot click_button 1", AudioSource.Played);
            // Tapping OK plays the click sound but only starts the hide; the callback waits for
            // the animation's end event.
            Assert.Equal(0, calls);

            // the hide clip's animation event
            popup.gameObject.SendMessage("OnAnimationHideFinish");
            Assert.Equal(1, calls);
            Assert.False(popup.gameObject.activeSelf);
            // A second hide event, called directly, must not run the callback again, so it runs
            // exactly once.
            UIMapPopUpHandle.Instance.OnAnimationHideFinish();
            Assert.Equal(1, calls);
        }

        [Fact]
        public void GameSupportUiWiresTheFirstClickHandlerWithItsSound()
        {
            Play.Start();
            StartSoundManager();
            EventTrigger button = Ui("btnPlay", typeof(EventTrigger)).GetComponent<EventTrigger>();
            int first = 0, second = 0;
            GameSupportUI.OnInitButton(button, () => first++);
            GameSupportUI.OnInitButton(button, () => second++, "coin");
            Play.Do("tap btnPlay");
            // The second OnInitButton on the same trigger, with the coin sound, changes nothing. A
            // tap runs only the first handler and plays only the click sound.
            Assert.Equal((1, 0), (first, second));
            Assert.Equal(new[] { "PlayOneShot click_button 1" }, AudioSource.Played.Where(p => p.StartsWith("PlayOneShot")));
        }

        [Fact]
        public void GameSupportUiReadsHexColoursAndCountsCoinsUp()
        {
            Play.Start();
            StartSoundManager();
            // Six hex digits give full alpha. Eight digits with a leading # take the last pair as
            // alpha, so "#FF800040" has alpha 0x40.
            Assert.Equal((Color)new Color32(0xce, 0x48, 0x2d, 255), GameSupportUI.OnGetColorByHexCode("ce482d"));
            Assert.Equal((Color)new Color32(0xff, 0x80, 0x00, 0x40), GameSupportUI.OnGetColorByHexCode("#FF800040"));

            Text gold = Ui("lbGold", typeof(Text)).GetComponent<Text>();
            // Counting from 100 to 12345.6 over one second plays the coin sound. Halfway through,
            // the text lies between 1000 and 12000. After 1.1 seconds it shows the end value
            // rounded to 12,346 with a thousands separator, and the coin sound has stopped.
            GameSupportUI.OnTweenTextValueCallback(gold, 100, 12345.6f, 1f);
            Assert.Equal("Play coin", AudioSource.Played.Last());
            Engine.Run(0.5f);
            Assert.InRange(float.Parse(gold.text.Replace(",", "")), 1000f, 12000f);
            Engine.Run(0.6f);
            Assert.Equal("12,346", gold.text);
            Assert.Equal("Stop coin", AudioSource.Played.Last());
        }

        // ---- developer leftovers ----

        [Fact]
        public void DeveloperLeftoversDoWhatTheySay()
        {
            Play.Start();
            Feature feature = new GameObject("Feature", typeof(Feature)).GetComponent<Feature>();
            Feature.Instance.Hide();
            // Hide moves the object to x 1500 in local space, and Show brings it back to the
            // origin.
            Assert.Equal(new Vector3(1500, 0, 0), feature.transform.localPosition);
            Feature.Instance.Show();
            Assert.Equal(Vector3.zero, feature.transform.localPosition);

            Basics basics = null; TestSpine testSpine = null;
            // Basics and TestSpine need a scene wake, so they are built through Scene.
            Scene(() =>
            {
                basics = new GameObject("Basics", typeof(Basics)).GetComponent<Basics>();
                testSpine = Ui("TestSpine", typeof(TestSpine)).GetComponent<TestSpine>();
            });
            testSpine.animationName = "win_3star";
            Engine.Run(1f);
            // After one second both cubes are at (-2, 2, 0). Half a second later cube A is halfway
            // to the origin, and after another half second cube B is at the origin.
            Near(new Vector3(-2, 2, 0), basics.cubeA.position);
            Near(new Vector3(-2, 2, 0), basics.cubeB.position);
            Engine.Run(0.5f);
            Near(new Vector3(-1, 1, 0), basics.cubeA.position);
            Engine.Run(0.5f);
            Near(Vector3.zero, basics.cubeB.position);

            // Nothing plays until the A key is pressed. The key then starts the animation named in
            // animationName.
            Assert.Null(testSpine.skeletonGraphicsGameWin.AnimationState.GetCurrent(0));
            Play.Do("key A");
            Assert.Equal("win_3star", testSpine.skeletonGraphicsGameWin.AnimationState.GetCurrent(0).Animation.Name);
        }

        // ---- JSON samples and test models ----

        [Fact]
        public void JsonSamplesRoundTripTheirModel()
        {
            new JNSimpleObjectSample().Sample();
            // The simple object sample's last logged line must be "4".
            Assert.Equal("4", LastLog);

            new JNBsonSample().Sample();
            var lines = UnityEngine.Debug.Lines;
            Assert.Equal("Simple Object", lines[lines.Count - 1]);
            // The BSON sample logs a base64 string and then the name it read back, so the last two
            // lines are checked in that order.
            Assert.NotEmpty(Convert.FromBase64String(lines[lines.Count - 2]));
        }

        [Fact]
        public void TestModelsSerialiseWithTheirVectors()
        {
            var child = new SampleChild
            {
                TextValue = "root", NumberValue = 3, VectorValue = new Vector3(1, 2, 3),
                ObjectList = new List<SimpleClassObject> { new SimpleClassObject { TextValue = "a", NumberValue = 1, VectorValue = new Vector3(1, 0, 0) } },
                ObjectDictionary = new Dictionary<int, SimpleClassObject> { [7] = new SimpleClassObject { TextValue = "b", VectorValue = new Vector3(0, -4.5f, 2) } },
            };
            // A serialise and deserialise round trip must keep Vector3 values at the top level,
            // inside a list and inside a dictionary keyed by int.
            SampleChild back = JsonConvert.DeserializeObject<SampleChild>(JsonConvert.SerializeObject(child));
            Assert.Equal(new Vector3(1, 2, 3), back.VectorValue);
            Assert.Equal(new Vector3(1, 0, 0), back.ObjectList[0].VectorValue);
            Assert.Equal(new Vector3(0, -4.5f, 2), back.ObjectDictionary[7].VectorValue);
            Assert.Equal("b", back.ObjectDictionary[7].TextValue);
        }
    }
}
