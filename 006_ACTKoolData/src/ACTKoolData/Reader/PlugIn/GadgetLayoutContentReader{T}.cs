/*
 * Extends the layout reader for gadget layouts. After the shared layout fields, it reads a color,
 * a course name and a course point name into the instance that a derived reader supplies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// ガジェットレイアウトのコンテントリーダーに使われるベースクラス
	/// </summary>
	/// <typeparam name="T">ガジェットレイアウトのクラスタイプ</typeparam>
	public class GadgetLayoutContentReader<T> : LayoutContentReader<T>
	{
		protected override T Read(ContentReader input, T existingInstance)
		{
			GadgetLayoutData instance = base.Read(input, existingInstance) as GadgetLayoutData;
			instance.Color = input.ReadColor();
			instance.CourseName = input.ReadString();
			instance.CoursePointName = input.ReadString();
			return existingInstance;
		}
	}
}
