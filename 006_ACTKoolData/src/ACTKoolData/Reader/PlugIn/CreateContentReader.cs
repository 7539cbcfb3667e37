/*
 * Reads one CreateData as a name string followed by a float percentage, and always builds a new
 * instance instead of reusing an existing one.
 */
namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// AnimeGadgetData.CreateDataの読み込みクラスです。
	/// </summary>
	public class CreateContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.AnimeGadgetParam.CreateData>
	{
		#region ContentTypeReader<AnimeGadgetData.CreateData> の実装
		
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <param name="existingInstance">既に生成されているインスタンス。</param>
		protected override ACTKoolData.PlugIn.AnimeGadgetParam.CreateData Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.AnimeGadgetParam.CreateData existingInstance)
		{
			// 読み込み
			ACTKoolData.PlugIn.AnimeGadgetParam.CreateData result = new ACTKoolData.PlugIn.AnimeGadgetParam.CreateData();
			// The field order must match the stored layout: name first, then the percentage.
			result.CreateName = input.ReadString();
			result.Percent = input.ReadSingle();

			// 戻る
			return result;
		}

		#endregion
	}
}
