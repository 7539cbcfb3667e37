using System;

namespace ACTKoolData.Material
{
	/// <summary>
	/// メモリー値変更イベントで発生するイベント情報を扱うクラスです。
	/// イベント情報はすべてプロパティを使用して取得してください。
	/// </summary>
	public class MemoryValueChangeEventArgs : EventArgs
	{
		#region プロパティ

		/// <summary>
		/// 変化前の値を取得します。
		/// </summary>
		public float PrevValue { get; private set; }

		/// <summary>
		/// 変化後の値を取得します。
		/// 変化をキャンセルしたい場合はCancelプロパティをtrueにしてください。
		/// その場合は変化前の値が使用されます。
		/// </summary>
		public float NewValue { get; private set; }

		/// <summary>
		/// メモリーの値変更をキャンセルするかどうかを取得または設定します。
		/// trueを設定すると変更をキャンセルします。
		/// </summary>
		public bool Cancel { get; set; }

		#endregion

		#region メソッド

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="prevValue">変化前の値。</param>
		/// <param name="newValue">変化後の値。</param>
		public MemoryValueChangeEventArgs(float prevValue, float newValue)
		{
			// 値の設定
			PrevValue = prevValue;
			// Cancel is not set here, so it starts false and a handler must set it to cancel. Both
			// values are fixed once constructed.
			NewValue = newValue;
		}

		#endregion
	}
}
