/*
 * Reads one ShotData: a fixed run of common fields, then extra fields chosen by the move type.
 */
using ACTKoolData.PlugIn;
using ACTKoolData.PlugIn.AnimeGadgetParam;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// AnimeGadgetData.ShotDataの読み込みクラスです。
	/// </summary>
	public class ShotContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.AnimeGadgetParam.ShotData>
	{
		#region ContentTypeReader<AnimeGadgetData.ShotData> の実装
		
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <param name="existingInstance">既に生成されているインスタンス。</param>
		protected override ACTKoolData.PlugIn.AnimeGadgetParam.ShotData Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.AnimeGadgetParam.ShotData existingInstance)
		{
			// 読み込み
			ACTKoolData.PlugIn.AnimeGadgetParam.ShotData result = new ACTKoolData.PlugIn.AnimeGadgetParam.ShotData();
			result.AnimeGadgetName = input.ReadString();
			result.ConnectIndex = input.ReadByte();
			result.Child = input.ReadBoolean();
			result.Bomb = input.ReadBoolean();
			result.CreateCount = input.ReadUInt16();
			result.Interval = input.ReadSingle();
			result.AttackCount = input.ReadUInt16();
			result.MoveType = input.ReadObject<ShotMoveType>();
			// None adds only LinkParentDir. ToDir adds the direction type, an angle when the
			// direction is Fixed, a range and a turret type. Any other move type adds nothing.
			switch (result.MoveType)
			{
			case ShotMoveType.None:
				result.LinkParentDir = input.ReadBoolean();
				break;
			case ShotMoveType.ToDir:
				result.DirType = input.ReadObject<ShotDirType>();
				// For example, a ToDir shot with a Fixed direction reads four values after
				// MoveType (direction, angle, range, turret), while a non-Fixed one skips the
				// angle.
				if (result.DirType == ShotDirType.Fixed)
					result.Angle = input.ReadSingle();
				result.Range = input.ReadSingle();
				result.TurretType = input.ReadObject<ShotTurretType>();
				break;
			}

			// 戻る
			return result;
		}

		#endregion
	}
}
