/*
 * Deserializes a menu cursor. The animation info is read first because its pattern width and
 * height are needed to scale each frame's offsets and centers. Then comes a count, followed by
 * that many entries, each a status type and its transform frames.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ACTKoolData.Reader.Menu
{
    using Animation = ACTKoolData.Animation;
    using Menu = ACTKoolData.Menu;

    /// <summary>
    /// 選択メニューバーコンテンツの読み込み
    /// </summary>
    public class CursorContentReader : ContentTypeReader<Menu.CursorData>
    {
        protected override Menu.CursorData Read(ContentReader input, Menu.CursorData existingInstance)
        {
            //結果返却用
            Menu.CursorData result = new Menu.CursorData();

            //アニメ情報の読み込み
            result.AnimeInfoData = input.ReadObject<Animation.AnimeInfoData>();

            //ステータスのデータ数
            int count = input.ReadInt32();
            // The dictionary is keyed by the status type cast to byte and is sized to count. A
            // repeated status type in the content makes Add throw ArgumentException, because
            // dictionary keys must be unique.
            result.StatusDataDic = new Dictionary<byte, Animation.StatusData>(count);

            //ステータスのデータ数だけ繰り返す
            for (int idx = 0; idx < count; idx++)
            {
                //ステータス名の読み込み
                Menu.StatusType statusType = input.ReadObject<Menu.StatusType>();

                //状態データ追加
                Animation.StatusData statusData = new Animation.StatusData();

                //フレーム情報読み込み
                statusData.FrameDatas = Util.ReadTransformFrameDatas(input, result.AnimeInfoData.PatternWidth, result.AnimeInfoData.PatternHeight);

                //ステータスデータ登録
                result.StatusDataDic.Add((byte)statusType, statusData);
            }

            return result;
        }
    }
}
