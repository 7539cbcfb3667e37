/*
 * Drives the sample project through the engine one update at a time and checks hero, camera, tile,
 * gadget and memory state after scripted pad input. Each test gets its own game from Play.Start,
 * and every helper reaches the engine, hero and first canvas layer through that game. A test first
 * branches to a canvas with GoTo or Stage, then feeds input with Hold or edits state directly,
 * then runs frames and asserts. Frame-count helpers cap their loops, so a state that never arrives
 * ends in a failed assertion instead of a hang.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using ACPlayer;
using ACPlayer.Object;
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// Action play on the sample's canvases: the hero, camera, tiles, the lift, enemies, items, doors and branches,
    /// played with the pad stand-in. Frames are not drawn: these tests read state, and drawing is most of a frame's time.
    /// </summary>
    public class ActionTests
    {
        static readonly List<Game> games = new List<Game>();   // kept: a finalized game's window breaks the process
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test starts from a fresh
        /// game.
        /// </summary>
        readonly Game game = Play.Start();
        public ActionTests()
        {
            games.Add(this.game);
        }

        ACPlayerEngine Engine { get { return Play.Engine(this.game); } }
        PlayerAnimeGadgetLayoutObject Hero { get { return this.Engine.PlayerGadgetLayoutObject; } }
        /// <summary>
        /// Only layer zero of the current canvas is read, so gadgets and tiles on other layers are
        /// invisible to these helpers.
        /// </summary>
        CanvasLayerObject Layer { get { return this.Engine.CurrentPlugInCanvas.CanvasLayerObjects[0]; } }

        void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                // MonoGame's SuppressDraw skips only the next Draw, so it is called again before
                // every frame.
                this.game.SuppressDraw();
                Play.Frame(this.game);
            }
        }

        void RunWhile(System.Func<bool> condition)
        {
            // Stops after 300 frames even if the condition still holds; the assertions that follow
            // then report the miss.
            for (int i = 0; i < 300 && condition(); i++) this.Run(1);
        }

        void Wiped()
        {
            // The first two frames run even while no wipe is flagged, so a wipe that begins a
            // frame after the call is still waited out; 600 frames is the cap.
            for (int i = 0; i < 600 && (i < 2 || this.Engine.Wiper.Wipe); i++) this.Run(1);
        }

        /// <summary>Holds a pad button down for some frames, then lets it go (seen in one more frame).</summary>
        void Hold(int button, int frames)
        {
            StartupHook.Press(button);
            this.Run(frames);
            Thread.Sleep(60);   // the pad stand-in lets a button go 50 ms after its press at the earliest
            StartupHook.Release(button);
            // This extra frame is where the engine sees the release.
            this.Run(1);
        }

        /// <summary>Follows a flowchart link of the sample to a canvas, as a canvas branch does, and ends its wipes.</summary>
        void GoTo(string plugIn, string canvas, string link)
        {
            // Builds the branch condition by hand from plug-in and canvas names plus the link
            // looked up in the project's flowchart, then waits for its wipes to end.
            this.Engine.BranchCanvas(new CanvasBranchConditionData
            {
                BranchPlugInTypeName = plugIn, BranchCanvasName = canvas,
                BranchLinkData = this.Engine.ProjectData.GetFlowchartLinkData(plugIn, canvas, link),
            });
            this.Wiped();
        }

        void Stage()
        {
            this.GoTo("Gravity", "Stage1", "Start");
        }

        float Memory(string name)
        {
            return this.Engine.ProjectData.MaterialData.GetMemoryItem(name).Value;
        }

        float Memory(MemoryType type)
        {
            return this.Engine.ProjectData.GetMemoryValue(type);
        }

        AnimeGadgetLayoutObject Gadget(string name)
        {
            return this.Layer.AnimeGadgetObjectList.FirstOrDefault(g => g.AnimeGadgetData.Name == name);
        }

        int Items()
        {
            // Matches on the runtime type name, so only objects of exactly that class count, not
            // subclasses with other names.
            return this.Layer.UpdateObjectList.Count(o => o.GetType().Name == "ItemGadgetLayoutObject");
        }

        [Fact]
        public void HeroWalksFromStandingJumpsAndShoots()
        {
            this.Stage();
            Assert.Equal(new Vector2(120f, 640f), this.Hero.Location);

            this.Hold(Play.DPadRight, 20);
            // Precision 0 compares after rounding to whole pixels; the hero must move from 120 to
            // 200 over the hold and its release frame.
            Assert.Equal(200f, this.Hero.Location.X, 0);

            this.Hold(Play.ButtonA, 1);
            this.Run(10);
            // Ten frames after the jump the hero must be more than 80 pixels above the ground line
            // at 640.
            Assert.True(this.Hero.Location.Y < 560f);
            this.Run(60);
            Assert.Equal(640f, this.Hero.Location.Y);

            this.Hold(Play.ButtonB, 1);
            AnimeGadgetLayoutObject bullet = this.Gadget("Bullet");
            float x = bullet.Location.X;
            this.Run(10);
            // The bullet's X is taken right after firing, so the 100 pixels it must travel are
            // measured over these ten frames alone.
            Assert.Equal(x + 100f, bullet.Location.X, 0);
        }

        [Fact]
        public void TownHeroWalksInFourDirections()
        {
            this.GoTo("Top2D", "Town", "Enter");
            Vector2 start = this.Hero.Location;

            this.Hold(Play.DPadUp, 10);
            this.Hold(Play.DPadLeft, 10);
            // Ten frames up, then ten frames left, give 40 pixels on each axis; the reverse moves
            // must land back on the start.
            Assert.Equal(start + new Vector2(-40f, -40f), this.Hero.Location);
            this.Hold(Play.DPadDown, 10);
            this.Hold(Play.DPadRight, 10);
            Assert.Equal(start, this.Hero.Location);
        }

        [Fact]
        public void CameraFollowsTheHeroWithinTheCanvasAndTheWallpaperScrolls()
        {
            this.Stage();
            PlugInCanvasObject canvas = this.Engine.CurrentPlugInCanvas;
            // The wallpaper offset is private, so it is read by reflection and compared as a boxed
            // value.
            FieldInfo wallpaper = typeof(PlugInCanvasObject).GetField("wallpaperLocation", BindingFlags.NonPublic | BindingFlags.Instance);
            object wallpaperBefore = wallpaper.GetValue(canvas);

            this.Hero.Location = new Vector2(1500f, 640f);
            this.Run(1);
            // Expected camera X values are the hero's X minus 640, clamped to the canvas: 1500
            // gives 860, 2540 would give 1900 but must stop at 1280, and 100 must stop at 0.
            Assert.Equal(new Vector2(860f, 0f), canvas.CameraGadgetLayoutObject.Location);
            this.Hero.Location = new Vector2(2540f, 640f);
            this.Run(1);
            Assert.Equal(new Vector2(1280f, 0f), canvas.CameraGadgetLayoutObject.Location);
            this.Hero.Location = new Vector2(100f, 640f);
            this.Run(1);
            Assert.Equal(Vector2.Zero, canvas.CameraGadgetLayoutObject.Location);
            Assert.NotEqual(wallpaperBefore, wallpaper.GetValue(canvas));
        }

        [Fact]
        public void CoinBlockChangesWhenTheHeroJumpsIntoItAndPaysCoinsAndScore()
        {
            this.Stage();
            this.Hero.Location = new Vector2(370f, 640f);

            this.Hold(Play.ButtonA, 1);
            this.Run(20);
            // Tile [15, 11] is the block above X 370; after the bump its TilePos must change to
            // (1, 1).
            Assert.Equal(new Point(1, 1), this.Layer.TileObjects[15, 11].TilePos);
            Assert.Equal(30f, this.Memory(MemoryType.Coin));
            Assert.Equal(100f, this.Memory(MemoryType.Score));
        }

        [Fact]
        public void WallTileStopsTheHero()
        {
            this.Stage();
            this.Hero.Location = new Vector2(1540f, 640f);

            this.Hold(Play.DPadRight, 30);
            // Thirty frames of walking from 1540 must stop at 1589, short of the roughly 120
            // pixels a free walk would cover.
            Assert.Equal(1589f, this.Hero.Location.X, 0);
        }

        [Fact]
        public void DamageTileHurtsTheHeroOnceWhileItBlinks()
        {
            this.Stage();
            this.Hero.Location = new Vector2(688f, 640f);

            this.Run(2);
            Assert.Equal(90f, this.Memory(MemoryType.Hp));
            this.Run(60);
            // While the hero blinks after the first hit, standing on the tile must cost nothing;
            // the second hit lands only after the blink ends.
            Assert.Equal(90f, this.Memory(MemoryType.Hp));
            this.Run(40);
            Assert.Equal(80f, this.Memory(MemoryType.Hp));
        }

        [Fact]
        public void LiftMovesThroughItsCourseAndCarriesTheHeroUpSidewaysAndDown()
        {
            this.Stage();
            AnimeGadgetLayoutObject lift = this.Gadget("Lift");

            // Waits until the lift first leaves its starting height of 560, which must happen
            // while it is still at X 2000.
            this.RunWhile(() => lift.Location.Y == 560f);
            Assert.Equal(2000f, lift.Location.X, 0);
            this.Hero.Location = lift.Location + new Vector2(0f, -60f);
            this.Run(60);
            Assert.Equal(480f, lift.Location.Y, 0);
            // The hero is dropped 60 pixels above the lift and must end up riding it 16 pixels
            // above the lift's location.
            Assert.Equal(lift.Location.Y - 16f, this.Hero.Location.Y, 0);
            this.RunWhile(() => lift.Location.X == 2000f);
            Assert.Equal(400f, lift.Location.Y, 0);
            this.RunWhile(() => lift.Location.Y == 400f);
            Assert.Equal(1700f, lift.Location.X, 0);
            Assert.Equal(1700f, this.Hero.Location.X, 0);
            // After the sideways leg the hero must have been carried to X 1700 and still ride 16
            // pixels above the lift at 400.
            Assert.Equal(384f, this.Hero.Location.Y, 0);
            this.RunWhile(() => lift.Location.X == 1700f);
            Assert.Equal(560f, lift.Location.Y, 0);
            Assert.Equal(lift.Location.Y - 16f, this.Hero.Location.Y, 0);

            // Made a course that turns back once: out to its third point and back, it rests at its first point.
            CourseGadgetLayoutData course = lift.SrcData.CourseGadgetLayoutData;
            course.Loop = false;
            course.TurnLoop = true;
            course.LoopCount = 0;
            // The private loop counter is reset by reflection, so the changed LoopCount and
            // TurnLoop apply from a count of zero.
            typeof(GadgetLayoutObject<AnimeGadgetLayoutData>).GetField("courseLoopCnt", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lift, 0);
            this.Run(900);
            Assert.Equal(new Vector2(1700f, 560f), lift.Location);
        }

        [Fact]
        public void EnemyWakesInCameraRangeHurtsByTouchAndDiesToBulletsForScoreAndAHeartThatHeals()
        {
            this.Stage();
            AnimeGadgetLayoutObject slime = this.Gadget("Slime");
            Assert.False(slime.Active);
            int items = this.Items();

            // Moving the hero near the slime brings it into camera range; one frame must be enough
            // to wake it.
            this.Hero.Location = new Vector2(1250f, 640f);
            this.Run(1);
            Assert.True(slime.Active);
            this.Hold(Play.ButtonB, 1);
            this.Run(15);
            // One bullet must leave the slime with 10 hit points, so a second bullet kills it.
            Assert.Equal(10f, slime.GetStatusParam(StatusParamType.HitPoint));
            this.Run(100);   // the slime blinks 1.5 s after a hit; meanwhile it walks into the hero
            Assert.Equal(90f, this.Memory(MemoryType.Hp));
            this.Hold(Play.ButtonB, 1);
            this.Run(5);
            Assert.DoesNotContain(slime, this.Layer.AnimeGadgetObjectList);
            Assert.NotNull(this.Gadget("Explosion"));
            Assert.Equal(500f, this.Memory(MemoryType.Score));
            // The dead slime must leave an explosion gadget, raise the score to 500 and add one
            // item.
            Assert.Equal(items + 1, this.Items());

            this.Hold(Play.DPadRight, 30);
            Assert.Equal(items, this.Items());
            // Walking right must pick up that item, bringing the item count back down and HP back
            // up to 100.
            Assert.Equal(100f, this.Memory(MemoryType.Hp));
        }

        [Fact]
        public void HeroKeepsItsSpeedWhenHurt()
        {
            this.Stage();
            this.Engine.ProjectData.GetMemoryItem(MemoryType.Hp).Value = 30f;

            this.Hold(Play.DPadRight, 20);
            // With HP at 30 the same hold must still cover 120 to 200, the distance walked at full
            // HP.
            Assert.Equal(200f, this.Hero.Location.X, 0);
        }

        [Fact]
        public void FallingOutOfTheStageCostsALife()
        {
            this.Stage();
            this.Run(370);
            // After 370 frames tile [20, 35] has no parameter, so the ground under X 1150 is gone.
            Assert.Null(this.Layer.TileObjects[20, 35].TileParam);

            this.Hero.Location = new Vector2(1150f, 600f);
            this.Run(30);
            Assert.Equal(0f, this.Memory(MemoryType.Hp));
            Assert.Equal(2f, this.Memory(MemoryType.PlayerCnt));
            // A fall must empty HP, take the player count down to 2 and set Retry to 1.
            Assert.Equal(1f, this.Memory("Retry"));
        }

        [Fact]
        public void WalkingIntoCoinsPicksThemUp()
        {
            this.Stage();
            int items = this.Items();
            this.Hero.Location = new Vector2(560f, 640f);

            this.Hold(Play.DPadRight, 30);
            Assert.Equal(40f, this.Memory(MemoryType.Coin));
            // Two coin items must be removed from the layer, raising the coin memory to 40.
            Assert.Equal(items - 2, this.Items());
        }

        [Fact]
        public void UsingTheSwordAttachesItsGadgetToTheHero()
        {
            this.Stage();
            this.Engine.ProjectData.MaterialData.GetMemoryItem("SwordCount").Value = 1f;

            // Y, then Down, then A, each held for one frame, is the input order that uses the
            // sword.
            this.Hold(Play.ButtonY, 1);
            this.Hold(Play.DPadDown, 1);
            this.Hold(Play.ButtonA, 1);
            Assert.Equal("SwordGadget", this.Hero.ChildAnimeGadgetLayoutObjects[0].AnimeGadgetData.Name);
            Assert.Equal(0f, this.Memory("SwordCount"));
        }

        [Fact]
        public void DoorLeadsToTheShopRoomAndBack()
        {
            this.GoTo("Top2D", "Town", "Enter");
            PlayerAnimeGadgetLayoutObject hero = this.Hero;
            // The first canvas link of the layer is set to need Up, so standing on the door
            // without pressing Up must not start a wipe.
            this.Layer.SrcData.CanvasLinkDatas[0].LinkBeforeCanvasEffectParam.CheckButton = ButtonType.Up;   // taken while Up is held
            hero.Location = new Vector2(640f, 160f);
            this.Run(10);
            Assert.False(this.Engine.Wiper.Wipe);

            this.Hold(Play.DPadUp, 10);
            Assert.True(this.Engine.Wiper.Wipe);
            this.Wiped();
            Assert.Equal("ShopRoom", this.Engine.CurrentPlugInCanvas.SrcData.Name);
            // The same hero object must carry over into the shop room, placed at (640, 640).
            Assert.Same(hero, this.Hero);
            Assert.Equal(new Vector2(640f, 640f), hero.Location);
            this.Hold(Play.DPadDown, 10);
            this.Hold(Play.DPadUp, 20);
            this.Wiped();
            Assert.Equal("Town", this.Engine.CurrentPlugInCanvas.SrcData.Name);
            // Going back must put the hero at the door's spot in the town, (640, 160).
            Assert.Equal(new Vector2(640f, 160f), hero.Location);
        }

        [Fact]
        public void PortalBranchesIntoTheGravityPlugIn()
        {
            this.GoTo("Top2D", "Town", "Enter");
            this.Hero.Location = new Vector2(1080f, 360f);

            this.Hold(Play.DPadRight, 10);
            this.Wiped();
            Assert.Equal("Gravity", this.Engine.CurrentPlugInData.TypeName);
            Assert.Equal(PlugInType.Gravity, this.Engine.CurrentPlugInData.PlugInType);
            Assert.Equal("Stage1", this.Engine.CurrentPlugInCanvas.SrcData.Name);
            // Entering the Gravity stage this way must also reset the GoStage memory to 0.
            Assert.Equal(0f, this.Memory("GoStage"));
        }

        [Fact]
        public void CanvasesBranchOnMemoryButtonTimeAndSwitch()
        {
            // Ends the opening wipe before the title cursor is set; a cursor value of 2 must
            // branch to LoadMenu, and B must return to Title.
            this.Wiped();
            this.Engine.ProjectData.MaterialData.GetMemoryItem("TitleCursor").Value = 2f;
            this.Run(1);
            this.Wiped();
            Assert.Equal("LoadMenu", this.Engine.CurrentPlugInCanvas.SrcData.Name);
            this.Hold(Play.ButtonB, 1);
            this.Wiped();
            Assert.Equal("Title", this.Engine.CurrentPlugInCanvas.SrcData.Name);

            this.GoTo("Top2D", "Intro", "NewGame");
            // Thirty frames on the intro, with no input, must be enough for it to branch to Town.
            this.Run(30);
            this.Wiped();
            Assert.Equal("Town", this.Engine.CurrentPlugInCanvas.SrcData.Name);

            this.Stage();
            this.Hero.Location = new Vector2(2400f, 640f);
            // Walking right from X 2400 must reach the stage's end and branch to StageClear.
            this.Hold(Play.DPadRight, 10);
            this.Wiped();
            Assert.Equal("StageClear", this.Engine.CurrentPlugInCanvas.SrcData.Name);
        }

    }
}
