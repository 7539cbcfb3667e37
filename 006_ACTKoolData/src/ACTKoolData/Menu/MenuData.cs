/*
 * Holds the menu definitions in five name-keyed dictionaries: parts, cursors, items, canvases and
 * cursor layouts. Each dictionary is exposed through a settable property and a typed lookup
 * method. Every Get method passes its dictionary and key to Util.GetData, so the result for a
 * missing key or a null dictionary is decided by that helper. The action program reader uses
 * GetPartsData and GetItemData to resolve the names it reads into the objects they refer to.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ACTKoolData.Menu
{
	/// <summary>
	/// メニュー全般のデータです。
	/// </summary>
	public class MenuData
	{
		/// <summary>
		/// Keyed by part name; message window parts named in action programs are looked up here.
		/// </summary>
		private Dictionary<string, PartsData> _PartsDataDic;
		/// <summary>
		/// パーツのデータです。
		/// </summary>
		public Dictionary<string, PartsData> PartsDataDic
		{
			get { return _PartsDataDic; }
			// The setter keeps the caller's dictionary object itself, so entries the caller adds
			// or removes later show up in lookups.
			set { _PartsDataDic = value; }
		}

		private Dictionary<string, CursorData> _CursorDataDic;
		/// <summary>
		/// カーソルのデータです。
		/// </summary>
		public Dictionary<string, CursorData> CursorDataDic
		{
			get { return _CursorDataDic; }
			set { _CursorDataDic = value; }
		}

		/// <summary>
		/// Keyed by item name; the transfer item of an action program is resolved through this
		/// dictionary.
		/// </summary>
		private Dictionary<string, ItemData> _ItemDataDic;
		/// <summary>
		/// アイテムのデータです。
		/// </summary>
		public Dictionary<string, ItemData> ItemDataDic
		{
			get { return _ItemDataDic; }
			set { _ItemDataDic = value; }
		}

		private Dictionary<string, MenuCanvasData> _MenuCanvasDataDic;
		/// <summary>
		/// メニューキャンバスのデータです。
		/// </summary>
		public Dictionary<string, MenuCanvasData> MenuCanvasDataDic
		{
			get { return _MenuCanvasDataDic; }
			set { _MenuCanvasDataDic = value; }
		}

		private Dictionary<string, CursorLayoutData> _CursorLayoutDataDic;
		/// <summary>
		/// カーソルレイアウトのデータです。
		/// </summary>
		public Dictionary<string, CursorLayoutData> CursorLayoutDataDic
		{
			get { return _CursorLayoutDataDic; }
			set { _CursorLayoutDataDic = value; }
		}
		
		/// <summary>
		/// PartsDataを取得します。
		/// </summary>
		/// <param name="key">取得するPartsDataの名前です。</param>
		/// <returns>取得したPartsDataを返します。</returns>
		public PartsData GetPartsData(string key)
		{
			// The property is read on each call, so replacing PartsDataDic after loading changes
			// what later lookups return.
			return Util.GetData<PartsData>(PartsDataDic, key);
		}
		
		/// <summary>
		/// CursorDataを取得します。
		/// </summary>
		/// <param name="key">取得するCursorDataの名前です。</param>
		/// <returns>取得したCursorDataを返します。</returns>
		public CursorData GetCursorData(string key)
		{
			return Util.GetData<CursorData>(CursorDataDic, key);
		}
		
		/// <summary>
		/// ItemDataを取得します。
		/// </summary>
		/// <param name="key">取得するItemDataの名前です。</param>
		/// <returns>取得したItemDataを返します。</returns>
		public ItemData GetItemData(string key)
		{
			return Util.GetData<ItemData>(ItemDataDic, key);
		}
		
		/// <summary>
		/// MenuCanvasDataを取得します。
		/// </summary>
		/// <param name="key">取得するMenuCanvasDataの名前です。</param>
		/// <returns>取得したMenuCanvasDataを返します。</returns>
		public MenuCanvasData GetMenuCanvasData(string key)
		{
			return Util.GetData<MenuCanvasData>(MenuCanvasDataDic, key);
		}

		/// <summary>
		/// CursorLayoutDataを取得します。
		/// </summary>
		/// <param name="key">取得するCursorLayoutDataの名前です。</param>
		/// <returns>取得したCursorLayoutDataを返します。</returns>
		public CursorLayoutData GetCursorLayoutData(string key)
		{
			return Util.GetData<CursorLayoutData>(CursorLayoutDataDic, key);
		}

	}
}
