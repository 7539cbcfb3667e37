/*
 * Deserializes an AnimeGadgetData in a fixed order: the action program dictionary, then the
 * creation, movement, destruction and shot parameter blocks, each read by its own helper. The
 * creation helper looks up the action program by name in the dictionary that was just read, and
 * the animation through the PlugInData taken from the PlugInContentManager. Many fields are stored
 * only when a preceding flag or name says so, so each helper must consume exactly what the writer
 * emitted. Once everything is read, every action program is initialized against the finished
 * gadget.
 */
using ACTKoolData.PlugIn;
using ACTKoolData.PlugIn.AnimeGadgetParam;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// AnimeGadgetDataの読み込みクラスです。
	/// </summary>
	public class AnimeGadgetContentReader : ContentTypeReader<AnimeGadgetData>
	{
		#region メソッド

		/// <summary>
		/// 生成パラメータを読み込みます。
		/// </summary>
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <param name="animeGadgetData">データ格納先のデータを管理するインスタンス。</param>
		/// <param name="plugInData">プラグインデータを管理するインスタンス。</param>
		/// <returns>生成パラメータのデータ。</returns>
		private static CreateParam ReadCreateParam(ContentReader input, AnimeGadgetData animeGadgetData, ACTKoolData.PlugIn.PlugInData plugInData)
		{
			// 生成パラメータ
			CreateParam result = new ACTKoolData.PlugIn.AnimeGadgetParam.CreateParam();
			result.Layer = input.ReadByte();

			// アニメ
			result.AnimeName = input.ReadString();
			// Resolves the animation by name through plugInData, which Read takes from the content
			// manager.
			result.AnimeData = plugInData.GetAnimeData(result.AnimeName);

			// 行動
			result.ActionProgramName = input.ReadString();
			// Depends on Read having filled ActionProgramDataDic before this helper is called.
			result.ActionProgramData = animeGadgetData.GetActionProgramData(result.ActionProgramName);

			// 常に行動するか
			result.AlwaysActivity = input.ReadBoolean();
			// The camera range is stored only for gadgets that do not always act.
			if (!result.AlwaysActivity)
				// 行動距離
				result.ActivityCameraRange = input.ReadSingle();

			// 移動範囲を使用するか
			result.UseMoveRange = input.ReadBoolean();
			// The two percentage vectors follow only when a move range is used.
			if (result.UseMoveRange)
			{
				// 移動範囲指定
				result.MoveRangeLocationPercent = input.ReadObject<Vector2>();
				result.MoveRangeSizePercent = input.ReadObject<Vector2>();
			}

			// 残像表示するか
			result.ShowAfterImage = input.ReadBoolean();
			// The four after-image fields are stored only when this flag is true. A stored
			// interval of 0 is raised to 1 (0 becomes 1, while 5 stays 5), so the interval is
			// never zero after loading.
			if (result.ShowAfterImage)
			{
				// メモリー名
				result.AfterImageCountMemoryName = input.ReadString();

				// アニメ
				result.AfterImageAnimeName = input.ReadString();
				// 発生間隔
				result.AfterImageFrame = input.ReadUInt16();
				// 固定時間
				result.FixedAfterImage = input.ReadBoolean();

				// フレーム間隔が0だった場合1に
				if (result.AfterImageFrame == 0)
					result.AfterImageFrame += 1;
			}

			// 行動時に範囲外の場合は自動的に消えるか
			result.AutoDestroy = input.ReadBoolean();
			// カメラ外から補足されないか
			result.CameraIgnore = input.ReadBoolean();
			// 被ダメージ状態の点滅をしない
			result.DamageBlinkOff = input.ReadBoolean();

			// レイヤー
			result.UseMyLayer = input.ReadBoolean();
			// オーバーラップ
			result.Overlap = input.ReadBoolean();

			// ステータスパラメータの内容
			result.StatusParamDic = input.ReadObject<Dictionary<byte, ushort>>();

			// 親ガジェット設定
			result.ParentGadgetName = input.ReadString();
			// The connect index, joint type and parent-damage flag follow only when the parent
			// gadget name is not empty.
			if (result.ParentGadgetName != string.Empty)
			{
				// 繋ぎ部
				result.ConnectIndex = input.ReadByte();
				// ジョイント
				result.JointType = input.ReadObject<JointType>();
				// 親のダメージを受けるか
				result.ParentDamage = input.ReadBoolean();
			}

			// 戻る
			return result;
		}

		/// <summary>
		/// 移動パラメータを読み込みます。
		/// </summary>
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <returns>移動パラメータのデータ。</returns>
		private static MoveParam ReadMoveParam(ContentReader input)
		{
			// プレイヤー操作
			MoveParam result = new ACTKoolData.PlugIn.AnimeGadgetParam.MoveParam();
			result.ControllerType = input.ReadObject<ControllerType>();

			// 加速度を使用するか
			result.UseAcceleration = input.ReadBoolean();
			// パラメータ
			result.Move = input.ReadVector2();
			// All four vectors are read whatever UseAcceleration holds, so the stored layout is
			// the same either way.
			result.Acceleration = input.ReadVector2();
			result.Reduce = input.ReadVector2();
			result.Max = input.ReadVector2();
			result.JumpPower = input.ReadSingle();
			result.Gravity = input.ReadSingle();

			// 戻る
			return result;
		}

		/// <summary>
		/// 消失パラメータを読み込みます。
		/// </summary>
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <returns>消失パラメータのデータ。</returns>
		private static DestroyParam ReadDestroyParam(ContentReader input)
		{
			DestroyParam result = new ACTKoolData.PlugIn.AnimeGadgetParam.DestroyParam();

			// 爆発
			result.ExplosionGadgetName = input.ReadString();
			result.Bomb = input.ReadBoolean();

			// スコア
			result.Score = input.ReadUInt32();

			// ガジェットを復活させるか
			result.Revive = input.ReadBoolean();

			// ガジェット生成
			if (input.ReadBoolean())
			{
				// The array is assigned only when the preceding flag is true, and each CreateData
				// read here is replaced in place by a CreateGadgetData built from it.
				result.CreateGadgetDatas = input.ReadObject<CreateData[]>();
				for (int i = 0; i < result.CreateGadgetDatas.Length; ++i)
					result.CreateGadgetDatas[i] = new CreateGadgetData(result.CreateGadgetDatas[i]);
			}

			// 破壊時ドロップ
			if (input.ReadBoolean())
			{
				// Drop entries are wrapped the same way as CreateItemData, and the
				// TotalDestruction flag is stored only inside this branch.
				result.CreateItemDatas = input.ReadObject<CreateData[]>();
				for (int i = 0; i < result.CreateItemDatas.Length; ++i)
					result.CreateItemDatas[i] = new CreateItemData(result.CreateItemDatas[i]);
				result.TotalDestruction = input.ReadBoolean();
			}

			// 戻る
			return result;
		}

		/// <summary>
		/// 射撃パラメータを読み込みます。
		/// </summary>
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <returns>射撃パラメータのデータ。</returns>
		private static ShotParam ReadShotParam(ContentReader input)
		{
			// ShotDatas is read only when the leading flag is true; otherwise it is left
			// unassigned.
			ShotParam result = new ACTKoolData.PlugIn.AnimeGadgetParam.ShotParam();

			// 射撃情報
			if (input.ReadBoolean())
				result.ShotDatas = input.ReadObject<ShotData[]>();

			// 戻る
			return result;
		}

		#endregion

		#region ContentTypeReader<AnimeGadgetData> の実装
		
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <param name="existingInstance">既に生成されているインスタンス。</param>
		protected override AnimeGadgetData Read(ContentReader input, AnimeGadgetData existingInstance)
		{
			// プラグインデータ
			ACTKoolData.PlugIn.PlugInData plugInData =
				(input.ContentManager as PlugInContentManager).PlugInData;

			// 生成
			AnimeGadgetData result = new AnimeGadgetData();

			// 動作ロジック
			result.ActionProgramDataDic = input.ReadObject<Dictionary<string, ActionProgramData>>();

			// 生成物のパラメータ
			result.CreateParam = ReadCreateParam(input, result, plugInData);

			// 移動パラメータ
			result.MoveParam = ReadMoveParam(input);

			// 消失物のパラメータ
			result.DestroyParam = ReadDestroyParam(input);

			// 射撃パラメータ
			result.ShotParam = ReadShotParam(input);

			// 行動プログラムの初期化
			foreach (ActionProgramData progData in result.ActionProgramDataDic.Values)
				progData.Initialize(result);

			// 戻る
			return result;
		}

		#endregion
	}
}
