/*
 * Generic base reader that fills the shared layout fields into an instance supplied by a derived
 * reader and returns that same instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader
{
	/// <summary>
	///  レイアウトのコンテントリーダーに使われるベースクラス
	/// </summary>
	/// <typeparam name="T">レイアウトのクラスタイプ</typeparam>
	public class LayoutContentReader<T> : ContentTypeReader<T>
	{
		protected override T Read(ContentReader input, T existingInstance)
		{
			// 親の読み込み
			Util.ReadLayoutData(input, existingInstance as LayoutData);
			return existingInstance;
		}
	}
}
