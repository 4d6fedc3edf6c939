/*
 * Checks the main menu, the ads and the cross-promo banner by starting fresh runs, tapping named
 * buttons and inspecting the active scene, PlayerData, opened URLs and the Heyzap flags. Settings
 * the game reads from environment variables, such as the app id and the promo list URL, are set by
 * With for one test body only. The promo list loads off the main thread, so FramesUntil steps the
 * engine with short sleeps until a condition holds. Ad event handlers are removed in finally
 * blocks, so a failed assert cannot leave them attached for later tests.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// A test treats the banner as shown exactly when this Canvas is enabled.
        /// </summary>
        static Canvas Banner { get { return Find<Canvas>("BannerCanvas"); } }

        /// <summary>Runs frames until the condition holds (WWW finishes on a background task).</summary>
        static bool FramesUntil(Func<bool> done)
        {
            // At most 500 frames with a 5 ms sleep each; done is evaluated once more after the
            // loop, so the result reports the final state even when the limit runs out.
            for (int i = 0; i < 500 && !done(); i++) { EngineLoop.Step(); Thread.Sleep(5); }
            return done();
        }

        /// <summary>Runs the body with a setting (environment variable) set, then clears it.</summary>
        static void With(string setting, string value, Action body)
        {
            // Environment variables are process-wide, so clearing in finally keeps a failed
            // assertion from leaking the setting into later tests.
            Environment.SetEnvironmentVariable(setting, value);
            try { body(); }
            finally { Environment.SetEnvironmentVariable(setting, null); }
        }

        // The free regime's level list and a level button.
        [Fact]
        public void FreeRegimeListsTheUnlockedLevelsAndALevelButtonLoadsTheSceneAtThatLevel()
        {
            Play.Fresh();
            // With highestLevel 3, list index i is level i + 1: index 1 (level 2) shows the
            // completed sprite, index 2 (level 3) the opened one, and index 3 (level 4) keeps its
            // lock, so the Level4 tap fails.
            PlayerData.highestLevel = 3;
            MenuController menu = Find<MenuController>("MenuController");
            Play.Tap("Free");
            Play.Tap("Suburb");
            Assert.True(menu.levelsContainer.activeSelf);
            Assert.Same(menu.lvl_completed, menu.lvl_buttons[1].GetComponent<Image>().sprite);
            Assert.Same(menu.lvl_opened, menu.lvl_buttons[2].GetComponent<Image>().sprite);
            Assert.False(menu.levelLockImages[1].enabled);
            Assert.True(menu.levelLockImages[3].enabled);
            Assert.False(Example.Kit.Tap("Level4"));

            // The tap shows the loading screen at once, and the scene switches only on the next
            // frame, with missionLevel set to the tapped level.
            Assert.True(Example.Kit.Tap("Level2"));
            Assert.True(menu.loadingScreen.activeSelf);
            EngineLoop.Step();
            Assert.Equal("suburbScene", SceneManager.GetActiveScene().name);
            Assert.Equal(2, PlayerData.missionLevel);
        }

        [Fact]
        public void OpenAllLevelsUnlocksAllThirtyAndTheMissionsRegimeLoadsLevelZero()
        {
            Play.Fresh();
            MenuController menu = Find<MenuController>("MenuController");
            // openAllLevels is a private instance field, set by reflection on the live menu before
            // the list opens, so all thirty buttons come up interactable.
            typeof(MenuController).GetField("openAllLevels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, true);
            Play.Tap("Free");
            Play.Tap("Suburb");
            Assert.All(menu.lvl_buttons, b => Assert.True(b.interactable));
            Play.Tap("Level30");
            Assert.Equal(30, PlayerData.missionLevel);

            Play.Fresh();
            // missionLevel is set to 5 first, so the test shows that the missions regime resets it
            // to 0 when loading the suburb scene.
            PlayerData.missionLevel = 5;
            Play.Tap("Missions");
            Play.Tap("Suburb");
            Assert.Equal("suburbScene", SceneManager.GetActiveScene().name);
            Assert.Equal(0, PlayerData.missionLevel);
        }

        [Theory]
        [InlineData("com.studiobravo.monstercity", "Studio+Bravo")]
        [InlineData("com.nobodyknows.monstercity", "")]
        public void StoreLinksUseTheBundleAndTheCompanyOfItsPrefix(string bundle, string company)
        {
            // Both store links are built from the bundle id; the publisher search term depends on
            // the bundle's prefix and is empty for an unknown prefix.
            With("GAME_APP_ID", bundle, () =>
            {
                Play.Fresh();
                Play.Tap("RateUs");
                Play.Tap("MoreGames");
                Assert.Equal(new[] { "market://details?id=" + bundle, "market://search?q=pub:" + company }, Application.openedURLs);
            });
        }

        // The SDK starts (test suite with test_ads); the first-run fake ad closes by its button and raises InterstitialCompleted.
        [Fact]
        public void FirstRunShowsTheFakeAdItsCloseButtonRaisesInterstitialCompletedAndTestAdsOpensTheSuite()
        {
            Play.Fresh();
            // A fresh run must start the SDK with consent and debug logs on but without the test
            // suite, and show the fake interstitial with the text Interstitial.
            Assert.True(HeyzapAds.Started && HeyzapAds.GdprConsent && HeyzapAds.DebugLogs);
            Assert.False(HeyzapAds.TestSuiteShown);
            Assert.Equal("Interstitial", Find<Text>("FakeMessageText").text);
            int completed = 0;
            Action count = () => completed++;
            GMHZ_Show.InterstitialCompleted += count;
            // Closing the fake ad must raise InterstitialCompleted exactly once and remove
            // AdCanvas.
            try { Play.Tap("CloseButton"); }
            finally { GMHZ_Show.InterstitialCompleted -= count; }
            Assert.Equal(1, completed);
            Assert.Null(GameObject.Find("AdCanvas"));
            Assert.Empty(EngineLoop.Errors);

            // The object is created inactive so that test_ads is already true when the component
            // wakes on activation; the test suite must then show.
            var go = new GameObject("Init");
            go.SetActive(false);
            go.AddComponent<GMHZ_Init>().test_ads = true;
            go.SetActive(true);
            Assert.True(HeyzapAds.TestSuiteShown);
        }

        [Fact]
        public void TheTimerShowsTheFakeAdOnceAndRestartsItsCountdown()
        {
            Play.Fresh();
            Play.Tap("CloseButton");
            // After the first ad is closed, one step of 241f brings the ad back; closing it leaves
            // none for 10 frames, so the countdown has restarted.
            EngineLoop.Step(241f);
            Assert.NotNull(GameObject.Find("AdCanvas"));
            Play.Tap("CloseButton");
            EngineLoop.Run(10);
            Assert.Null(GameObject.Find("AdCanvas"));
        }

        // The first-run ad shows once a run: not on a later enable, nor from the menu's copy when an earlier
        // scene's manager (first-run showing off) lives on.
        [Fact]
        public void TheFirstRunAdShowsOnceAndALaterCopyOfTheManagerShowsNothing()
        {
            Play.Fresh();
            Play.Tap("CloseButton");
            // Disabling and re-enabling the manager must not show the first-run ad again.
            GMHZ_Show.Instance.gameObject.SetActive(false);
            GMHZ_Show.Instance.gameObject.SetActive(true);
            Assert.Null(GameObject.Find("AdCanvas"));

            // This builds an Ads object with its own GMHZ_Show and a minimal canvas in the oldTown
            // scene; loading the menu while it still exists must log no errors.
            Play.Fresh("oldTown");
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            GameObject ads = Example.Kit.Obj("Ads");
            Transform canvas = Example.Kit.Ui("AdCanvas", ads.transform).transform;
            Example.Kit.Label("FakeMessageText", canvas);
            Example.Kit.Btn("CloseButton", canvas, null);
            ads.AddComponent<GMHZ_Show>();
            Play.Load("menu");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AnSdkInterstitialPausesAndThenRestoresTheEarlierPauseState()
        {
            Play.Fresh();
            // The test runs with isDebugBuild off, the mode in which, by its name, ShowNow uses
            // the SDK interstitial.
            Debug.isDebugBuild = false;
            int completed = 0;
            Action count = () => completed++;
            GMHZ_Show.InterstitialCompleted += count;
            try
            {
                // ShowNow must restore whatever timeScale was set before it ran: 0 stays 0 and 1
                // returns to 1. Each call raises InterstitialCompleted, 2 in all, and the audio
                // volume ends at 1.
                Time.timeScale = 0;
                GMHZ_Show.Instance.ShowNow();
                Assert.Equal(0, Time.timeScale);
                Time.timeScale = 1;
                GMHZ_Show.Instance.ShowNow();
                Assert.Equal(1, Time.timeScale);
            }
            finally { GMHZ_Show.InterstitialCompleted -= count; }
            Assert.Equal(2, completed);
            Assert.Equal(1, AudioListener.volume);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ARewardedVideoRaisesCompleteOrIncomplete(bool completes)
        {
            Play.Fresh();
            Debug.isDebugBuild = false;
            // HZIncentivizedAd.completes sets the video's outcome, so each case checks that the
            // matching event sets result and that a rewarded video still reports as available
            // afterwards.
            HZIncentivizedAd.completes = completes;
            string result = null;
            Action complete = () => result = "complete", incomplete = () => result = "incomplete";
            GMHZ_Show.IncentivizedComplited += complete;
            GMHZ_Show.IncentivizedIncomplited += incomplete;
            try { GMHZ_Show.Instance.ShowIncentivized(); }
            finally
            {
                GMHZ_Show.IncentivizedComplited -= complete;
                GMHZ_Show.IncentivizedIncomplited -= incomplete;
            }
            Assert.Equal(completes ? "complete" : "incomplete", result);
            Assert.True(GMHZ_Show.IncentivizedAvailable);
        }

        /// <summary>A temp folder with a tiny PNG and the list studioalpha_android.txt; returns the list URL pattern.</summary>
        static string PromoList(string lines)
        {
            // A new GUID per call gives each test its own folder, so repeated or parallel runs do
            // not share list files.
            string dir = Path.Combine(Path.GetTempPath(), "promo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string png = Path.Combine(dir, "a.png");
            File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13,
                (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 2, 8, 2, 0, 0, 0 });
            // Each IMG becomes the PNG's file URI; the returned pattern leaves {0} and {1} for the
            // game to fill, and the list is written under the file name those fields must produce.
            File.WriteAllText(Path.Combine(dir, "studioalpha_android.txt"), lines.Replace("IMG", new Uri(png).AbsoluteUri));
            return new Uri(dir).AbsoluteUri + "/{0}_{1}.txt";
        }

        // The cross-promo banner from a file list; tapping opens its store page and hides it.
        [Fact]
        public void TheBannerShowsAnotherAppFromTheListAndItsTapOpensTheStore()
        {
            // The first line's bundle is expected to be dropped, while a semicolon line with an
            // extra field and a CRLF ending and a comma-separated line are both kept.
            With("GAME_CROSS_PROMO_URL", PromoList("IMG;com.studioalpha.monstercity\nIMG;com.other.one;123\r\nIMG,com.other.two\n"), () =>
            {
                Play.Fresh();
                Assert.True(FramesUntil(() => Banner.enabled));
                CrossPromoBanner banner = Find<CrossPromoBanner>("CrossPromoBanner");
                Assert.Equal(new[] { "com.other.one", "com.other.two" }, banner.tempBase.ConvertAll(g => g.bundle));
                // A texture width of 4 shows that the sprite was loaded from the listed image
                // file.
                Assert.Equal(4, banner.uiBannerImg.sprite.texture.width);
                // One tap opens exactly one store page for one of the kept apps and hides the
                // banner; a second tap then finds nothing to press.
                Play.Tap("CrossPromoBanner");
                Assert.False(Banner.enabled);
                Assert.Matches("^market://details\\?id=com\\.other\\.(one|two)$", Assert.Single(Application.openedURLs));
                Assert.False(Example.Kit.Tap("CrossPromoBanner"));

                // Reloading the menu in the same run must not show the banner again within 30
                // frames.
                Play.Load("menu");
                EngineLoop.Run(30);
                Assert.False(Banner.enabled);
                Assert.Empty(EngineLoop.Errors);
            });
        }

        [Theory]
        [InlineData("")]
        [InlineData("missing")]
        public void AnEmptyOrFailedListShowsNoBanner(string list)
        {
            string url = PromoList("");
            // An empty list, or a URL whose {0} is replaced so that no file exists, must keep the
            // banner off for the whole wait.
            With("GAME_CROSS_PROMO_URL", list == "" ? url : url.Replace("{0}", "none"), () =>
            {
                Play.Fresh();
                Assert.False(FramesUntil(() => Banner.enabled));
                Assert.Empty(EngineLoop.Errors);
            });
        }

        // Share and privacy buttons.
        [Fact]
        public void ShareAndPrivacyButtonsOpenUrlsBuiltFromTheBundle()
        {
            With("GAME_APP_ID", "com.gamemaker.monster", () =>
            {
                Play.Fresh();
                EngineLoop.Step();
                Play.Tap("Facebook");
                Play.Tap("Vk");
                Play.Tap("Privacy");
                // Both share links wrap the store page built from the bundle, and the privacy link
                // comes from the bundle's prefix.
                string store = "https://play.google.com/store/apps/details?id=com.gamemaker.monster";
                Assert.Equal(new[] { "http://m.facebook.com/sharer.php?u=" + store, "http://vkontakte.ru/share.php?url=" + store,
                    "http://publisher-a.example/privacy/" }, Application.openedURLs);
            });
        }

        [Fact]
        public void AnUnknownPrefixGivesAnEmptyPrivacyUrlAndAWarning()
        {
            // Console output is captured to read the warning; Console.Out is restored in finally
            // so later output goes to the real console again.
            var console = new StringWriter();
            TextWriter was = Console.Out;
            Console.SetOut(console);
            try { Play.Fresh(); EngineLoop.Step(); Play.Tap("Privacy"); }
            finally { Console.SetOut(was); }
            // With GAME_APP_ID unset, the privacy tap opens an empty URL and logs the
            // unknown-account warning.
            Assert.Equal("", Assert.Single(Application.openedURLs));
            Assert.Contains("Warning: VelneTix.Utilites.GMSocialButtons: Unknown account", console.ToString());
        }
    }
}
