/*
 * Describes an animated gadget: named action programs, create, move, destroy and shot parameters,
 * and child gadgets keyed by an int. InitializeName names the gadget itself and then names each
 * action program after its dictionary key. Initialize derives CheckHitObject, which is not
 * serialized and is computed at run time.
 */
namespace ACTKoolData.PlugIn
{
	public class AnimeGadgetData : NameData
	{
		//文字列：ActionProgramData
		private System.Collections.Generic.Dictionary<string, ActionProgramData> _actionProgramDataDic;

		//共通
		private AnimeGadgetParam.CreateParam _createParam;

		//ムーブ
		private AnimeGadgetParam.MoveParam _moveParam;

		//デストロイ
		private AnimeGadgetParam.DestroyParam _destroyParam;

		//ショット
		private AnimeGadgetParam.ShotParam _shotParam;

		//続けて表示するアニメギャジェット[何フレーム目に]
		private System.Collections.Generic.Dictionary<int, AnimeGadgetData> _childDic;

		//判定情報を持っているかどうか
		private bool _checkHitObject;

		/// <summary>
		/// InitializeName always enumerates this dictionary, and Initialize does so when Overlap is
		/// true, so it must be non-null before those calls.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, ActionProgramData> ActionProgramDataDic { get => _actionProgramDataDic; set => _actionProgramDataDic = value; }

		public AnimeGadgetParam.CreateParam CreateParam { get => _createParam; set => _createParam = value; }

		public AnimeGadgetParam.MoveParam MoveParam { get => _moveParam; set => _moveParam = value; }

		public AnimeGadgetParam.DestroyParam DestroyParam { get => _destroyParam; set => _destroyParam = value; }

		public AnimeGadgetParam.ShotParam ShotParam { get => _shotParam; set => _shotParam = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public System.Collections.Generic.Dictionary<int, AnimeGadgetData> ChildDic { get => _childDic; set => _childDic = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public bool CheckHitObject { get => _checkHitObject; private set => _checkHitObject = value; }

		//名前から行動プログラムデータを取得する
		public ActionProgramData GetActionProgramData( string key ) => Util.GetData( ActionProgramDataDic, key, true );

		//名前の初期化
		public override void InitializeName( string name )
		{
			//自身を初期化
			base.InitializeName( name );

			//行動プログラムを初期化
			foreach ( System.Collections.Generic.KeyValuePair<string, ActionProgramData> pair in ActionProgramDataDic ) pair.Value.InitializeName( pair.Key );
		}

		//起動時
		public void Initialize( )
		{
			//判定の確認
			CheckHitObject = !CreateParam.Overlap;

			// When Overlap is false, CheckHitObject is already true and the scan is skipped.
			// Otherwise it becomes true only if a branch condition in some action program has
			// HitObject set; for example, a program with conditions whose HitObject values are
			// false and true gives true, and programs with null condition lists are passed over.
			if ( CheckHitObject ) return;

			//行動プログラムを確認
			foreach ( System.Collections.Generic.KeyValuePair<string, ActionProgramData> pair in ActionProgramDataDic )
			{
				//分岐がない時は飛ばす
				if ( pair.Value.ActionProgramBranchConditionDatas == null ) continue;

				//判定が発生したら喧嘩する
				foreach ( ActionProgramBranchConditionData branchCondition in pair.Value.ActionProgramBranchConditionDatas ) if ( branchCondition.HitObject ) CheckHitObject = true;

				//喧嘩したら抜ける
				if ( CheckHitObject ) break;
			}
		}
	}
}
