/*
 * Project-wide game data: the start plug-in, canvas and link names, the vibration flag, material
 * data, menu data and a three-level flowchart link tree. The static members are shared by every
 * instance: the text ResourceManager and three reused DrawParam objects. The memory and switch
 * helpers index MaterialData's system item collections by enum value, so MaterialData must be
 * assigned before they are called. AddMemory adds a value and clamps the result into a range.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Microsoft.Xna.Framework;
using ACTKoolData.Material;
using ACTKoolData.Menu;
using ACTKoolData.PlugIn;

namespace ACTKoolData
{
    /// <summary>
    /// ACT-Koolプロジェクトのデータです。
    /// </summary>
    public class ProjectData
    {
        /// <summary>
        /// 連結の最大数です。ConnectIndex はこれより小さい値です。
        /// </summary>
        public const int MaxConnect = 4;

        /// <summary>
        /// Static, so every ProjectData shares one ResourceManager. It is null until something
        /// assigns it.
        /// </summary>
        private static ResourceManager resourceManager;
        /// <summary>
        /// テキストの文字列を持つリソース(ゲームの Text.resx)を取得または設定します。
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return ProjectData.resourceManager; }
            set { ProjectData.resourceManager = value; }
        }

        /// <summary>
        /// Created once when the type initialises. The getter returns this same object every call;
        /// readonly fixes the reference, not the object's contents.
        /// </summary>
        private static readonly DrawParam drawParam = new DrawParam();
        /// <summary>
        /// 全体の描画に使い回す描画パラメータを取得します。
        /// </summary>
        public static DrawParam DrawParam
        {
            get { return ProjectData.drawParam; }
        }

        private static readonly DrawParam frameDrawParam = new DrawParam();
        /// <summary>
        /// フレームの描画に使い回す描画パラメータを取得します。
        /// </summary>
        public static DrawParam FrameDrawParam
        {
            get { return ProjectData.frameDrawParam; }
        }

        private static readonly DrawParam objectDrawParam = new DrawParam();
        /// <summary>
        /// オブジェクトの描画に使い回す描画パラメータを取得します。
        /// </summary>
        public static DrawParam ObjectDrawParam
        {
            get { return ProjectData.objectDrawParam; }
        }

        private string startPlugInTypeName;
        /// <summary>
        /// 開始するプラグインの種類名を取得または設定します。
        /// </summary>
        public string StartPlugInTypeName
        {
            get { return this.startPlugInTypeName; }
            set { this.startPlugInTypeName = value; }
        }

        private string startCanvasName;
        /// <summary>
        /// 開始するキャンバス名を取得または設定します。
        /// </summary>
        public string StartCanvasName
        {
            get { return this.startCanvasName; }
            set { this.startCanvasName = value; }
        }

        private string startLinkName;
        /// <summary>
        /// 開始時のフローチャートリンク名を取得または設定します。
        /// </summary>
        public string StartLinkName
        {
            get { return this.startLinkName; }
            set { this.startLinkName = value; }
        }

        private bool useVibration;
        /// <summary>
        /// 振動を使うかを取得または設定します。
        /// </summary>
        public bool UseVibration
        {
            get { return this.useVibration; }
            set { this.useVibration = value; }
        }

        private MaterialData materialData;
        /// <summary>
        /// 素材データを取得または設定します。
        /// </summary>
        public MaterialData MaterialData
        {
            get { return this.materialData; }
            set { this.materialData = value; }
        }

        private MenuData menuData;
        /// <summary>
        /// メニューデータを取得または設定します。
        /// </summary>
        public MenuData MenuData
        {
            get { return this.menuData; }
            set { this.menuData = value; }
        }

        /// <summary>
        /// Keyed by plug-in type name, then canvas name, then link name. GetFlowchartLinkData walks
        /// the levels in that order.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, FlowchartLinkData>>> plugInFlowchartLinkDataDic;
        /// <summary>
        /// プラグイン名、キャンバス名、リンク名で引くフローチャートリンクデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<string, FlowchartLinkData>>> PlugInFlowchartLinkDataDic
        {
            get { return this.plugInFlowchartLinkDataDic; }
            set { this.plugInFlowchartLinkDataDic = value; }
        }

        /// <summary>
        /// フローチャートリンクデータを取得します。
        /// </summary>
        /// <param name="plugInTypeName">プラグインの種類名です。</param>
        /// <param name="canvasName">キャンバス名です。</param>
        /// <param name="linkName">リンク名です。</param>
        /// <returns>見つからない時は null を返します。</returns>
        public FlowchartLinkData GetFlowchartLinkData(string plugInTypeName, string canvasName, string linkName)
        {
            // Each level is only searched if the level above was found. For example, ("Top2D",
            // "Title", "Start") looks up Top2D, then Title, then Start; if "Title" is absent,
            // linkDic is null and null is returned without a third lookup.
            Dictionary<string, Dictionary<string, FlowchartLinkData>> canvasDic = Util.GetData(this.plugInFlowchartLinkDataDic, plugInTypeName);
            Dictionary<string, FlowchartLinkData> linkDic = canvasDic == null ? null : Util.GetData(canvasDic, canvasName);
            return linkDic == null ? null : Util.GetData(linkDic, linkName);
        }

        /// <summary>
        /// システムメモリアイテムを取得します。
        /// </summary>
        /// <param name="memoryType">メモリの種類です。</param>
        /// <returns>システムメモリアイテムを返します。</returns>
        public MemoryItem GetMemoryItem(MemoryType memoryType)
        {
            // The enum's numeric value is the index, so SystemMemoryItems must be ordered like
            // MemoryType. Unlike the switch helpers there is no null check here: a null entry
            // makes GetMemoryValue and SetMemoryValue throw NullReferenceException.
            return this.materialData.SystemMemoryItems[(int)memoryType];
        }

        /// <summary>
        /// システムメモリの値を取得します。
        /// </summary>
        /// <param name="memoryType">メモリの種類です。</param>
        /// <returns>メモリの値を返します。</returns>
        public float GetMemoryValue(MemoryType memoryType)
        {
            return this.GetMemoryItem(memoryType).Value;
        }

        /// <summary>
        /// システムメモリの値を設定します。
        /// </summary>
        /// <param name="memoryType">メモリの種類です。</param>
        /// <param name="value">設定する値です。</param>
        public void SetMemoryValue(MemoryType memoryType, float value)
        {
            this.GetMemoryItem(memoryType).Value = value;
        }

        /// <summary>
        /// システムスイッチがオンかを取得します。
        /// </summary>
        /// <param name="switchType">スイッチの種類です。</param>
        /// <returns>オンの時は true を返します。プロジェクトに無いスイッチは false です。</returns>
        public bool IsSwitchOn(SwitchType switchType)
        {
            // Switches are indexed by SwitchType's numeric value. A null slot means the project
            // has no such switch.
            SwitchItem switchItem = this.materialData.SystemSwitchItems[(int)switchType];
            // The && short-circuits, so a null entry reads as off without touching On.
            return switchItem != null && switchItem.On;
        }

        /// <summary>
        /// システムスイッチを設定します。
        /// </summary>
        /// <param name="switchType">スイッチの種類です。</param>
        /// <param name="on">オンの時は true です。プロジェクトに無いスイッチは何もしません。</param>
        public void SetSwitch(SwitchType switchType, bool on)
        {
            SwitchItem switchItem = this.materialData.SystemSwitchItems[(int)switchType];
            // A null entry is skipped silently, so setting a switch the project lacks has no
            // effect.
            if (switchItem != null) switchItem.On = on;
        }

        /// <summary>
        /// メモリに値を足し、0 から最大値の間に収めます。
        /// </summary>
        /// <param name="memoryItem">メモリアイテムです。</param>
        /// <param name="add">足す値です。</param>
        /// <param name="max">最大値です。</param>
        public void AddMemory(MemoryItem memoryItem, float add, float max)
        {
            // The lower bound is fixed at 0. For example, Value 5 with add -8 and max 10 gives
            // Clamp(-3, 0, 10) = 0.
            this.AddMemory(memoryItem, add, 0, max);
        }

        /// <summary>
        /// メモリに値を足し、最小値から最大値の間に収めます。
        /// </summary>
        /// <param name="memoryItem">メモリアイテムです。</param>
        /// <param name="add">足す値です。</param>
        /// <param name="min">最小値です。</param>
        /// <param name="max">最大値です。</param>
        public void AddMemory(MemoryItem memoryItem, float add, float min, float max)
        {
            // The sum is computed first and then clamped. For example, Value 95 with add 10, min 0
            // and max 100 gives Clamp(105, 0, 100) = 100, and the item's Value is overwritten.
            memoryItem.Value = MathHelper.Clamp(memoryItem.Value + add, min, max);
        }
    }
}
