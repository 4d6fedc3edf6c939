/*
 * Drives mostly level 1 (plus level 0 or a fresh menu run in a few cases) through the simulated
 * engine loop and checks the in-game HUD: ammo and the bazooka, health and the lose menus, pause,
 * score saving, the second attack button, the tutorial, movement, jump, sounds and camera culling.
 * Each test first loads a level through Play. It then feeds input through the Input fakes and
 * advances time with EngineLoop.Step or Run. Finally it asserts on shared static state such as
 * Control, MainConroller.Instance and PlayerData. Click, Drag and Walk wrap the press, step and
 * release orders the tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class HudTests
    {
        static GameObject Player { get { return MainConroller.Instance.player; } }
        /// <summary>
        /// Returns the name of the most recently played clip, or null when nothing has played yet
        /// or the last entry is null, so a test can check which sound a call triggered.
        /// </summary>
        static string Last(AudioSource s) { return s.played.Count == 0 ? null : s.played[s.played.Count - 1]?.name; }
        /// <summary>
        /// One frame with the button down and one with it up, so code that reacts to a press and
        /// code that reacts to a release both see a full click at the current mouse position.
        /// </summary>
        static void Click() { Input.SetMouseButton(0, true); EngineLoop.Step(); Input.SetMouseButton(0, false); EngineLoop.Step(); }

        /// <summary>Holds the mouse on the left half and drags it up one stick radius.</summary>
        static void Drag(int frames)
        {
            Input.mousePosition = new Vector3(200, 200, 0);
            Input.SetMouseButton(0, true);
            // This frame registers the press at the start point before the mouse moves, so the
            // drag is measured from (200, 200); the 90-pixel rise to 290 is the move the summary
            // calls one radius.
            EngineLoop.Step();
            // The button is still held when Run returns; callers release it themselves when the
            // drag must end.
            Input.mousePosition = new Vector3(200, 290, 0);
            EngineLoop.Run(frames);
        }

        /// <summary>
        /// Releases the key without stepping again, so the release only takes effect on the
        /// caller's next frame.
        /// </summary>
        static void Walk(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            EngineLoop.Run(frames);
            Input.SetKey(key, false);
        }

        [Fact]
        public void AmmoPickedUpShowsTheBazookaWhichFiresAtTheCrate()
        {
            Play.Level(1);
            // Facing yaw 90 and walking forward for 40 frames is expected to reach the ammo
            // pickup, leaving 3 of 5 rounds and the bazooka shown.
            Player.transform.eulerAngles = new Vector3(0, 90, 0);
            Walk(KeyCode.W, 40);
            Assert.Equal("3/5", Control.control.ammoText.text);
            Assert.True(Control.control.bazooka.activeSelf);
            int coins = Control.score;
            // One tap spends one round (3 to 2) and counts one fire; the projectile then gets 60
            // frames to reach the crate and explode.
            Play.Tap("Bazooka");
            Assert.Equal(2, Control.BazookaAmmo);
            Assert.Equal(1, MainConroller.Instance.taskController.CurrentBazookaFire);
            EngineLoop.Run(60);
            Assert.InRange(Control.score, coins + 30, int.MaxValue);   // the crate's 30, and whatever else is in the blast
            // The Coins label must be exactly the score as a plain integer string, e.g. "130" for
            // a score of 130.
            Assert.Equal(Control.score + "", Find<Text>("Coins").text);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.Equal(2, Find<Rigidbody>("Crate").velocity.magnitude, 2);
            Assert.Equal(1, MainConroller.Instance.taskController.CurrentBazookaKill);   // the one person in the blast, once
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AmmoStaysWithin0To5AndTheBazookaFiresOnlyWithAmmo()
        {
            Play.Level(1);
            // Adding 9 clamps at the cap of 5, and adding -9 from 5 clamps at 0, so neither
            // direction overshoots the 0 to 5 range.
            Control.AddAmmo(9);
            Assert.Equal("5/5", Control.control.ammoText.text);
            Control.AddAmmo(-9);
            Assert.Equal("0/5", Control.control.ammoText.text);
            Assert.False(Control.control.bazookaButton.activeSelf || Control.control.bazooka.activeSelf);
            // FireBazooka is called directly, past the hidden button, and must still spawn no
            // projectile and count no fire at zero ammo.
            Control.control.FireBazooka();
            EngineLoop.Step();
            Assert.Null(GameObject.Find("Projectile(Clone)"));
            Assert.Equal(0, MainConroller.Instance.taskController.CurrentBazookaFire);
        }

        [Fact]
        public void HealthIsCappedAndZeroShowsTheLoseMenuUnlessDelayed()
        {
            Play.Level(1);
            Control.AddHP(50);
            Assert.Equal(100, Control.Health);
            Control.AddHP(-30);
            // Adding 50 leaves health at the cap of 100, so after -30 the health of 70 shows as a
            // fill of 0.7, and the damage plays the hit clip.
            Assert.Equal(0.7f, Find<Indicator>("HUD/Health").fill.fillAmount, 3);
            Assert.Equal("hit", Last(AudioM.a.source));
            // With dalayedGameOver at 1, falling to 0 health leaves the lose menu hidden; with it
            // back at 0, one more point of damage at zero health opens the menu, stops time and
            // plays game_over.
            Control.control.dalayedGameOver = 1;
            Control.AddHP(-100);
            Assert.Equal(0, Control.Health);
            Assert.False(Control.control.LoseMenu.activeSelf);
            Control.control.dalayedGameOver = 0;
            Control.AddHP(-1);
            Assert.True(Control.control.LoseMenu.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.Contains(AudioM.a.source.played, c => c.name == "game_over");
            // GameOverTime is expected to bring up the second lose panel.
            Control.control.GameOverTime();
            Assert.True(Control.control.LoseMenu2.activeSelf);
        }

        [Fact]
        public void PauseStopsTimeJoystickFaderAndPlayerSoundAndResumeUndoesIt()
        {
            Play.Level(1);
            Play.Tap("Pause");
            // Pause is checked on several fronts at once: the flag, timeScale 0, the joystick off,
            // the fader in its Pause state and the player's audio muted.
            Assert.True(Control.Pause && Time.timeScale == 0 && !JoystickTest.joy.joyActive);
            Assert.Equal(ScreenFader.FadeState.Pause, Control.control.screenFader.fadeState);
            Assert.Equal(0, Player.GetComponent<AudioSource>().volume);
            // Holding W for 20 frames while paused must leave the player at z 0; Resume must then
            // restore every one of those settings.
            Walk(KeyCode.W, 20);
            Assert.Equal(0, Player.transform.position.z);
            Example.Kit.Tap("Resume");
            Assert.True(!Control.Pause && Time.timeScale == 1 && JoystickTest.joy.joyActive);
            Assert.Equal(ScreenFader.FadeState.Out, Control.control.screenFader.fadeState);
            Assert.Equal(1, Player.GetComponent<AudioSource>().volume);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 0)]
        public void AddScoreSavesAndBumpsThePlayerLevelOnLevel0Only(int level, int bumped)
        {
            Play.Level(level);
            // playerLevel is reset to 0, so the saved value is 1 when level 0 bumps it and stays 0
            // on level 1.
            PlayerData.playerLevel = 0;
            Control.AddScore(15);
            // The score must already be in the GoldCurrent key right after AddScore, without
            // waiting for a save on quit.
            Assert.Equal(Control.score, PlayerPrefs.GetInt("GoldCurrent"));
            Assert.Equal(bumped, PlayerPrefs.GetInt("PlayerLevel"));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        public void TheSecondAttackButtonHidesBelowAttackLevel1(int attack2, bool shown)
        {
            Play.Fresh();
            // The attack level is saved before the level is entered from the menu, so the level
            // reads it from saved data: at 0 no Eat button exists, at 1 it does.
            PlayerData.attak2lvl = attack2;
            PlayerData.instance.SaveData();
            Play.Tap("Free"); Play.Tap("Suburb"); Play.Tap("Level1");
            EngineLoop.Step();
            Assert.Equal(shown, Example.Kit.FindButton("Eat") != null);
        }

        [Fact]
        public void TheTutorialShowsOnTheFirstRunOnlyBorrowsItsElementsAndStartsPlayAtTheEnd()
        {
            Play.Level(1);
            var tutorial = Control.control.tutorial.GetComponent<TutorialController>();
            Transform whale = GameObject.Find("WhaleMenu").transform, hud = whale.parent;
            // The whale menu's parent and sibling index are recorded so the test can check it
            // returns to the same place in the HUD after the tutorial borrows it.
            int index = whale.GetSiblingIndex();
            Assert.StartsWith("Welcome", tutorial.message.text);
            // Ten clicks step through the opening messages; at that point the whale menu must sit
            // under the tutorial with the tutorial's clicker disabled, and one more click reaches
            // the step asking for the icon tap.
            for (int i = 0; i < 10; i++) Click();
            Assert.Equal(tutorial.transform, whale.parent);
            Assert.False(tutorial.clicker.enabled);
            Click();
            Assert.StartsWith("Hit the zebra icon", tutorial.message.text);
            // This plain press and release comes before the tap; after the tap the message must be
            // exactly one step further on, and the whale menu back at its old parent and index.
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            Play.Tap("WhaleMenu");                        // pressed with the mouse: its release advances no further
            Assert.StartsWith("Here you can check", tutorial.message.text);
            Assert.Equal(hud, whale.parent);
            Assert.Equal(index, whale.GetSiblingIndex());
            // Four clicks, the Upgrades tap and a pause reach the last step; the final click must
            // hide the tutorial and its window and clear the pause that MainConroller.Pause set.
            for (int i = 0; i < 4; i++) Click();
            Play.Tap("Upgrades");
            MainConroller.Instance.Pause();
            Click();
            Assert.False(tutorial.gameObject.activeSelf || tutorial.window.gameObject.activeSelf);
            Assert.False(MainConroller.Instance.pause);

            PlayerPrefs.Save(); // as the engine does on quit
            // A fresh start that keeps preferences acts as a second run, and the tutorial must
            // stay inactive, so whether it shows depends on what was saved.
            Play.Fresh(keepPrefs: true);
            Play.Tap("Free"); Play.Tap("Suburb"); Play.Tap("Level1");
            Assert.False(Control.control.tutorial.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void KeysAndTheJoystickMoveAndTurnThePlayerWhomCameraAndMarkerFollow()
        {
            Play.Level(1);
            // Starting 5 units up checks that the player settles to the ground (y 0) during the
            // walk.
            Player.transform.position = new Vector3(0, 5, 0);
            Walk(KeyCode.D, 25);
            // Holding D turns rather than strafes: 25 frames leave a yaw of 60 degrees, and
            // walking on this ground uses the betonWalk clip.
            Assert.Equal(60, Player.transform.eulerAngles.y, 0);
            Assert.Equal(0, Player.transform.position.y, 2);
            Assert.Equal("betonWalk", Player.GetComponent<AudioSource>().clip.name);
            Vector3 start = Player.transform.position;
            // The stick is held fully up for 50 frames, and the player must move more than 8 units
            // almost exactly along its own forward direction.
            Drag(50);
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
            Vector3 moved = Player.transform.position - start;
            Assert.True(moved.magnitude > 8 && Vector3.Dot(moved.normalized, Player.transform.forward) > 0.99f, "moved " + moved);
            // The camera rig must sit at the player's position, and the child Marker at the
            // player's x and z but at height 100.
            Assert.Equal(Player.transform.position, GameObject.Find("CameraRig").transform.position);
            Transform marker = Player.transform.Find("Marker");
            Assert.Equal(new Vector3(Player.transform.position.x, 100, Player.transform.position.z), marker.position);

            // The screen point (640, 360) must pick GuiPause through the GUI camera; the press
            // records the button and the release sets UI.butt to 1.
            Input.mousePosition = new Vector3(640, 360, 0);
            Input.SetMouseButton(0, true);
            UI.ButtonPick(Find<Camera>("GUICamera"), 0);
            Assert.Equal("GuiPause", UI.button);
            Input.SetMouseButton(0, false);
            UI.ButtonPick(Find<Camera>("GUICamera"), 0);
            Assert.Equal(1, UI.butt);
            // With TouchPad on, the pick reads Input.touches instead of the mouse; button is
            // cleared first so the final assert shows that the touch alone found GuiPause.
            UI.TouchPad = true;
            UI.button = null;
            Input.touches = new[] { new Touch { position = new Vector2(640, 360), phase = TouchPhase.Began } };
            UI.ButtonPick(Find<Camera>("GUICamera"), 0);
            UI.TouchPad = false;
            Assert.Equal("GuiPause", UI.button);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheJoystickIsOffWhilePausedOrTouchingTheRightHalf()
        {
            Play.Level(1);
            // A touch moving on the right half (x 1000) during a left-half mouse drag must keep
            // the joystick at zero.
            Input.touches = new[] { new Touch { position = new Vector2(1000, 300), phase = TouchPhase.Moved } };
            Drag(10);
            Assert.Equal(Vector2.zero, JoystickTest.JoyXY());
            Input.touches = new Touch[0];
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
            // After the touches are cleared and the button is released, a 3-frame drag gives full
            // up (y of 1 to two decimals); SetPause(true) must then zero it at once.
            Drag(3);
            Assert.Equal(1, JoystickTest.JoyXY().y, 2);
            Control.control.SetPause(true);
            Assert.Equal(Vector2.zero, JoystickTest.JoyXY());
        }

        [Fact]
        public void TheJumpLiftsThePlayerOnlyNearTheGround()
        {
            Play.Level(1);
            // Ten frames after a jump from the ground the player is above 0.5, and 100 more frames
            // bring it back to 0.
            Play.Tap("Jump");
            EngineLoop.Run(10);
            Assert.True(Player.transform.position.y > 0.5f);
            EngineLoop.Run(100);
            Assert.Equal(0, Player.transform.position.y, 2);
            // At height 30, far from the ground, a jump tap must not lift the player: one frame
            // later it is lower, still falling.
            Player.transform.position = new Vector3(0, 30, 0);
            EngineLoop.Step();
            float y = Player.transform.position.y;
            Play.Tap("Jump");
            EngineLoop.Step();
            Assert.True(Player.transform.position.y < y);
        }

        [Fact]
        public void SoundsPlayByNameAndPlaySoundOnceSkipsThePlayingClip()
        {
            Play.Level(1);
            // PlaySound and PlayA go to two different sources, source and sour.
            AudioM.PlaySound("coin");
            Assert.Equal("coin", Last(AudioM.a.source));
            AudioM.PlayA("g");
            Assert.Equal("g", Last(AudioM.a.sour));
            // With event already the source's current clip, PlaySoundOnce skips it, so the last
            // played stays coin; a different clip with volume 0.5 plays and applies that volume.
            AudioM.a.source.clip = AudioM.a.clips.First(c => c.name == "event");
            AudioM.PlaySoundOnce("event");
            Assert.Equal("coin", Last(AudioM.a.source));
            AudioM.PlaySoundOnce("jump", 0.5f);
            Assert.Equal("jump", Last(AudioM.a.source));
            Assert.Equal(0.5f, AudioM.a.source.volume);
        }

        [Fact]
        public void CoinsAndGroupsTurnCullDistancesAreSetAndTheFpsButtonsSetTheFarClip()
        {
            Play.Level(1);
            // A pooled coin moved to (100, 1, 100) must still spin during 60 frames, and so must
            // the coin group.
            GameObject coin = MainConroller.Instance.pull.Pop("Coin");
            coin.transform.position = new Vector3(100, 1, 100);
            Camera cam = Camera.main;
            EngineLoop.Run(60);
            Assert.True(coin.transform.eulerAngles.y > 10);
            Assert.True(GameObject.Find("GroupCoin0").transform.eulerAngles.y > 0);
            // The layer 0 cull distance must be 300, and the FPS display's format must end in FPS.
            Assert.Equal(300, cam.layerCullDistances[0]);
            Assert.EndsWith("FPS", cam.GetComponent<FPS>().format);
            // Clicks near the right edge at heights 320 and 250 hit the two far-clip buttons,
            // which set the far clip plane to 100 and to 500.
            Input.mousePosition = new Vector3(1245, 320, 0);
            Click();
            Assert.Equal(100, cam.farClipPlane);
            Input.mousePosition = new Vector3(1245, 250, 0);
            Click();
            Assert.Equal(500, cam.farClipPlane);
        }
    }
}
