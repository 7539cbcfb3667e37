/*
 * Holds the material tables of a project, each keyed by name, plus three fixed-size arrays of
 * system memory, switch and SE items. Name lookups pass the matching dictionary to Util.GetData.
 * Reset returns each named memory item and switch to its initial value. The dictionaries are
 * assigned from outside; only the system arrays are created here, with empty slots.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Material
{
	/// <summary>
	/// 素材全般のデータです。
	/// </summary>
	public class MaterialData
	{
		/// <summary>
		/// Starts null; the lookup methods pass it to Util.GetData as it is.
		/// </summary>
		private Dictionary<string, TextItem> _TextItemDic;
		/// <summary>
		/// テキストのデータです。
		/// </summary>
		public Dictionary<string, TextItem> TextItemDic
		{
			get { return _TextItemDic; }
			set { _TextItemDic = value; }
		}

		private Dictionary<string, BGMItem> _BGMItemDic;
		/// <summary>
		/// BGMのデータです。
		/// </summary>
		public Dictionary<string, BGMItem> BGMItemDic
		{
			get { return _BGMItemDic; }
			set { _BGMItemDic = value; }
		}

		private Dictionary<string, SEItem> _SEItemDic;
		/// <summary>
		/// SEのデータです。
		/// </summary>
		public Dictionary<string, SEItem> SEItemDic
		{
			get { return _SEItemDic; }
			set { _SEItemDic = value; }
		}

		private Dictionary<string, SpeakerItem> _SpeakerItemDic;
		/// <summary>
		/// 話者のデータです。
		/// </summary>
		public Dictionary<string, SpeakerItem> SpeakerItemDic
		{
			get { return _SpeakerItemDic; }
			set { _SpeakerItemDic = value; }
		}
	
		/// <summary>
		/// Reset enumerates this dictionary and SwitchItemDic, so both must be assigned before it
		/// is called.
		/// </summary>
		private Dictionary<string, MemoryItem> _MemoryItemDic;
		/// <summary>
		/// メモリアイテムのデータです。
		/// </summary>
		public Dictionary<string, MemoryItem> MemoryItemDic
		{
			get { return _MemoryItemDic; }
			set { _MemoryItemDic = value; }
		}

		private Dictionary<string, SwitchItem> _SwitchItemDic;
		/// <summary>
		/// スイッチのデータです。
		/// </summary>
		public Dictionary<string, SwitchItem> SwitchItemDic
		{
			get { return _SwitchItemDic; }
			set { _SwitchItemDic = value; }
		}

		/// <summary>
		/// The constructor gives this array 38 slots, each null until filled; assigning another
		/// array through the setter replaces that length.
		/// </summary>
		private MemoryItem[] _SystemMemoryItems;
		/// <summary>
		/// システムのメモリアイテムのデータです。固定値で38です。
		/// </summary>
		public MemoryItem[] SystemMemoryItems
		{
			get { return _SystemMemoryItems; }
			set { _SystemMemoryItems = value; }
		}

		private SwitchItem[] _SystemSwitchItems;
		/// <summary>
		/// システムのスイッチのデータです。固定値で10です。
		/// </summary>
		public SwitchItem[] SystemSwitchItems
		{
			get { return _SystemSwitchItems; }
			set { _SystemSwitchItems = value; }
		}

		private SEItem[] _SystemSEItems;
		/// <summary>
		/// システムのSEのデータです。固定値で13です。
		/// </summary>
		public SEItem[] SystemSEItems
		{
			get { return _SystemSEItems; }
			set { _SystemSEItems = value; }
		}
		
		/// <summary>
		/// コンストラクタです。
		/// システム用のデータ配列のサイズを規定値のサイズで初期化します。
		/// </summary>
		public MaterialData()
		{
			// The arrays get lengths 38, 10 and 13; their elements stay null here.
			SystemMemoryItems = new MemoryItem[38];
			SystemSwitchItems = new SwitchItem[10];
			SystemSEItems = new SEItem[13];
		}

		/// <summary>
		/// ファイルの種類からフォルダ名を生成します。
		/// </summary>
		/// <param name="fileType">ファイルの種類です。</param>
		/// <returns>フォルダ名を返します。</returns>
		public static string GetModuleFileFolder(MaterialFileType fileType)
		{
			// フォルダ名を作る
			string folder = "Module" + @"\";

			// Only Image, Font and Audio add a subfolder named after the enum value, so Font gives
			// "Module\Font\"; every other type returns just "Module\".
			switch (fileType)
			{
				case MaterialFileType.Image :
				case MaterialFileType.Font :
				case MaterialFileType.Audio :
					folder += fileType.ToString() + @"\";
					break;
			}

			return folder;
		}
		

		/// <summary>
		/// TextItemを取得します。
		/// </summary>
		/// <param name="key">取得するTextItemの名前です。</param>
		/// <returns>取得したTextItemを返します。</returns>
		public TextItem GetTextItem(string key)
		{
			// The six lookups share one pattern: the dictionary for the type and the key go to
			// Util.GetData.
			return Util.GetData<TextItem>(TextItemDic, key);
		}
		
		/// <summary>
		/// BGMItemを取得します。
		/// </summary>
		/// <param name="key">取得するBGMItemの名前です。</param>
		/// <returns>取得したBGMItemを返します。</returns>
		public BGMItem GetBGMItem(string key)
		{
			return Util.GetData<BGMItem>(BGMItemDic, key);
		}
		
		/// <summary>
		/// SEItemを取得します。
		/// </summary>
		/// <param name="key">取得するSEItemの名前です。</param>
		/// <returns>取得したSEItemを返します。</returns>
		public SEItem GetSEItem(string key)
		{
			return Util.GetData<SEItem>(SEItemDic, key);
		}
		
		/// <summary>
		/// SpeakerItemを取得します。
		/// </summary>
		/// <param name="key">取得するSpeakerItemの名前です。</param>
		/// <returns>取得したSpeakerItemを返します。</returns>
		public SpeakerItem GetSpeakerItem(string key)
		{
			return Util.GetData<SpeakerItem>(SpeakerItemDic, key);
		}

		/// <summary>
		/// MemoryItemを取得します。
		/// </summary>
		/// <param name="key">取得するMemoryItemの名前です。</param>
		/// <returns>取得したMemoryItemを返します。</returns>
		public MemoryItem GetMemoryItem(string key)
		{
			return Util.GetData<MemoryItem>(MemoryItemDic, key);
		}

		/// <summary>
		/// SwitchItemを取得します。
		/// </summary>
		/// <param name="key">取得するSwitchItemの名前です。</param>
		/// <returns>取得したSwitchItemを返します。</returns>
		public SwitchItem GetSwitchItem(string key)
		{
			return Util.GetData<SwitchItem>(SwitchItemDic, key);
		}


		/// <summary>
		/// システム素材を含むすべてのメモリアイテムとスイッチを初期値にセットします。
		/// </summary>
		public void Reset()
		{
			// メモリアイテムを初期化
			foreach (KeyValuePair<string, MemoryItem> item in MemoryItemDic)
			{
				// Each entry's own Initialize sets its starting value; the loops cover the two
				// dictionaries and leave the system arrays alone.
				item.Value.Initialize();
			}
			// スイッチを初期化
			foreach (KeyValuePair<string, SwitchItem> item in SwitchItemDic)
			{
				item.Value.Initialize();
			}
		}
	}
}
