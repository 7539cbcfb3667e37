/*
 * Checks the memory and switch rules of ProjectData and MaterialData on hand-built projects, plus
 * the three-level lookup of flowchart links. Project puts each item into the name dictionary. Each
 * non-User item also goes into the system array slot numbered by its type, so lookups by name and
 * by type reach the same object. Most tests change values through one path, either ProjectData or
 * the item, and read them back through the other.
 */
using System;
using System.Collections.Generic;
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// The rules of the project's memories, switches and flowchart links.
    /// </summary>
    public class MaterialDataTests
    {
        /// <summary>
        /// A project whose material holds the given memories and switches, placed as ProjectContentReader places them.
        /// </summary>
        static ProjectData Project(MemoryItem[] memoryItems, SwitchItem[] switchItems)
        {
            MaterialData materialData = new MaterialData();
            materialData.MemoryItemDic = new Dictionary<string, MemoryItem>();
            materialData.SwitchItemDic = new Dictionary<string, SwitchItem>();
            foreach (MemoryItem memoryItem in memoryItems)
            {
                // The key is the type name plus the current count, for example PlayerCoin0. Two
                // items of the same type therefore never collide in the dictionary.
                materialData.MemoryItemDic.Add(memoryItem.MemoryType.ToString() + materialData.MemoryItemDic.Count, memoryItem);
                // User items live only in the dictionary. System items also fill the array slot at
                // their type's number, which is what every lookup by type reads.
                if (memoryItem.MemoryType != MemoryType.User) materialData.SystemMemoryItems[(byte)memoryItem.MemoryType] = memoryItem;
            }
            foreach (SwitchItem switchItem in switchItems)
            {
                materialData.SwitchItemDic.Add(switchItem.SwitchType.ToString() + materialData.SwitchItemDic.Count, switchItem);
                if (switchItem.SwitchType != SwitchType.User) materialData.SystemSwitchItems[(byte)switchItem.SwitchType] = switchItem;
            }
            ProjectData projectData = new ProjectData();
            projectData.MaterialData = materialData;
            return projectData;
        }

        [Fact]
        public void SystemMemoriesAndSwitchesAreReachedByTheirTypeUnderEveryName()
        {
            MemoryItem coin = new MemoryItem(MemoryType.PlayerCoin, 5);
            SwitchItem save = new SwitchItem(SwitchType.Save, false);
            ProjectData projectData = Project(new[] { coin }, new[] { save, new SwitchItem(SwitchType.User, true) });

            // The item was created as PlayerCoin but is set through Coin. The asserts below expect
            // both type names to reach the same object and the value 12.
            projectData.SetMemoryValue(MemoryType.Coin, 12);
            projectData.SetSwitch(SwitchType.Save, true);
            // This project has no Load switch. Setting it must not throw, and the switch still
            // reads as off afterwards.
            projectData.SetSwitch(SwitchType.Load, true);

            Assert.Same(coin, projectData.GetMemoryItem(MemoryType.Coin));
            Assert.Equal(12, projectData.GetMemoryValue(MemoryType.PlayerCoin));
            Assert.True(save.On);
            Assert.True(projectData.IsSwitchOn(SwitchType.Save));
            Assert.False(projectData.IsSwitchOn(SwitchType.Load));
        }

        [Fact]
        public void SystemTypesFitTheFixedArraysOfTheMaterial()
        {
            MaterialData materialData = new MaterialData();
            // Every enum value must fall inside the fixed arrays. Otherwise, placing a system item
            // at its type's number would index past the end.
            foreach (MemoryType memoryType in Enum.GetValues(typeof(MemoryType)))
                Assert.InRange((int)memoryType, 0, materialData.SystemMemoryItems.Length - 1);
            foreach (SwitchType switchType in Enum.GetValues(typeof(SwitchType)))
                Assert.InRange((int)switchType, 0, materialData.SystemSwitchItems.Length - 1);
            // SEType.User is skipped, so only the system sound effect types are held to the
            // array's length.
            foreach (SEType seType in Enum.GetValues(typeof(SEType)))
                if (seType != SEType.User) Assert.InRange((int)seType, 0, materialData.SystemSEItems.Length - 1);
        }

        [Fact]
        public void AddMemoryClampsToItsRange()
        {
            MemoryItem score = new MemoryItem(MemoryType.Score, 20);
            ProjectData projectData = Project(new[] { score }, new SwitchItem[0]);

            // The score starts at 20. Adding 50 gives 70, which is clamped to the upper bound 30.
            projectData.AddMemory(score, 50, 10, 30);
            Assert.Equal(30, score.Value);
            // Only one bound is given here, and the lower limit is 0. So 30-100 = -70 ends at 0.
            projectData.AddMemory(score, -100, 30);
            Assert.Equal(0, score.Value);
            // 0+7.5 stays 7.5, so values are kept as floats and are not rounded.
            projectData.AddMemory(score, 7.5f, 30);
            Assert.Equal(7.5f, score.Value);
        }

        [Fact]
        public void MemoryStaysUnderItsLinkedMax()
        {
            MemoryItem hp = new MemoryItem(MemoryType.Hp, 80);
            MemoryItem maxHp = new MemoryItem(MemoryType.MaxHp, 100);
            hp.LinkMemoryItem = maxHp;
            // The two items point at each other. Only maxHp is marked MaxType below, which makes
            // it the cap for hp.
            maxHp.LinkMemoryItem = hp;
            maxHp.MaxType = true;

            // Setting 150 on hp is clamped to maxHp's 100.
            hp.Value = 150;
            Assert.Equal(100, hp.Value);
            // Lowering the max to 60 pulls hp down with it.
            maxHp.Value = 60;
            Assert.Equal(60, hp.Value);
            // Raising the max again leaves hp at 60. The link only lowers the value, it never
            // raises it.
            maxHp.Value = 200;
            Assert.Equal(60, hp.Value);
        }

        [Fact]
        public void ResetRestoresEveryInitialValue()
        {
            MemoryItem time = new MemoryItem(MemoryType.GameTime, 300);
            MemoryItem user = new MemoryItem(MemoryType.User, 1);
            SwitchItem exit = new SwitchItem(SwitchType.User, false);
            ProjectData projectData = Project(new[] { time, user }, new[] { exit });
            time.Value = 12;
            user.Value = 9;
            exit.On = true;

            // Reset restores the value each item was constructed with, for system memories, User
            // memories and switches alike.
            projectData.MaterialData.Reset();

            Assert.Equal(300, time.Value);
            Assert.Equal(1, user.Value);
            Assert.False(exit.On);
        }

        [Fact]
        public void FlowchartLinkIsFoundByPlugInCanvasAndNameOrNull()
        {
            FlowchartLinkData start = new FlowchartLinkData();
            ProjectData projectData = new ProjectData();
            // The link is nested three levels deep: plug-in type name, then canvas name, then link
            // name.
            projectData.PlugInFlowchartLinkDataDic = new Dictionary<string, Dictionary<string, Dictionary<string, FlowchartLinkData>>>
            {
                { "Top2D", new Dictionary<string, Dictionary<string, FlowchartLinkData>> { { "Title", new Dictionary<string, FlowchartLinkData> { { "Start", start } } } } }
            };

            Assert.Same(start, projectData.GetFlowchartLinkData("Top2D", "Title", "Start"));
            // A miss at any one of the three levels returns null rather than throwing.
            Assert.Null(projectData.GetFlowchartLinkData("Gravity", "Title", "Start"));
            Assert.Null(projectData.GetFlowchartLinkData("Top2D", "Town", "Start"));
            Assert.Null(projectData.GetFlowchartLinkData("Top2D", "Title", "Door"));
        }
    }
}
