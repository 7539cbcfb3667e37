/*
 * Loads the sample content files through the project's own content managers and checks what they
 * resolve. That covers the start link, the slots of system memories and switches, the menu canvas
 * grid and its shared references, the plug-in canvases with their layers, gadgets and courses, and
 * the links and branches between canvases and plug-in files. One game, started when the class is
 * first used, provides the services the managers need. Each test loads a fresh ProjectData from
 * the Content folder. Plug-in files are loaded with that ProjectData, because their cross-file
 * branches point into its flowchart links.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.Menu;
using ACTKoolData.PlugIn;
using ACTKoolData.Reader;
using ACTKoolData.Reader.PlugIn;
using Microsoft.Xna.Framework;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// The files the editor stand-in writes, read through the real readers as the engine loads them:
    /// ProjectContentManager, then PlugInContentManager (in a running game: the readers load textures).
    /// </summary>
    public class SampleContentTests
    {
        /// <summary>
        /// The game is shared by every test in the class, and it is never disposed.
        /// </summary>
        static readonly Game game = Play.Start();

        static ProjectData LoadProject()
        {
            // A new manager is made on each call, so tests do not share a cached ProjectData.
            return new ProjectContentManager(game.Services, "Content").Load<ProjectData>("ProjectData");
        }

        static PlugInData LoadPlugIn(ProjectData projectData, string name)
        {
            // The asset name is built from the plug-in name, for example PlugIn\TypeGravity.
            return new PlugInContentManager(game.Services, "Content", projectData).Load<PlugInData>("PlugIn\\Type" + name);
        }

        [Fact]
        public void ProjectStartsWithAFadeInLinkThatStartsTheTitleBGM()
        {
            ProjectData projectData = LoadProject();

            // The tuple compares the start plug-in type, the canvas and the link name in a single
            // assert.
            Assert.Equal(("Top2D", "Title", "Start"), (projectData.StartPlugInTypeName, projectData.StartCanvasName, projectData.StartLinkName));
            LinkEffectParam effect = projectData.GetFlowchartLinkData("Top2D", "Title", "Start").AfterEffectParam;
            Assert.Equal(WipeEffectType.Black, effect.WipeEffect);
            // The BGM effect is a combination of flags: change the BGM, and begin it.
            Assert.Equal(BGMEffectType.Change | BGMEffectLinkType.Begin, effect.BGMEffect);
            Assert.Equal("TitleBGM", effect.ChangeBGMName);
        }

        [Fact]
        public void SystemMemoriesAndSwitchesTakeTheirSlotsAndValuesMeetTheirMax()
        {
            MaterialData materialData = LoadProject().MaterialData;

            // Each non-User memory must be the very object held in the slot numbered by its type.
            // The switches below follow the same rule.
            foreach (MemoryItem memoryItem in materialData.MemoryItemDic.Values.Where(m => m.MemoryType != MemoryType.User))
                Assert.Same(memoryItem, materialData.SystemMemoryItems[(int)memoryItem.MemoryType]);
            foreach (SwitchItem switchItem in materialData.SwitchItemDic.Values.Where(s => s.SwitchType != SwitchType.User))
                Assert.Same(switchItem, materialData.SystemSwitchItems[(int)switchItem.SwitchType]);
            Assert.Equal(MemoryType.RopesValue, materialData.MemoryItemDic.Values.Last().MemoryType);
            Assert.Equal(SwitchType.Complete, materialData.SwitchItemDic.Values.Last().SwitchType);
            MemoryItem hp = materialData.SystemMemoryItems[(int)MemoryType.Hp];
            // HP is linked to the MaxHp item, and that item carries MaxType. This is the pair that
            // keeps HP under its max.
            Assert.Same(materialData.SystemMemoryItems[(int)MemoryType.MaxHp], hp.LinkMemoryItem);
            Assert.True(hp.LinkMemoryItem.MaxType);
            Assert.NotNull(materialData.SystemSEItems[(int)SEType.CoinUp]);
            // Exit is found by name, and it is a User switch rather than a system one.
            Assert.Equal(SwitchType.User, materialData.GetSwitchItem("Exit").SwitchType);
        }

        [Fact]
        public void MenuCanvasHoldsItsGridOfPartsCursorsAndItemLayouts()
        {
            MenuData menuData = LoadProject().MenuData;
            MenuCanvasData hud = menuData.GetMenuCanvasData("HudMenu");

            CanvasLayoutData layout = hud.CanvasLayoutDatas[0, 0];
            // The layout array holds one entry for each grid cell, lines times columns.
            Assert.Equal(hud.CanvasLineCount * hud.CanvasColumnCount, hud.CanvasLayoutDatas.Length);
            Assert.IsType<HorzMeterLayoutData>(layout.PartsLayoutDataDic["HpMeter"]);
            NumberLayoutData coin = Assert.IsType<NumberLayoutData>(layout.PartsLayoutDataDic["CoinNumber"]);
            Assert.Equal(MemoryType.Coin, coin.MemoryItem.MemoryType);
            Assert.True(coin.ZeroSet);
            WindowLayoutData window = Assert.IsType<WindowLayoutData>(layout.PartsLayoutDataDic["HudWindow"]);
            Assert.Equal("Y: menu", window.TextItem.Text);
            CursorLayoutData cursor = Assert.Single(layout.CursorLayoutDatas);
            Assert.Same(cursor, hud.CursorLayoutDataDic["PauseCursor"]);
            // The cursor's group at index 1 and the PausePotion layout are the same object. That
            // layout also points at the project's Potion item.
            Assert.Same(layout.ItemLayoutDataDic["PausePotion"], cursor.GroupLayoutDatas[1]);
            Assert.Same(menuData.GetItemData("Potion"), layout.ItemLayoutDataDic["PausePotion"].ItemData);

            // The same project with the HUD's grid two columns wide: the cell past its one stored layout is empty.
            byte[] bytes = File.ReadAllBytes(Path.Combine("Content", "ProjectData.xnb"));
            // Finds that byte pattern in the file and sets the byte 8 past its start to 2. The
            // copy is saved under a new asset name, so the manager loads it apart from
            // ProjectData.
            bytes[Encoding.Latin1.GetString(bytes).IndexOf("\u0007HudMenu\u0001\0\0\0\u0001", StringComparison.Ordinal) + 8] = 2;
            File.WriteAllBytes(Path.Combine("Content", "WideHudProjectData.xnb"), bytes);
            MenuCanvasData wide = new ProjectContentManager(game.Services, "Content").Load<ProjectData>("WideHudProjectData").MenuData.GetMenuCanvasData("HudMenu");
            Assert.NotEmpty(wide.CanvasLayoutDatas[0, 0].PartsLayoutDataDic);
            // The second cell exists, but its parts dictionary is empty rather than null.
            Assert.Empty(wide.CanvasLayoutDatas[0, 1].PartsLayoutDataDic);
        }

        [Fact]
        public void CanvasLayersHoldGadgetsCameraTilesAndResolvedCourses()
        {
            PlugInData gravity = LoadPlugIn(LoadProject(), "Gravity");
            CanvasData stage = gravity.GetCanvasData("Stage1");

            Assert.Equal(PlugInType.Gravity, gravity.PlugInType);
            // Compares the canvas's width and height together.
            Assert.Equal((2560, 720), (stage.Width, stage.Height));
            Assert.Same(gravity.GetTileData("Tiles"), stage.TileData);
            CanvasLayerData layer = stage.CanvasLayerDatas[0];
            Assert.NotEmpty(layer.LayoutTilePosDic);
            Assert.IsType<AnimeGadgetLayoutData>(layer.GadgetLayoutDataDic["Player"]);
            // The layer's one camera watches the same layout object as the Player entry.
            Assert.Same(layer.GadgetLayoutDataDic["Player"], layer.CameraGadgetLayoutDataDic.Values.Single().WatchGadgetLayoutData);
            GadgetLayoutData lift = layer.GadgetLayoutDataDic["Lift"];
            // Courses are resolved at canvas level. The lift shares the LiftCourse object, and its
            // course point is that course's P0.
            Assert.Same(stage.CourseGadgetLayoutDataDic["LiftCourse"], lift.CourseGadgetLayoutData);
            Assert.Same(lift.CourseGadgetLayoutData.GetCoursePointData("P0"), lift.CoursePointData);
            // A gadget with no course keeps a null course.
            Assert.Null(layer.GadgetLayoutDataDic["Player"].CourseGadgetLayoutData);
        }

        [Fact]
        public void LinksAndBranchesAreResolvedWithinAndAcrossPlugInFiles()
        {
            ProjectData projectData = LoadProject();
            PlugInData top2D = LoadPlugIn(projectData, "Top2D");
            CanvasData town = top2D.GetCanvasData("Town");
            CanvasData title = top2D.GetCanvasData("Title");

            CanvasLinkData door = Assert.Single(town.CanvasLayerDatas[0].CanvasLinkDatas);
            // A door within one plug-in file resolves straight to the target canvas object.
            Assert.Same(top2D.GetCanvasData("ShopRoom"), door.LinkAfterCanvasLocationParam.CanvasData);
            CanvasBranchConditionData newGame = title.CanvasBranchConditionDatas[0];
            // The title's branch is resolved from its canvas name to that canvas in the same file.
            Assert.Same(top2D.GetCanvasData(newGame.BranchCanvasName), newGame.BranchCanvasData);
            CanvasBranchConditionData toStage = Assert.Single(town.CanvasBranchConditionDatas);
            // A branch into another plug-in leaves BranchCanvasData null. Instead it holds the
            // project's flowchart link to Gravity's Stage1 Start.
            Assert.Null(toStage.BranchCanvasData);
            Assert.Same(projectData.GetFlowchartLinkData("Gravity", "Stage1", "Start"), toStage.BranchLinkData);
        }
    }
}
