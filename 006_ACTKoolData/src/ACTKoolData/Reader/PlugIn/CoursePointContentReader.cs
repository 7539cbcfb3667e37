/*
 * Rebuilds a CoursePointData from compiled content by reading a float time, a Vector2 offset and a
 * float memory value, in the same order the writer stored them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// CoursePointData型のContentTypeReaderです。
	/// </summary>
	public class CoursePointContentReader : ContentTypeReader<CoursePointData>
	{
		/// <summary>
		/// ContentReaderを使用してCoursePointDataを読み込み、再構成します。
		/// </summary>
		/// <param name="input">
		/// ContentReader。CoursePointDataオブジェクトの逆シリアル化に使用します。
		/// </param>
		/// <param name="existingInstance">
		/// 場合によっては、再利用されるオブジェクトです。
		/// 通常のコンテンツ読み込みでは、常にnullが渡されます。
		/// </param>
		protected override CoursePointData Read(ContentReader input,
			CoursePointData existingInstance)
		{
			// CoursePointDataをインスタンス化し、
			// データを読み込みます
			CoursePointData coursePointData = new CoursePointData();
			
			// Nothing here is read conditionally, so every course point takes 16 bytes in the
			// stream: 4 for the time, 8 for the offset and 4 for the memory value.
			coursePointData.Time = input.ReadSingle();
			coursePointData.Offset = input.ReadVector2();
			coursePointData.ChangeMemoryValue = input.ReadSingle();
			
			// CoursePointDataを返します
			return coursePointData;
		}
	}
}
