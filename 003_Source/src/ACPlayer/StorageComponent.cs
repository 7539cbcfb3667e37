/*
 * Handles choosing a storage device and opening one named container as a state machine driven by
 * the game's Update calls. ShowStorageDeviceSelector(playerIndex) moves the state from Wait to
 * BeginStorageDeviceSelect. Update then starts the Guide's device selector once no Guide UI is
 * showing, polls it until it completes, opens the container, and returns to Wait one frame later.
 * A missing or disconnected device, or a container that cannot be opened, restarts the selection,
 * as does dismissing the error box shown when Update throws. The file methods work on paths inside
 * the opened container.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace ACPlayer
{
    /// <summary>
    /// 保存コンポーネント
    /// </summary>
    public class StorageComponent : GameComponent
    {
        /// <summary>エラー時のボタン</summary>
        static readonly string[] errorButtons = new string[] { "Exit to Dashboard", "View Error Details" };

        #region Status
        /// <summary>
        /// 状態
        /// </summary>
        enum Status
        {
            /// <summary>
            /// Idle: no selection is in progress and IsVisible is false.
            /// </summary>
            Wait,
            /// <summary>
            /// Waiting for the Guide to be free so the selector can be started.
            /// </summary>
            BeginStorageDeviceSelect,
            /// <summary>
            /// The selector is showing, and its async result is polled each frame.
            /// </summary>
            StorageDeviceSelect,
            /// <summary>
            /// Selection has finished; the next Update returns to Wait.
            /// </summary>
            EndStorageDeviceSelect,
        }
        #endregion

        #region フィールド
        /// <summary>
        /// 状態
        /// </summary>
        Status status;
        /// <summary>
        /// 非同期入出力の状態
        /// </summary>
        IAsyncResult asyncResult;
        /// <summary>
        /// ストレージデバイス
        /// </summary>
        StorageDevice storageDevice;
        /// <summary>
        /// ストレージ・コンテナ
        /// </summary>
        StorageContainer storageContainer;
        /// <summary>
        /// プレイヤーインデックス
        /// </summary>
        PlayerIndex playerIndex;
        #endregion

        #region プロパティ
        /// <summary>
        /// コンテナ・名
        /// </summary>
        public string ContainerName { get; set; }
        /// <summary>
        /// デバイス選択時にTrue
        /// </summary>
        public bool IsVisible
        {
            get { return status != Status.Wait; }
        }
        /// <summary>
        /// ストレージデバイスが接続されていればTrue
        /// </summary>
        public bool IsConnected
        {
            // False before a device has been chosen and after DisposeStorage drops it.
            get { return storageDevice == null ? false : storageDevice.IsConnected; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="game">ゲーム</param>
        /// <param name="containerName">ストレージ・コンテナ名</param>
        public StorageComponent(Game game, string containerName)
            : base(game)
        {
            this.ContainerName = containerName;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gameTime">時間</param>
        public override void Update(GameTime gameTime)
        {
            try
            {
                switch (status)
                {
                    case Status.BeginStorageDeviceSelect:
                        // Each step advances only when its helper returns true. A failing helper
                        // may set status back to BeginStorageDeviceSelect itself, and because it
                        // then returns false, that value is not overwritten here.
                        if (this.ShowStorageDeviceSelector())
                        {
                            status = Status.StorageDeviceSelect;
                        }
                        break;
                    case Status.StorageDeviceSelect:
                        if (this.UpdateStorageDeviceSelector())
                        {
                            status = Status.EndStorageDeviceSelect;
                        }
                        break;
                    case Status.EndStorageDeviceSelect:
                        status = Status.Wait;
                        break;
                }
                base.Update(gameTime);
            }
            catch (Exception) //保存失敗
            {
                // When no Guide UI is up, an error box is shown and selection restarts only after
                // it is dismissed. If the Guide is already visible, selection restarts at once and
                // waits for the Guide to close.
                if (!Guide.IsVisible)
                {
                    //保存エラー
                    try
                    {
                        string title = "Unexpected Storage Issue!";
                        string str_contents = "The game has experienced an unexpected issue while attempting to read or write data. Please verify that your Memory Unit is in the console and it is not corrupt. Please exit to the dashboard if this message appears again.";
                        string[] buttons = new string[] { "Ok" };
                        // Any failure to show the box is ignored and status is left unchanged, so
                        // the step that failed runs again on the next frame.
                        Guide.BeginShowMessageBox(title, str_contents, buttons, 0, MessageBoxIcon.Alert,
                            new AsyncCallback(EndStorageErrorMessageBox), null);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    status = Status.BeginStorageDeviceSelect;
                }
            }
        }
        
        /// <summary>
        /// 非同期表示結果
        /// </summary>
        /// <param name="result">結果</param>
        private void EndStorageErrorMessageBox(IAsyncResult result)
        {
            // Called when the error box is dismissed; it ends the box and restarts device
            // selection.
            Guide.EndShowMessageBox(result);
            status = Status.BeginStorageDeviceSelect;
        }

        /// <summary>
        /// ストレージ・デバイスの選択を表示
        /// </summary>
        /// <param name="playerIndex">プレイヤーインデックス</param>
        public void ShowStorageDeviceSelector(PlayerIndex playerIndex)
        {
            try
            {
                // Only records which player the selector is for; a later Update actually opens the
                // selector.
                this.playerIndex = playerIndex;
                status = Status.BeginStorageDeviceSelect;
            }
            catch (Exception ex)
            {
                if (!Guide.IsVisible)
                {
                    //保存エラー
                    try
                    {
                        string title = "Unexpected Storage Issue!";
                        string str_contents = "The game has experienced an unexpected issue while attempting to read or write data. Please verify that your Memory Unit is in the console and it is not corrupt. Please exit to the dashboard if this message appears again.";
                        string[] buttons = new string[] { "Ok" };
                        Guide.BeginShowMessageBox(title, str_contents, buttons, 0, MessageBoxIcon.Alert,
                            new AsyncCallback(EndStorageErrorMessageBox), null);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    status = Status.BeginStorageDeviceSelect;
                }
            }
        }

        /// <summary>
        /// ストレージ・デバイスの選択を表示
        /// </summary>
        /// <returns>戻り値</returns>
        private bool ShowStorageDeviceSelector()
        {
            // The selector cannot open while another Guide UI is up, so this step keeps waiting.
            if (Guide.IsVisible)
            {
                return false;
            }
            else
            {
                // The previous container is disposed and the device dropped before a new one is
                // chosen.
                this.DisposeStorage();
                //ストレージ・デバイス選択の表示を開始
                this.asyncResult = Guide.BeginShowStorageDeviceSelector(playerIndex, null, null);
                // True once the async selector has started, which moves Update on to polling.
                return this.asyncResult != null;
            }
        }

        /// <summary>
        /// ストレージ・デバイスの選択を更新
        /// </summary>
        /// <returns>戻り値</returns>
        private bool UpdateStorageDeviceSelector()
        {
            // Keeps waiting while nothing is pending or the selector has not completed.
            if ((this.asyncResult == null) || !this.asyncResult.IsCompleted)
            {
                return false;
            }
            else
            {
                //ストレージ・デバイスの選択を終了
                this.storageDevice = Guide.EndShowStorageDeviceSelector(this.asyncResult);
                // Cleared so that the same result is not passed to EndShowStorageDeviceSelector
                // again.
                this.asyncResult = null;
                //ストレージデバイスが見つからない
                if ((this.storageDevice == null) || !this.storageDevice.IsConnected)
                {
                    // A cancelled or disconnected choice sends the component back to prompt again.
                    status = Status.BeginStorageDeviceSelect;
                    return false;
                }
                // OpenContainer opens the container named ContainerName; if it throws, selection
                // restarts.
                try
                {
                    //ストレージ・コンテナを取得
                    this.storageContainer = this.storageDevice.OpenContainer(this.ContainerName);
                }
                catch
                {
                    //ストレージ・コンテナが開けない
                    status = Status.BeginStorageDeviceSelect;
                    return false;
                }
                // Device and container are both ready.
                return true;
            }
        }

        /// <summary>
        /// ストレージを破棄
        /// </summary>
        private void DisposeStorage()
        {
            try
            {
                if (this.storageContainer != null)
                {
                    // A container that is already disposed is not disposed again, but the
                    // reference is cleared either way.
                    if (!this.storageContainer.IsDisposed)
                    {
                        this.storageContainer.Dispose();
                    }
                    this.storageContainer = null;
                }
                if (this.storageDevice != null)
                {
                    this.storageDevice = null;
                }
            }
            catch (Exception) //保存失敗
            {
                if (!Guide.IsVisible)
                {
                    //保存エラー
                    try
                    {
                        string title = "Unexpected Storage Issue!";
                        string str_contents = "The game has experienced an unexpected issue while attempting to read or write data. Please verify that your Memory Unit is in the console and it is not corrupt. Please exit to the dashboard if this message appears again.";
                        string[] buttons = new string[] { "Ok" };
                        Guide.BeginShowMessageBox(title, str_contents, buttons, 0, MessageBoxIcon.Alert,
                            new AsyncCallback(EndStorageErrorMessageBox), null);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    status = Status.BeginStorageDeviceSelect;
                }
            }
        }

        /// <summary>
        /// ファイル・パスを取得
        /// </summary>
        /// <param name="fileName">ファイル・名</param>
        /// <returns>戻り値</returns>
        private string CreateFullPath(string fileName)
        {
            // Needs an open container, because storageContainer is dereferenced without a check.
            return System.IO.Path.Combine(this.storageContainer.Path, fileName);
        }

        /// <summary>
        /// ファイル・ストリームを開く
        /// </summary>
        /// <param name="fileName">ファイル・名</param>
        /// <returns>ファイル・ストリーム</returns>
        public FileStream OpenFileStream(string fileName)
        {
            if (this.storageContainer == null)
                return null;

            // Returns null when no container is open. OpenOrCreate creates an empty file if none
            // exists, and the caller must dispose the returned stream.
            return File.Open(this.CreateFullPath(fileName), FileMode.OpenOrCreate);
        }

        /// <summary>
        /// ファイルを削除
        /// </summary>
        /// <param name="fileName">ファイル・名</param>
        public void DeleteFile(string fileName)
        {
            // Needs an open container, since the path is built from it.
            File.Delete(this.CreateFullPath(fileName));
        }

        /// <summary>
        /// ファイルを複製
        /// </summary>
        /// <param name="fileName">ファイル・名</param>
        /// <param name="copyFileName">複製ファイル・名</param>
        public void CopyFile(string fileName, string copyFileName)
        {
            // The final true lets the copy overwrite an existing target file.
            File.Copy(this.CreateFullPath(fileName), this.CreateFullPath(copyFileName), true);
        }
    }
}
