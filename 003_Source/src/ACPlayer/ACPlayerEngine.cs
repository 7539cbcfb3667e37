/*
 * Runs an XNA game as a drawable component: it loads the project data, owns the current plug-in
 * canvas and drives it every frame, and also handles audio cues, pad vibration, pause, sign-in and
 * save slots. Update reads input, resolves pause and any pending file switch, applies the queued
 * Add* deltas to system memory, advances the wiper and then updates the canvas. Draw renders the
 * canvas, the wipe and the pause overlay. A canvas change runs as a before-effect, an optional
 * fade-out wipe, the canvas swap, an after-effect and an optional fade-in, and
 * currentCanvasBranchConditionData or currentCanvasLinkData holds the pending transition across
 * frames. Game objects call back into the engine for input queries, random numbers, sound, damage,
 * messages and pooled object reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.Reader;
using ACTKoolData.Reader.PlugIn;
using ACTKoolData.PlugIn;
using ACTKoolData.Menu;
using ACPlayer.Object;

namespace ACPlayer
{
	/// <summary>
	/// Game-side hub that canvases and layout objects receive as a parameter. Much of its state is
	/// shared with them through public properties, such as the Add* accumulators and
	/// PlayerGadgetLayoutObject.
	/// </summary>
	public class ACPlayerEngine : DrawableGameComponent
	{
		/// <summary>
		/// Loaded in LoadContent, so it is null until the first draw-time load; members that read
		/// ProjectData must not run before LoadContent.
		/// </summary>
		public ProjectData ProjectData { get; private set; }
		public SwitchItem ExitSwitchItem { get; private set; }
		public StorageComponent StorageComponent { get; set; }
		private AudioEngine audioEngine;
		private SoundBank bgmSoundBank;
		private WaveBank bgmWaveBank;
		private SoundBank seSoundBank;
		private WaveBank seWaveBank;
		private Cue playBgmCue;
		private ProjectContentManager projectContentManager;
		private PlugInContentManager plugInContentManager;
		/// <summary>
		/// Non-null only while a flowchart branch transition is in progress; it is set by
		/// BranchCanvas and cleared once the after-effect ends.
		/// </summary>
		private CanvasBranchConditionData currentCanvasBranchConditionData;
		/// <summary>
		/// Non-null only while a canvas link transition is in progress; IsLink reports this state,
		/// and the wiper end handling in Update reads it to pick the effect to finish.
		/// </summary>
		private CanvasLinkData currentCanvasLinkData;
		private Random random;				
		private int maxDataFile;
		/// <summary>
		/// Changing the slot count rebuilds the file name table. The constructor assigns 3 while
		/// the backing field is still 0, so the table is built on construction.
		/// </summary>
		public int MaxDataFile
		{
			get { return this.maxDataFile; }
			set
			{
				bool isInit = MaxDataFile != value;
				this.maxDataFile = value;
				if (isInit) InitSaveFileName();
			}
		}
		private string saveFileNameFormat;
		/// <summary>
		/// Format with one placeholder that receives the 1-based slot number; the default gives
		/// Save1.dat, Save2.dat and Save3.dat.
		/// </summary>
		public string SaveFileNameFormat
		{
			get { return this.saveFileNameFormat; }
			set
			{
				bool isInit = this.saveFileNameFormat != value;
				this.saveFileNameFormat = value;
				if (isInit) InitSaveFileName();
			}
		}
		public Viewport Viewport { get { return spriteBatch.GraphicsDevice.Viewport; } }
		public PlugInData CurrentPlugInData { get; set; }
		public PlugInCanvasObject CurrentPlugInCanvas { get; set; }
		public PlayerAnimeGadgetLayoutObject PlayerGadgetLayoutObject { get; set; }
		public bool IsLink { get { return currentCanvasLinkData != null; } }
		public bool IsShowMessage
		{
			get
			{
				if (CurrentPlugInCanvas == null) return false;
				return CurrentPlugInCanvas.IsShowMessage;
			}
		}
		public bool IsOpenMenu { get; set; }
		/// <summary>
		/// Index i in this array is also the controller index passed to gameControllerState, so
		/// ControllerType flag i and pad i must stay aligned.
		/// </summary>
		private static readonly ControllerType[] ControllerTypes =
		{
			ControllerType.Player1,
			ControllerType.Player2,
			ControllerType.Player3,
			ControllerType.Player4,
		};
		public Wiper Wiper { get; private set; }
		/// <summary>
		/// Deltas collected from game objects during a frame; UpdateSystemMemory folds score, coin,
		/// time and player count into memory items and resets them to 0.
		/// </summary>
		public float AddScore { get; set; }
		public float AddCoin { get; set; }
		public float AddTime { get; set; }
		public int AddPlayerCnt { get; set; }
		public float AddPlayerHp { get; set; }
		public float AddPlayerAttack { get; set; }
		public float AddPlayerDamage { get; set; }
		public float AddPlayerSpeed { get; set; }
		/// <summary>
		/// Scales a percentage to hundredths, so probabilities have a 0.01% resolution and 100%
		/// becomes MaxPercent (10000).
		/// </summary>
		private static readonly int JackUpPercent = 100;
		private static readonly int MaxPercent = 100 * JackUpPercent;
		private static readonly int MaxScore = 999999999;
		private static readonly string DefaultSaveFileNameFormat = "Save{0}.dat";
		private static readonly int DefaultMaxDataFile = 3;
		private GameControllerState gameControllerState = new GameControllerState();
		private int debugControllerIdx = 0;
		/// <summary>
		/// Family id 1 belongs to the player; SetDamageAll skips targets in the attacker's own
		/// family.
		/// </summary>
		private static uint playerFamilyId = 1;
		public static uint PlayerFamilyId { get { return playerFamilyId; } }
		private uint newFamilyId = 2;
		public uint NewFamilyId
		{
			// Increments before returning, so the first call yields 3. If the uint wraps to 0 it
			// is forced back to 2, which keeps ids 0 and 1 away from non-player families.
			get
			{
				newFamilyId++;
				if (newFamilyId < 2) newFamilyId = 2;
				return newFamilyId;
			}
		}
		/// <summary>
		/// pausedForGuide separates a pause caused by the system guide, which ends by itself when
		/// the guide closes, from one started with Start, which only Start ends.
		/// </summary>
		bool paused = false;
		bool pauseKeyDown = false;
		bool pausedForGuide = false;
		/// <summary>
		/// login and trypurchasing are requests raised from message box callbacks. Update acts on
		/// them on a later frame, once Guide.IsVisible is false.
		/// </summary>
		bool login = false;
		bool trypurchasing = false;
		PlayerIndex controllingPlayer = PlayerIndex.One;
		/// <summary>
		/// Set once the pad that pressed A belongs to a signed-in gamer, which stops
		/// checkActiveController from scanning further.
		/// </summary>
		bool controllerUpdated = false;		
		public bool IsPlayBGM { get { if (playBgmCue == null) return false; return playBgmCue.IsPlaying; } }
		public Dictionary<string, CustomUpdateWallpaper> CustomUpdateWallpaperDic { get; set; }
		public Dictionary<string, CustomDrawWallpaper> CustomDrawWallpaperDic { get; set; }
		public CustomGetControllerButtonType CustomGetControllerButtonType { get; set; }
		public CustomRumblePad CustomRumblePad { get; set; }
		private SpriteBatch spriteBatch;
		string[] fileNames;
		/// <summary>
		/// Remaining vibration time and strength (0–100) set by the last sound effect that carried
		/// rumble data.
		/// </summary>
		TimeSpan rumbleRestTime;
		float rumblePower;
		private SpriteFont pausedFont;
		private SpriteFont exitFont;
		private Vector2 pausedTextPosition;
		private Vector2 exitTextPosition;
		/// <summary>
		/// Camera scroll; Draw passes its negation as the draw offset, so a positive X moves the
		/// scene left.
		/// </summary>
		public Vector2 ScrollPos;
		/// <summary>
		/// Pools of reusable object instances, filled in the constructor and by AddRecycleObject
		/// and drained by the Get* methods.
		/// </summary>
		private Queue<NonPlayerAnimeGadgetLayoutObject> recycleNonPlayerObjectQueue;
		private Queue<BulletAnimeGadgetLayoutObject> recycleBulletObjectQueue;
		private double speed = 0.02f;
		/// <summary>
		/// The pool sizes are only prefill counts: when a pool is empty the Get* methods create new
		/// instances.
		/// </summary>
		public ACPlayerEngine(Microsoft.Xna.Framework.Game game, System.Resources.ResourceManager resourceManager, int initRecycleNonPlayerCnt, int initRecycleBulletCnt)
			: base(game)
		{
			// Assigned here, before LoadContent loads the project through the content manager.
			ProjectData.ResourceManager = resourceManager;
			CustomUpdateWallpaperDic = new Dictionary<string, CustomUpdateWallpaper>();
			CustomDrawWallpaperDic = new Dictionary<string, CustomDrawWallpaper>();
			saveFileNameFormat = DefaultSaveFileNameFormat;
			// Goes through the property setter so that fileNames is built; saveFileNameFormat is
			// assigned first because the setter formats with it.
			MaxDataFile = DefaultMaxDataFile;
			recycleNonPlayerObjectQueue = new Queue<NonPlayerAnimeGadgetLayoutObject>(initRecycleNonPlayerCnt);
			for (int i = 0; i < initRecycleNonPlayerCnt; i++)
			{
				recycleNonPlayerObjectQueue.Enqueue(new NonPlayerAnimeGadgetLayoutObject());
			}
			recycleBulletObjectQueue = new Queue<BulletAnimeGadgetLayoutObject>(initRecycleBulletCnt);
			for (int i = 0; i < initRecycleBulletCnt; i++)
			{
				recycleBulletObjectQueue.Enqueue(new BulletAnimeGadgetLayoutObject());
			}
		}
		public ACPlayerEngine(Microsoft.Xna.Framework.Game game, System.Resources.ResourceManager resourceManager)
			: this(game, resourceManager, 0, 0)
		{
		}
		private static GamerServicesComponent gamerServices;
		public static GamerServicesComponent GamerServices
		{
			get { return gamerServices; }
			private set { gamerServices = value; }
		}
		/// <summary>
		/// Slot i (0-based) gets the name formatted with i + 1, so memory value SaveFileIdx maps
		/// straight to fileNames[SaveFileIdx - 1].
		/// </summary>
		private void InitSaveFileName()
		{
			fileNames = new string[MaxDataFile];
			for (int i = 0; i < MaxDataFile; i++) fileNames[i] = string.Format(SaveFileNameFormat, i + 1);
		}
		/// <summary>
		/// Each plug-in gets a fresh content manager, and the previous one is unloaded first, so
		/// assets of the old plug-in are released before the new one loads.
		/// </summary>
		private PlugInData LoadPlugInData(string plugInTypeName)
		{
			if (plugInContentManager != null) plugInContentManager.Unload();
			plugInContentManager = new PlugInContentManager(Game.Services, "Content", ProjectData);
			return plugInContentManager.Load<PlugInData>("PlugIn\\Type" + plugInTypeName);
		}
		/// <summary>
		/// Adds the gamer services and storage components to the game; the storage component is
		/// named after the game's namespace.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			GamerServices = new GamerServicesComponent(Game);
			Game.Components.Add(GamerServices);
			this.StorageComponent = new StorageComponent(Game, Game.GetType().Namespace);
			Game.Components.Add(this.StorageComponent);
			random = new Random();
		}
		/// <summary>
		/// The order matters: fonts, audio and the wiper must exist before the start canvas is
		/// built, and the start canvas needs ProjectData and its plug-in to be loaded.
		/// </summary>
		protected override void LoadContent()
		{
			base.LoadContent();
			spriteBatch = new SpriteBatch(Game.GraphicsDevice);
			pausedFont = Game.Content.Load<SpriteFont>("Kootenay");
			exitFont = Game.Content.Load<SpriteFont>("Exit");
			DebugUtil.Initialize(this);

			// The global audio settings are loaded without a guard, while both banks are optional:
			// a failed load leaves them null, and PlayBGM and PlaySE skip playback on null.
			audioEngine = new AudioEngine("Content/Module/Audio.xgs");
			try
			{
				bgmSoundBank = new SoundBank(audioEngine, "Content/Module/BGM.xsb");
				bgmWaveBank = new WaveBank(audioEngine, "Content/Module/BGM.xwb");
			}
			catch (Exception) { }
			try
			{
				seSoundBank = new SoundBank(audioEngine, "Content/Module/SE.xsb");
				seWaveBank = new WaveBank(audioEngine, "Content/Module/SE.xwb");
			}
			catch (Exception) { }

			Wiper = new Wiper();
			Wiper.Initialize(Game.GraphicsDevice);
			projectContentManager = new ACTKoolData.Reader.ProjectContentManager(Game.Services, "Content");
			ProjectData = projectContentManager.Load<ProjectData>("ProjectData");
			ExitSwitchItem = ProjectData.MaterialData.GetSwitchItem("Exit");
			// The start canvas, and the flowchart link that brings the game into it, are looked up
			// by the start plug-in, canvas and link names stored in the project.
			CurrentPlugInData = LoadPlugInData(ProjectData.StartPlugInTypeName);
			CanvasData canvasData = CurrentPlugInData.GetCanvasData(ProjectData.StartCanvasName);
			FlowchartLinkData flowchartLinkData = ProjectData.GetFlowchartLinkData(
				ProjectData.StartPlugInTypeName, canvasData.Name, ProjectData.StartLinkName);
			InitializeCanvas(canvasData, flowchartLinkData);
			// Runs the start link's after-effect, which may begin a fade-in wipe, exactly as for a
			// later flowchart branch.
			if (flowchartLinkData != null) BeginAfterCanvasEffectToFlow(flowchartLinkData.AfterEffectParam);
			ScrollPos.X= 0;
			ScrollPos.Y= 0;
			// Fixed centres for the pause texts, expressed in the coordinates that
			// spriteBatch.Begin() uses by default.
			pausedTextPosition = new Vector2(640, 360);
			exitTextPosition = new Vector2(640, 400);
		}
		/// <summary>
		/// Shared tail of canvas setup: it attaches wallpaper delegates and resets the per-stage
		/// memory.
		/// </summary>
		private void InitializeCanvas()
		{
			CustomUpdateWallpaper customUpdateWallpaper;
			// Looks up a delegate registered under the canvas name first, then one under
			// string.Empty, which acts as the default for every canvas. A canvas with neither
			// keeps whatever wallpaper behaviour its own object has.
			if (CustomUpdateWallpaperDic.ContainsKey(CurrentPlugInCanvas.SrcData.Name))
				customUpdateWallpaper = CustomUpdateWallpaperDic[CurrentPlugInCanvas.SrcData.Name];
			else if (CustomUpdateWallpaperDic.ContainsKey(string.Empty))
				customUpdateWallpaper = CustomUpdateWallpaperDic[string.Empty];
			else customUpdateWallpaper = null;
			if (customUpdateWallpaper != null) CurrentPlugInCanvas.CustomUpdateWallpaper = customUpdateWallpaper;

			CustomDrawWallpaper customDrawWallpaper;
			if (CustomDrawWallpaperDic.ContainsKey(CurrentPlugInCanvas.SrcData.Name))
				customDrawWallpaper = CustomDrawWallpaperDic[CurrentPlugInCanvas.SrcData.Name];
			else if (CustomDrawWallpaperDic.ContainsKey(string.Empty))
				customDrawWallpaper = CustomDrawWallpaperDic[string.Empty];
			else customDrawWallpaper = null;
			if (customDrawWallpaper != null) CurrentPlugInCanvas.CustomDrawWallpaper = customDrawWallpaper;

			// The game timer is reinitialized and StageClear is set to 0 on every canvas entry, so
			// these values never carry over between canvases.
			ProjectData.GetMemoryItem(MemoryType.GameTime).Initialize();
			ProjectData.GetMemoryItem(MemoryType.StageClear).Value = 0; 
		}
		/// <summary>
		/// Full canvas swap used by flowchart transitions: the objects of the old canvas go back to
		/// the pools before the new canvas is built and initialized with its entry link.
		/// </summary>
		private void InitializeCanvas(CanvasData canvasData, FlowchartLinkData flowchartLinkData)
		{
			if (CurrentPlugInCanvas != null) CurrentPlugInCanvas.RecycleAll(this);
			CurrentPlugInCanvas = new PlugInCanvasObject(canvasData, ProjectData, CurrentPlugInData);
			CurrentPlugInCanvas.Initialize(this, flowchartLinkData);
			InitializeCanvas();
		}
		/// <summary>
		/// Canvas swap used by link transitions: the player object moves from its layer on the old
		/// canvas to the target layer on the new one. Layers in link data are 1-based, hence the -
		/// 1.
		/// </summary>
		private void InitializeCanvas(CanvasData canvasData)
		{
			CurrentPlugInCanvas.CanvasLayerObjects[currentCanvasLinkData.LinkBeforeCanvasLocationParam.Layer - 1].RemovePlayerAnimeGadgetLayoutObject(PlayerGadgetLayoutObject);
			if (CurrentPlugInCanvas != null) CurrentPlugInCanvas.RecycleAll(this);
			CurrentPlugInCanvas = new PlugInCanvasObject(canvasData, ProjectData, CurrentPlugInData);
			CurrentPlugInCanvas.Initialize(this);
			InitPlayerLocation();
			InitializeCanvas();
		}
		/// <summary>
		/// Applies the queued deltas once per frame. Score and coin are always applied; time and
		/// player count are held while a message or menu is open.
		/// </summary>
		private void UpdateSystemMemory(TimeSpan elapsedGameTime)
		{
			if (AddScore != 0)
			{
				float score = ProjectData.GetMemoryValue(MemoryType.Score);
				float beforeScore = score;
				score += AddScore;
				AddScore = 0;
				// Score is clamped to 0..MaxScore before it is stored.
				if (score < 0) score = 0;
				else if (score > MaxScore) score = MaxScore;
				ProjectData.SetMemoryValue(MemoryType.Score, score);

				float scoreForExtend = ProjectData.GetMemoryValue(MemoryType.ScoreForExtend);
				// Extra lives: the first life comes when score first reaches ScoreForExtend, then
				// one more for every further ScoreForExtendAfter points. With 10000 and 20000,
				// going from 9000 to 35000 gives one life for crossing 10000 and (int)((25000 − 0)
				// / 20000) = 1 more for 30000. Going from 32000 to 52000 gives (int)((42000 −
				// 20000) / 20000) = 1, for 50000.
				if (scoreForExtend > 0 && score >= scoreForExtend)
				{
					if (beforeScore < scoreForExtend) AddPlayerCnt++;
					float scoreForExtendAfter = ProjectData.GetMemoryValue(MemoryType.ScoreForExtendAfter);
					if (scoreForExtendAfter > 0)
					{
						// Rounds the previous score, measured past the first threshold, down to a
						// whole number of intervals, so only intervals completed by this gain are
						// counted.
						beforeScore = (int)((beforeScore - scoreForExtend) / scoreForExtendAfter) * scoreForExtendAfter;
						scoreForExtend = score - scoreForExtend;
						AddPlayerCnt += (int)((scoreForExtend - beforeScore) / scoreForExtendAfter);
					}
				}
				float playerCntForScoreRate = ProjectData.GetMemoryValue(MemoryType.PlayerCntForScoreRate);
				// Records the highest score reached in PlayerCntForScoreRate.
				if (score > playerCntForScoreRate) ProjectData.SetMemoryValue(MemoryType.PlayerCntForScoreRate, score);
			}
			if (AddCoin != 0)
			{
				MemoryItem coin = ProjectData.GetMemoryItem(MemoryType.Coin);
				float coinValue = coin.Value;
				coinValue += AddCoin;
				// Coins are clamped to 0..CoinMaxValue before any conversion.
				if (coinValue < 0) coinValue = 0;
				else
				{
					float coinMaxValue = ProjectData.GetMemoryValue(MemoryType.CoinMaxValue);
					if (coinValue > coinMaxValue) coinValue = coinMaxValue;
				}
				if (CurrentPlugInData.PlugInType == PlugInType.Action)
				{
					if (ProjectData.IsSwitchOn(SwitchType.CoinToPlayer))
					{
						// In action plug-ins with CoinToPlayer on, every full 100 coins becomes
						// one life: 95 + 10 gives one life and leaves 5 coins.
						while (coinValue >= 100)
						{
							AddPlayerCnt++;
							coinValue -= 100;
						}
					}
				}
				// The coin sound plays only when the stored value actually changes, so a gain that
				// is fully clamped is silent.
				if (coin.Value != coinValue)
				{
					coin.Value = coinValue;
					PlaySE(SEType.CoinUp);
				}
				AddCoin = 0;
			}
			if (!IsShowMessage && !IsOpenMenu)
			{
				MemoryItem gameTime = ProjectData.GetMemoryItem(MemoryType.GameTime);
				float gameTimeValue = gameTime.Value;
				// The timer only runs while it is above 0. A value of 0 means the timer is off or
				// has run out.
				if (gameTimeValue > 0)
				{
					// Real time is subtracted from the pending adjustment, so the countdown and
					// any bonus time share AddTime.
					AddTime -= (float)elapsedGameTime.TotalSeconds;
					if (AddTime != 0)
					{
						float addTimeStep;
						// Positive bonuses are added in steps from CalcAddStep: 250 s adds 100 now
						// and leaves about 150 for the next frames. A negative remainder, which is
						// normally just the frame time, is applied all at once.
						if (AddTime > 0) addTimeStep = CalcAddStep(AddTime);
						else addTimeStep = AddTime;
						AddTime -= addTimeStep;
						gameTimeValue += addTimeStep;
						// When time runs out, the player's HP delta is set to minus its full HP so
						// the player object loses all its HP, and the timer stops at 0.
						if (gameTimeValue < 0)
						{
							if (PlayerGadgetLayoutObject != null)
								AddPlayerHp = -PlayerGadgetLayoutObject.GetStatusParam(StatusParamType.Hp);
							gameTimeValue = 0;
						}
						gameTime.Value = gameTimeValue;
					}
				}

				// Player count is clamped to 0..PlayerCntMaxValue, and the sound plays only when
				// the stored count goes up.
				if (AddPlayerCnt != 0)
				{
					MemoryItem playerCnt = ProjectData.GetMemoryItem(MemoryType.PlayerCnt);
					int playerCntValue = (int)playerCnt.Value + AddPlayerCnt;
					if (playerCntValue < 0) playerCntValue = 0;
					else
					{
						int playerCntMaxValue = (int)ProjectData.GetMemoryValue(MemoryType.PlayerCntMaxValue);
						if (playerCntValue > playerCntMaxValue) playerCntValue = playerCntMaxValue;
					}
					if (playerCntValue > (int)playerCnt.Value) PlaySE(SEType.PlayerCntUp);
					playerCnt.Value = playerCntValue;
					AddPlayerCnt = 0;
				}
			}
			// The Reset switch is a one-shot request: material data is reset and the switch is
			// cleared on the same frame.
			if (ProjectData.IsSwitchOn(SwitchType.Reset))
			{
				ProjectData.MaterialData.Reset();
				ProjectData.SetSwitch(SwitchType.Reset, false);
			}
		}
		/// <summary>
		/// One frame: input state, pause and guide checks, pending file operations, then memory,
		/// wiper, canvas, rumble and audio. Any exception thrown here shows an error box whose
		/// callback exits the game.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			try
			{
				gameControllerState.Update(gameTime.ElapsedGameTime);
				// Get some input.
				GamePadState currentState = GamePad.GetState(PlayerIndex.One);

				// Pause checks run before everything else, so a paused frame still reads input and
				// can end the pause or exit.
				checkPauseKey(currentState);
				checkPauseGuide(currentState);
				checkActiveController();

				if (!paused)
				{
					// While the storage component's UI is showing, the rest of the frame is
					// skipped, including base.Update.
					if (this.StorageComponent.IsVisible) return;
					// Save, Load, Delete and Copy are requests set through switches. One request
					// is handled per frame in that priority order, and each operation clears its
					// own switch when it finishes.
					if (ProjectData.IsSwitchOn(SwitchType.Save) || ProjectData.IsSwitchOn(SwitchType.Load) || ProjectData.IsSwitchOn(SwitchType.Delete) || ProjectData.IsSwitchOn(SwitchType.Copy))
					{
						// In trial mode a Load request is refused with a message box; the
						// confirmwarning callback clears all four file switches, and trypurchasing
						// opens the marketplace on a later frame once the guide has closed.
						if ((Guide.IsTrialMode) && (ProjectData.IsSwitchOn(SwitchType.Load)))//avoid major issues of obtaining tons of content then not purchasing and corrupting the player file by overwriting it with the trial file.
						{
							try
							{
								Guide.BeginShowMessageBox("Cannot Load in Trial Mode", "You must purchase the game to load saved games. After purchasing, please exit the game and load the save again - otherwise you can continue playing from the beginning.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, confirmwarning, null);
								trypurchasing = true;
							}
							catch (GamerPrivilegeException)
							{
								Guide.BeginShowMessageBox("Cannot Load in Trial Mode", "You must purchase the game to load saved games.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, confirmwarning, null);
								ProjectData.SetSwitch(SwitchType.Load, false);
							}
							// Re-reads the license state right away. If trial mode has ended, the
							// request follows the same slot and storage logic as the non-trial
							// path below.
							if (!Guide.IsTrialMode)
							{
								int fileIdx = (int)ProjectData.GetMemoryItem(MemoryType.SaveFileIdx).Value - 1;
								if (0 <= fileIdx && fileIdx < MaxDataFile)
								{
									if (this.StorageComponent.IsConnected)
									{
										if (ProjectData.IsSwitchOn(SwitchType.Save)) SaveFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Load)) LoadFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Delete)) DeleteFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Copy))
											CopyFile(fileIdx, (int)ProjectData.GetMemoryItem(MemoryType.SaveFileCopyIdx).Value - 1);
									}
									else
									{
										SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];
										if (gamer != null)
										{
											this.StorageComponent.ShowStorageDeviceSelector(controllingPlayer);
											if (this.StorageComponent.IsConnected)
											{
												if (ProjectData.IsSwitchOn(SwitchType.Save)) SaveFile(fileIdx);
												else if (ProjectData.IsSwitchOn(SwitchType.Load)) LoadFile(fileIdx);
												else if (ProjectData.IsSwitchOn(SwitchType.Delete)) DeleteFile(fileIdx);
												else if (ProjectData.IsSwitchOn(SwitchType.Copy))
													CopyFile(fileIdx, (int)ProjectData.GetMemoryItem(MemoryType.SaveFileCopyIdx).Value - 1);
											}
											else
											{
												ProjectData.SetSwitch(SwitchType.Load, false);
											}
											return;
										}
										Guide.BeginShowMessageBox("Not Signed In", "Current controller is not signed in. Dreams of Witchtown requires the active controller to be signed in for proper game saving and loading functionality. Please go to the guide and sign in to prevent odd behavior.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, notloggedin, null);
										gamer = Gamer.SignedInGamers[controllingPlayer];
										if (gamer != null)
										{
											this.StorageComponent.ShowStorageDeviceSelector(controllingPlayer);
											if (this.StorageComponent.IsConnected)
											{
												if (ProjectData.IsSwitchOn(SwitchType.Save)) SaveFile(fileIdx);
												else if (ProjectData.IsSwitchOn(SwitchType.Load)) LoadFile(fileIdx);
												else if (ProjectData.IsSwitchOn(SwitchType.Delete)) DeleteFile(fileIdx);
												else if (ProjectData.IsSwitchOn(SwitchType.Copy))
													CopyFile(fileIdx, (int)ProjectData.GetMemoryItem(MemoryType.SaveFileCopyIdx).Value - 1);
											}
											else
											{
												ProjectData.SetSwitch(SwitchType.Load, false);
											}
											return;
										}
									}
									ProjectData.SetSwitch(SwitchType.Load, false);
								}
							}
							else
							{
								ProjectData.SetSwitch(SwitchType.Load, false);
							}
							return;
						}



						{
						// SaveFileIdx is 1-based in project memory: a value of 1 selects
						// fileNames[0]. Only an index within 0..MaxDataFile-1 runs an operation,
						// and in that case the frame ends with the return at the end of the block.
						int fileIdx = (int)ProjectData.GetMemoryItem(MemoryType.SaveFileIdx).Value - 1;
						if (0 <= fileIdx && fileIdx < MaxDataFile)
						{
							if (this.StorageComponent.IsConnected)
							{
								if (ProjectData.IsSwitchOn(SwitchType.Save)) SaveFile(fileIdx);
								else if (ProjectData.IsSwitchOn(SwitchType.Load)) LoadFile(fileIdx);
								else if (ProjectData.IsSwitchOn(SwitchType.Delete)) DeleteFile(fileIdx);
								else if (ProjectData.IsSwitchOn(SwitchType.Copy))
									CopyFile(fileIdx, (int)ProjectData.GetMemoryItem(MemoryType.SaveFileCopyIdx).Value - 1);
							}
							else
							{
								// With no storage device connected, a signed-in controlling player
								// is shown the device selector, and the operation runs at once if
								// a device is connected afterwards. Otherwise the switch stays set
								// and the request is tried again on a later frame.
								SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];
								if (gamer != null)
								{
									this.StorageComponent.ShowStorageDeviceSelector(controllingPlayer);
									if (this.StorageComponent.IsConnected)
									{
										if (ProjectData.IsSwitchOn(SwitchType.Save)) SaveFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Load)) LoadFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Delete)) DeleteFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Copy))
											CopyFile(fileIdx, (int)ProjectData.GetMemoryItem(MemoryType.SaveFileCopyIdx).Value - 1);
									}
									else
									{
										this.StorageComponent.ShowStorageDeviceSelector(controllingPlayer);
									}
									return;
								}
								// With no signed-in gamer, a message box is shown; its notloggedin
								// callback clears the file switches and sets login, which leads to
								// the sign-in prompt once the guide closes.
								Guide.BeginShowMessageBox("Not Signed In", "Current controller is not signed in. Dreams of Witchtown requires the active controller to be signed in for proper game saving and loading functionality. Please go to the guide and sign in to prevent odd behavior.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, notloggedin, null);
								gamer = Gamer.SignedInGamers[controllingPlayer];
								if (gamer != null)
								{
									this.StorageComponent.ShowStorageDeviceSelector(controllingPlayer);
									if (this.StorageComponent.IsConnected)
									{
										if (ProjectData.IsSwitchOn(SwitchType.Save)) SaveFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Load)) LoadFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Delete)) DeleteFile(fileIdx);
										else if (ProjectData.IsSwitchOn(SwitchType.Copy))
											CopyFile(fileIdx, (int)ProjectData.GetMemoryItem(MemoryType.SaveFileCopyIdx).Value - 1);
									}
									else
									{
										this.StorageComponent.ShowStorageDeviceSelector(controllingPlayer);

									}
									return;
								}
							}
							return;
						}
						}
					}

					// Memory deltas are applied before the wiper and the canvas update, so objects
					// see this frame's totals only on the next frame.
					UpdateSystemMemory(gameTime.ElapsedGameTime);
					Wiper.Update(gameTime.ElapsedGameTime);

					bool doDraw = false;
					// A finished wipe completes the pending transition. A finished fade-in ends
					// the after-effect, which clears the branch or link state. A finished fade-out
					// swaps the canvas, which may start a new fade-in.
					if (!Wiper.Wipe)
					{
						switch (Wiper.WipeType)
						{
							case WipeType.FadeIn:
								if (currentCanvasBranchConditionData != null) EndCanvasEffectToFlow(currentCanvasBranchConditionData.BranchLinkData.AfterEffectParam, false);
								else if (IsLink) EndCanvasEffectToLink(currentCanvasLinkData.LinkAfterCanvasEffectParam, false);
								Wiper.EndWipe();
								break;
							case WipeType.FadeOut:
								// EndWipe is called before the canvas swap, because the swap may
								// start a fade-in wipe that must not be ended here.
								Wiper.EndWipe();
								if (currentCanvasBranchConditionData != null) EndCanvasEffectToFlow(currentCanvasBranchConditionData.BranchLinkData.BeforeEffectParam, true);
								else if (IsLink) EndCanvasEffectToLink(currentCanvasLinkData.LinkBeforeCanvasEffectParam, true);
								// Collects garbage right after the old canvas is dropped. doDraw
								// then skips the canvas update for this one frame.
								GC.Collect();
								doDraw = true;
								break;
						}
					}
					if (!doDraw && CurrentPlugInCanvas != null)
					{
						if (IsShowMessage)
						{
							// While a message is open, gameplay is held, and a Mask button press
							// on any controller closes the message.
							if (IsController(ControllerType.All, ButtonType.Mask, ButtonStatusType.Press)) CloseMessage();
						}
						else if (IsOpenMenu)
						{
							CurrentPlugInCanvas.UpdateMenu(this, gameTime.ElapsedGameTime);
						}
						else
						{
							// Gameplay order: object update, collision, position adjustment, then
							// the player's link collisions (which may start a canvas change) and
							// status.
							CurrentPlugInCanvas.Update(this, gameTime.ElapsedGameTime);
							CurrentPlugInCanvas.UpdateCollision(this);
							CurrentPlugInCanvas.AdjustLocation(this);
							if (PlayerGadgetLayoutObject != null)
							{
								PlayerGadgetLayoutObject.UpdateLinkCollision(this);
								PlayerGadgetLayoutObject.UpdatePlayerStatus(this, gameTime.ElapsedGameTime);
							}
						}
					}

					RumblePad(gameTime.ElapsedGameTime);
					audioEngine.Update();
				}
				// The sign-in prompt and marketplace requests wait until the guide is closed,
				// because the Guide calls used here can only open while it is hidden; failures are
				// ignored.
				if ((login) && (!Guide.IsVisible))
				{
					login = false;

					try
					{
						Guide.ShowSignIn(1, false);
					}
					catch { }

				}
				if ((trypurchasing) && (!Guide.IsVisible))
				{
					trypurchasing = false;

					try
					{
						Guide.ShowMarketplace(controllingPlayer);
					}
					catch { }

				}
				base.Update(gameTime);
			}
			catch (Exception)
			{
				if (!Guide.IsVisible)
				{

					try
					{
						Guide.BeginShowMessageBox("Unexpected Data Error", "Dreams had an unexptected issue with reading or writing data. Please verify that the Memory Unit (if you're using one) is in the console and does not have corrupt data on it. The game will now exit to the dashboard so that you can verify this.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, ExitAfterErrorMessageBox, null);
					}
					catch { }
				}

			}
		}
		private void Simulate(GameTime gameTime)
		{

			double delta = gameTime.ElapsedGameTime.TotalMilliseconds;

			double moveRate = speed * delta;
		}
		/// <summary>
		/// A pause not started by the user is marked as a guide pause so that checkPauseGuide can
		/// end it. Vibration is stopped so the pad does not keep rumbling while paused.
		/// </summary>
		private void BeginPause(bool UserInitiated)
		{
			paused = true;
			pausedForGuide = !UserInitiated;
			GamePad.SetVibration(PlayerIndex.One, 0, 0);
		}
		private void EndPause()
		{
			pausedForGuide = false;
			paused = false;
		}
		/// <summary>
		/// Checks whether the pause key is being pressed.
		/// </summary>
		/// <param name="gamePadState"></param>
		private void checkPauseKey(GamePadState gamePadState)
		{

			// Checks the four controller slots: Back while paused exits the game, and a fresh
			// Start press toggles the pause.
			for (int i = 0; i < ControllerTypes.Length; i++)
			{
				bool pauseKey = gameControllerState.IsButtonPressImpact(i, Buttons.Start);
				bool backKey = gameControllerState.IsButtonPressImpact(i, Buttons.Back);
				if (paused && backKey)
				{
					this.Game.Exit();
				}
				if ((!pauseKeyDown) && pauseKey)
				{
					if (!paused)
						BeginPause(true);
					else
						EndPause();
				}
				pauseKeyDown = pauseKey;
			}
		}
		/// <summary>
		/// Checks if controller is signed in. 
		/// </summary>
		private void checkActiveController()
		{
			// The first pad to press A becomes controllingPlayer, which is used for storage and
			// marketplace calls. Scanning stops once that pad's gamer is signed in; otherwise a
			// message box asks for sign-in and scanning continues on later frames.
			if (!controllerUpdated)
			{
				for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
				{
					if (GamePad.GetState(p).Buttons.A == ButtonState.Pressed)
					{
						controllingPlayer = p;

						SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];
						if (gamer != null)
						{
							controllerUpdated = true;
						}
						else
						{
							Guide.BeginShowMessageBox("Not Signed In", "Current controller is not signed in. Dreams of Witchtown requires the active controller to be signed in for proper game saving and loading functionality. Please go to the guide and sign in to prevent odd behavior.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, notloggedin, null);

						}
						break;
					}

				}

			}
		}
		/// <summary>
		/// Message box callback; it runs when the box closes. It clears every file request switch
		/// so the refused operation is not retried.
		/// </summary>
		void confirmwarning(IAsyncResult result)
		{

			int? choice = Guide.EndShowMessageBox(result);
			ProjectData.SetSwitch(SwitchType.Load, false);
			ProjectData.SetSwitch(SwitchType.Save, false);
			ProjectData.SetSwitch(SwitchType.Delete, false);
			ProjectData.SetSwitch(SwitchType.Copy, false);
		}
		/// <summary>
		/// Like confirmwarning, but it also sets login so Update opens the sign-in prompt once the
		/// guide has closed.
		/// </summary>
		void notloggedin(IAsyncResult result)
		{

			int? choice = Guide.EndShowMessageBox(result);
			ProjectData.SetSwitch(SwitchType.Load, false);
			ProjectData.SetSwitch(SwitchType.Save, false);
			ProjectData.SetSwitch(SwitchType.Delete, false);
			ProjectData.SetSwitch(SwitchType.Copy, false);
			login = true;
		}
		void ExitAfterErrorMessageBox(IAsyncResult result)
		{

			int? choice = Guide.EndShowMessageBox(result);
			this.Game.Exit();
		}
		/// <summary>
		/// The system guide pauses the game automatically. Only a pause started by the guide ends
		/// automatically when the guide closes.
		/// </summary>
		private void checkPauseGuide(GamePadState gamePadState)
		{
			if (!paused && Guide.IsVisible)
			{
				BeginPause(false);
			}
			else if (paused && pausedForGuide && !Guide.IsVisible)
			{
				EndPause();
			}
		}
		/// <summary>
		/// Draw order: canvas, then wiper, then the debug safe area, then the pause texts, so the
		/// wipe covers the scene and the pause text stays on top.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			DrawParam drawParam = ProjectData.DrawParam;
			if (CurrentPlugInCanvas != null)
			{
				drawParam.Offset = new Vector2(-this.ScrollPos.X,-this.ScrollPos.Y);
				CurrentPlugInCanvas.Draw(spriteBatch, drawParam);
			}
			Wiper.Draw(spriteBatch);
			if (DebugUtil.IsDrawSafeArea) DebugUtil.DrawSafeArea(spriteBatch);
			if (paused)
			{
				spriteBatch.Begin();
				string pausedText = "Paused";
				string exitText = "Back Button - Return to Xbox Dashboard";
				// Each text is centred on its fixed position by using half its measured size as
				// the origin.
				Vector2 pausedOrigin = pausedFont.MeasureString(pausedText) / 2;
				Vector2 exitOrigin = exitFont.MeasureString(exitText) / 2;
				spriteBatch.DrawString(pausedFont, pausedText, pausedTextPosition, Color.White, 0,
					pausedOrigin, 1f, SpriteEffects.None, 0.5f);
				spriteBatch.DrawString(exitFont, exitText, exitTextPosition, Color.White, 0,
					exitOrigin, 1f, SpriteEffects.None, 0.5f);
				// Flush the sprite batch and restore the device state to 
				// what XNA expects. 
				spriteBatch.End();
			}
			base.Draw(gameTime);
		}
		/// <summary>
		/// BGMEffect carries a timing part (BGMEffectLinkType) and an action part (BGMEffectType).
		/// The begin phase handles only music marked Begin; EndLinkEffect handles music marked End.
		/// </summary>
		private void BeginLinkEffect(LinkEffectParam linkEffectParam)
		{
			if ((linkEffectParam.BGMEffect & BGMEffectLinkType.Mask) == BGMEffectLinkType.Begin)
				ChangeBGMEffect(linkEffectParam);
			if (linkEffectParam.ChangeSpeakerItem != null) ChangeSpeaker(linkEffectParam.ChangeSpeakerItem);
			if (linkEffectParam.PlaySEItem != null) PlaySE(linkEffectParam.PlaySEItem);
		}
		/// <summary>
		/// Writes the configured values into up to two memory items, skipping any item that is
		/// null.
		/// </summary>
		private void LinkChangeMemory(LinkCanvasEffectParam linkCanvasEffectParam)
		{
			if (linkCanvasEffectParam.ChangeMemoryItem1 != null)
				linkCanvasEffectParam.ChangeMemoryItem1.Value = linkCanvasEffectParam.ChangeMemoryValue1;
			if (linkCanvasEffectParam.ChangeMemoryItem2 != null)
				linkCanvasEffectParam.ChangeMemoryItem2.Value = linkCanvasEffectParam.ChangeMemoryValue2;
		}
		/// <summary>
		/// Adds to the shared begin effects an optional player action program change and, when
		/// changeMemory is true, the memory writes.
		/// </summary>
		private void BeginLinkEffect(LinkCanvasEffectParam linkCanvasEffectParam, bool changeMemory)
		{
			BeginLinkEffect(linkCanvasEffectParam);
			if (linkCanvasEffectParam.ChangePlayerActionProgramData != null && PlayerGadgetLayoutObject != null)
				PlayerGadgetLayoutObject.ChangeActionProgram(this, linkCanvasEffectParam.ChangePlayerActionProgramData);
			if (changeMemory) LinkChangeMemory(linkCanvasEffectParam);
		}
		private void EndLinkEffect(LinkEffectParam linkEffectParam)
		{
			if ((linkEffectParam.BGMEffect & BGMEffectLinkType.Mask) == BGMEffectLinkType.End)
				ChangeBGMEffect(linkEffectParam);
		}
		/// <summary>
		/// Flowchart exit: without a wipe the canvas changes at once. Otherwise a fade-out starts,
		/// and Update finishes the change when the wipe ends.
		/// </summary>
		private void BeginBeforeCanvasEffectToFlow(LinkEffectParam linkEffectParam)
		{
			BeginLinkEffect(linkEffectParam);
			if (linkEffectParam.WipeEffect == WipeEffectType.None) EndCanvasEffectToFlow(linkEffectParam, true);
			else Wiper.BeginWipe(WipeType.FadeOut, linkEffectParam.WipeEffect);
		}
		/// <summary>
		/// Flowchart entry: always applies the memory writes. Without a wipe the transition ends at
		/// once and the branch state is cleared; otherwise the fade-in wipe finishes it later.
		/// </summary>
		private void BeginAfterCanvasEffectToFlow(LinkCanvasEffectParam linkCanvasEffectParam)
		{
			BeginLinkEffect(linkCanvasEffectParam, true);
			if (linkCanvasEffectParam.WipeEffect == WipeEffectType.None) EndCanvasEffectToFlow(linkCanvasEffectParam, false);
			else Wiper.BeginWipe(WipeType.FadeIn, linkCanvasEffectParam.WipeEffect);
		}
		/// <summary>
		/// A branch with no direct target canvas names a plug-in and a canvas instead: the plug-in
		/// is loaded, which unloads the previous one, and the canvas is taken from it.
		/// </summary>
		private void ChangeCanvas(FlowchartLinkData flowchartLinkData)
		{
			CanvasData canvasData;
			if (currentCanvasBranchConditionData.BranchCanvasData == null)
			{
				CurrentPlugInData = LoadPlugInData(currentCanvasBranchConditionData.BranchPlugInTypeName);
				canvasData = CurrentPlugInData.GetCanvasData(currentCanvasBranchConditionData.BranchCanvasName);
			}
			else canvasData = currentCanvasBranchConditionData.BranchCanvasData;
			InitializeCanvas(canvasData, flowchartLinkData);
			if (flowchartLinkData != null) BeginAfterCanvasEffectToFlow(flowchartLinkData.AfterEffectParam);
		}
		/// <summary>
		/// Called at the end of either phase: fadeOut true means the exit phase is done and the
		/// canvas must change; false means the entry phase is done and the branch is complete.
		/// </summary>
		private void EndCanvasEffectToFlow(LinkEffectParam linkEffectParam, bool fadeOut)
		{
			EndLinkEffect(linkEffectParam);
			if (fadeOut) ChangeCanvas(currentCanvasBranchConditionData.BranchLinkData);
			else currentCanvasBranchConditionData = null;
		}
		/// <summary>
		/// Entry point for flowchart branches raised by canvas objects. The branch data is kept
		/// until the after-effect completes.
		/// </summary>
		public void BranchCanvas(CanvasBranchConditionData canvasBranchConditionData)
		{
			this.currentCanvasBranchConditionData = canvasBranchConditionData;
			FlowchartLinkData flowchartLinkData = currentCanvasBranchConditionData.BranchLinkData;
			if (flowchartLinkData == null) ChangeCanvas(flowchartLinkData);
			else BeginBeforeCanvasEffectToFlow(flowchartLinkData.BeforeEffectParam);
		}
		/// <summary>
		/// Adds the player to the target layer (1-based in link data), tells it its new canvas and
		/// layer, and stores the brother link as UsedCanvasLinkDataEnd.
		/// </summary>
		private void InitPlayerLocation()
		{
			CurrentPlugInCanvas.CanvasLayerObjects[currentCanvasLinkData.LinkAfterCanvasLocationParam.Layer - 1].AddPlayerAnimeGadgetLayoutObject(PlayerGadgetLayoutObject);
			PlayerGadgetLayoutObject.ChangeCanvas(
					CurrentPlugInCanvas, currentCanvasLinkData.LinkAfterCanvasLocationParam.Layer - 1);
			PlayerGadgetLayoutObject.ParentLayer =
				CurrentPlugInCanvas.CanvasLayerObjects[currentCanvasLinkData.LinkAfterCanvasLocationParam.Layer - 1];
			PlayerGadgetLayoutObject.UsedCanvasLinkDataEnd = currentCanvasLinkData.BrotherCanvasLinkData;
		}
		/// <summary>
		/// No wipe is used when the link is set to none, or when both ends lie on the same canvas.
		/// In those cases the phase ends immediately: a fade-out type swaps at once, and a fade-in
		/// type clears the link.
		/// </summary>
		private void BeginCanvasEffectToLink(LinkCanvasEffectParam canvasEffectParam, WipeType wipeType, bool changeMemory)
		{
			BeginLinkEffect(canvasEffectParam, changeMemory);
			if (canvasEffectParam.WipeEffect == WipeEffectType.None ||
				currentCanvasLinkData.LinkBeforeCanvasLocationParam.CanvasData == currentCanvasLinkData.LinkAfterCanvasLocationParam.CanvasData)
				EndCanvasEffectToLink(canvasEffectParam, wipeType == WipeType.FadeOut);
			else Wiper.BeginWipe(wipeType, canvasEffectParam.WipeEffect);
		}
		/// <summary>
		/// The player is placed at the bottom centre of the target area: location (100, 200) with
		/// size (32, 64) gives (116, 264).
		/// </summary>
		private void ChangeCanvas(CanvasLinkData canvasLinkData)
		{
			Vector2 playerStartLocation = canvasLinkData.LinkAfterCanvasLocationParam.Location;
			playerStartLocation.X += canvasLinkData.LinkAfterCanvasLocationParam.Size.X / 2;
			playerStartLocation.Y += canvasLinkData.LinkAfterCanvasLocationParam.Size.Y;
			PlayerGadgetLayoutObject.InitLocation(playerStartLocation);
			// The after-effect's memory writes are applied here, before the canvas swap; the
			// BeginCanvasEffectToLink call below therefore passes changeMemory false.
			LinkChangeMemory(canvasLinkData.LinkAfterCanvasEffectParam);
			// On the same canvas the player only changes layer when the layers differ; otherwise
			// it stays and just records the brother link. A different canvas means a full swap.
			if (canvasLinkData.LinkBeforeCanvasLocationParam.CanvasData == canvasLinkData.LinkAfterCanvasLocationParam.CanvasData)
			{
				int beforeLayer = canvasLinkData.LinkBeforeCanvasLocationParam.Layer - 1;
				int afterLayer = canvasLinkData.LinkAfterCanvasLocationParam.Layer - 1;
				if (beforeLayer != afterLayer)
				{
					CurrentPlugInCanvas.CanvasLayerObjects[beforeLayer].RemovePlayerAnimeGadgetLayoutObject(PlayerGadgetLayoutObject);
					InitPlayerLocation();
				}
				else PlayerGadgetLayoutObject.UsedCanvasLinkDataEnd = currentCanvasLinkData.BrotherCanvasLinkData;
			}
			else InitializeCanvas(canvasLinkData.LinkAfterCanvasLocationParam.CanvasData);
			BeginCanvasEffectToLink(canvasLinkData.LinkAfterCanvasEffectParam, WipeType.FadeIn, false);
			// After the change, a menu canvas, if there is one, resyncs its cursor from memory.
			var menuCanvasObject = CurrentPlugInCanvas.MenuCanvasObject;
			if (menuCanvasObject != null) menuCanvasObject.LinkCursorMemory();
		}
		private void EndCanvasEffectToLink(LinkCanvasEffectParam canvasEffectParam, bool fadeOut)
		{
			EndLinkEffect(canvasEffectParam);
			if (fadeOut) ChangeCanvas(currentCanvasLinkData);
			else currentCanvasLinkData = null;
		}
		/// <summary>
		/// Entry point for link transitions raised by the player object: it stores the link and
		/// starts the exit phase, applying the before-effect's memory writes.
		/// </summary>
		public void ChangeCanvasToLink(CanvasLinkData canvasLinkData)
		{
			this.currentCanvasLinkData = canvasLinkData;
			BeginCanvasEffectToLink(canvasLinkData.LinkBeforeCanvasEffectParam, WipeType.FadeOut, true);
		}
		/// <summary>
		/// A custom delegate may supply the result by setting isCustom. Otherwise the button flags
		/// of every controller included in controllerType are ORed together.
		/// </summary>
		public ButtonType GetControllerButtonType(ControllerType controllerType, ButtonStatusType statusType)
		{
			ButtonType buttonType = ButtonType.Nothing;
			if (this.CustomGetControllerButtonType != null)
			{
				bool isCustom = false;
				this.CustomGetControllerButtonType(controllerType, statusType, ref buttonType, ref isCustom);
				if (isCustom) return buttonType;
			}
			for (int i = 0; i < ControllerTypes.Length; ++i)
				if ((controllerType & ControllerTypes[i]) == ControllerTypes[i])
					buttonType |= gameControllerState.GetButtonType(i, statusType);
			return buttonType;
		}
		/// <summary>
		/// Compares one button state with the requested buttons. All means any button at all.
		/// Release means none of the requested bits is set. Stick groups and Mask match any bit.
		/// Anything else needs every requested bit.
		/// </summary>
		private bool IsController(ButtonType buttonType, ButtonType checkButtonType, ButtonStatusType statusType)
		{
			if (checkButtonType == ButtonType.All) return buttonType != ButtonType.Nothing;
			else if (statusType == ButtonStatusType.Release) return (~buttonType & checkButtonType) == checkButtonType;
			else if ((checkButtonType == ButtonType.Stick || checkButtonType == ButtonType.Stick_Right || checkButtonType == ButtonType.Stick_Left))
				return (buttonType & checkButtonType) != ButtonType.Nothing;
			else if (checkButtonType == ButtonType.Mask)
				return (buttonType & checkButtonType) != ButtonType.Nothing;
			return (buttonType & checkButtonType) == checkButtonType;
		}
		/// <summary>
		/// Release is tested against the Push state, so it succeeds when none of the requested
		/// buttons is held on the combined controllers. Other states succeed when any single
		/// controller matches, so buttons held on different pads are not combined.
		/// </summary>
		public bool IsController(ControllerType controllerType, ButtonType checkButtonType, ButtonStatusType statusType)
		{
			if (checkButtonType != ButtonType.All && statusType == ButtonStatusType.Release)
			{
				bool isCustom = false;
				ButtonType tempButtonType = ButtonType.Nothing;
				if (this.CustomGetControllerButtonType != null)
					this.CustomGetControllerButtonType(controllerType, ButtonStatusType.Push, ref tempButtonType, ref isCustom);
				if (!isCustom)
					for (int i = 0; i < ControllerTypes.Length; ++i)
						if ((controllerType & ControllerTypes[i]) == ControllerTypes[i])
							tempButtonType |= gameControllerState.GetButtonType(i, ButtonStatusType.Push);
				return IsController(tempButtonType, checkButtonType, statusType);
			}
			else
			{
				if (this.CustomGetControllerButtonType != null)
				{
					bool isCustom = false;
					ButtonType buttonType = ButtonType.Nothing;
					// The custom delegate's return value decides whether its buttons are tested.
					// isCustom decides whether the standard pads are still consulted after a miss.
					if (this.CustomGetControllerButtonType(controllerType, statusType, ref buttonType, ref isCustom))
						if (IsController(buttonType, checkButtonType, statusType)) return true;
					if (isCustom) return false;
				}
				for (int i = 0; i < ControllerTypes.Length; ++i)
					if ((controllerType & ControllerTypes[i]) == ControllerTypes[i])
						if (IsController(gameControllerState.GetButtonType(i, statusType), checkButtonType, statusType)) return true;
				return false;
			}
		}
		public bool IsControllerBranch(ControllerType controllerType, ButtonConditionData buttonConditionData)
		{
			return IsController(controllerType, buttonConditionData.Type, buttonConditionData.StatusType);
		}
		/// <summary>
		/// True only when no included controller, and no custom source, reports a pushed button.
		/// </summary>
		public bool IsControllerNoInput(ControllerType controllerType)
		{
			if (this.CustomGetControllerButtonType != null)
			{
				bool isCustom = false;
				ButtonType buttonType = ButtonType.Nothing;
				if (this.CustomGetControllerButtonType(controllerType, ButtonStatusType.Push, ref buttonType, ref isCustom))
					if (buttonType != ButtonType.Nothing) return false;
				if (isCustom) return true;
			}
			for (int i = 0; i < ControllerTypes.Length; ++i)
				if ((controllerType & ControllerTypes[i]) == ControllerTypes[i])
				{
					var buttonType = gameControllerState.GetButtonType(i, ButtonStatusType.Push);
					if (buttonType != ButtonType.Nothing) return false;
				}
			return true;
		}
		private void ChangeSpeaker(SpeakerItem changeSpeakerItem)
		{
		}
		/// <summary>
		/// Only Stop and Change act; a Change without a music item is ignored.
		/// </summary>
		private void ChangeBGMEffect(LinkEffectParam linkEffectParam)
		{
			switch ((BGMEffectType)((byte)linkEffectParam.BGMEffect & (byte)BGMEffectType.Mask))
			{
				case BGMEffectType.Stop:
					StopBGM();
					break;
				case BGMEffectType.Change:
					if (linkEffectParam.ChangeBGMItem != null) PlayBGM(linkEffectParam.ChangeBGMItem);
					break;
			}
		}
		/// <summary>
		/// A cue that is already playing under the same name keeps playing rather than restarting.
		/// Audio exceptions are swallowed, so a missing cue just leaves the music silent.
		/// </summary>
		public void PlayBGM(BGMItem bgmItem)
		{
			if (bgmSoundBank != null)
			{
				try
				{
					if (IsPlayBGM && playBgmCue.Name == bgmItem.CueName) return;
					StopBGM();
					if (bgmItem != null) playBgmCue = bgmSoundBank.GetCue(bgmItem.CueName);
					if (playBgmCue != null) playBgmCue.Play();
				}
				catch (Exception) { }
			}
		}
		/// <summary>
		/// The cue is stopped as authored, so any fade defined in the sound bank plays, and the
		/// reference is dropped.
		/// </summary>
		private void StopBGM()
		{
			if (IsPlayBGM)
			{
				playBgmCue.Stop(AudioStopOptions.AsAuthored);
				playBgmCue = null;
			}
		}
		/// <summary>
		/// Counts the rumble time down and stops vibration when it runs out or vibration is turned
		/// off in the project.
		/// </summary>
		private void RumblePad(TimeSpan elapsedGameTime)
		{
			if (0 < rumbleRestTime.Ticks)
			{
				rumbleRestTime -= elapsedGameTime;
				if (0 < rumbleRestTime.Ticks && ProjectData.UseVibration)
				{
					if (CustomRumblePad == null)
					{
						float lt, rt;
						// Power 0–100 maps onto two motors: below 50 only the right motor runs, at
						// power/50; from 50 up the right motor runs fully and the left one at
						// (power − 50)/50, so 75 gives left 0.5 and right 1.
						if (rumblePower < 50f)
						{
							lt = 0;
							rt = rumblePower / 50;
						}
						else
						{
							lt = (rumblePower - 50) / 50;
							rt = 1f;
						}
						GamePad.SetVibration(PlayerIndex.One, lt, rt);
					}
					else CustomRumblePad(rumbleRestTime, rumblePower);
				}
				else GamePad.SetVibration(PlayerIndex.One, 0, 0);
			}
		}
		/// <summary>
		/// Time is in seconds and TimeSpan ticks are 100 ns, so 0.5 s becomes 5,000,000 ticks. A
		/// zero time leaves any running rumble unchanged.
		/// </summary>
		private void SetRumbleData(float time, float power)
		{
			if (time == 0) return;
			rumbleRestTime = new TimeSpan((long)(time * 10000000.0));
			rumblePower = power;
		}
		/// <summary>
		/// The rumble data is applied even when the sound bank failed to load.
		/// </summary>
		public void PlaySE(SEItem seItem)
		{
			if (seItem != null)
			{
				if (seSoundBank != null) {
					try { seSoundBank.PlayCue(seItem.CueName); }
					catch (Exception) { }
				}
				SetRumbleData(seItem.RumbleTime, seItem.RumblePower);
			}
		}
		/// <summary>
		/// System sound effects are indexed by the SEType value in SystemSEItems.
		/// </summary>
		public void PlaySE(SEType seType)
		{
			PlaySE(ProjectData.MaterialData.SystemSEItems[(int)seType]);
		}
		/// <summary>
		/// When NumberUnit is false, the parameter is a percentage of the matching maximum: 20 for
		/// Hp with MaxHp 500 gives 100. Types with no maximum use the raw value.
		/// </summary>
		public void ChangePlayerStatus(ItemParamData itemParam)
		{
			float value = itemParam.Param;
			if (!itemParam.NumberUnit)
			{
				MemoryType memoryType;
				switch (itemParam.StatusParamType)
				{
					case StatusParamType.Hp:
						memoryType = MemoryType.MaxHp;
						break;
					case StatusParamType.Attack:
						memoryType = MemoryType.MaxAttack;
						break;
					case StatusParamType.Shot:
						memoryType = MemoryType.MaxShot;
						break;
					case StatusParamType.Coin:
						memoryType = MemoryType.CoinMaxValue;
						break;
					default:
						memoryType = MemoryType.None;
						break;
				}
				if (memoryType != MemoryType.None) value = ProjectData.GetMemoryValue(memoryType) * value / 100;
			}
			AddPlayerStatus(itemParam.StatusParamType, value);
		}
		/// <summary>
		/// Routes a delta to its accumulator. Shot feeds AddPlayerDamage. A negative player count
		/// is applied to memory at once, clamped at 0, while gains wait for UpdateSystemMemory's
		/// clamping and sound.
		/// </summary>
		private void AddPlayerStatus(MemoryType memoryType, float value)
		{
			switch (memoryType)
			{
				case MemoryType.Hp: AddPlayerHp += value; break;
				case MemoryType.Attack: AddPlayerAttack += value; break;
				case MemoryType.Shot: AddPlayerDamage += value; break;
				case MemoryType.Speed: AddPlayerSpeed += value; break;
				case MemoryType.Coin: AddCoin += value; break;
				case MemoryType.Score: AddScore += value; break;
				case MemoryType.GameTime: AddTime += value; break;
				case MemoryType.PlayerCnt:
					if (value < 0)
					{
						MemoryItem playerCnt = ProjectData.GetMemoryItem(MemoryType.PlayerCnt);
						int playerCntValue = (int)value + (int)playerCnt.Value;
						if (playerCntValue < 0) playerCntValue = 0;
						playerCnt.Value = playerCntValue;
					}
					else AddPlayerCnt += (int)value;
					break;
				case MemoryType.PlayerCntForScoreRate: break;
			}
		}
		/// <summary>
		/// Only Hp, Attack, Shot, Coin and Score map to memory types; any other status type is
		/// ignored.
		/// </summary>
		private void AddPlayerStatus(StatusParamType statusParamType, float value)
		{
			MemoryType memoryType;
			switch (statusParamType)
			{
				case StatusParamType.Hp: memoryType = MemoryType.Hp; break;
				case StatusParamType.Attack: memoryType = MemoryType.Attack; break;
				case StatusParamType.Shot: memoryType = MemoryType.Shot; break;
				case StatusParamType.Coin: memoryType = MemoryType.Coin; break;
				case StatusParamType.Score: memoryType = MemoryType.Score; break;
				default: return;
			}
			AddPlayerStatus(memoryType, value);
		}
		/// <summary>
		/// Probability
		/// </summary>
		/// <param name="percent">probability %. ex) 99.99f</param>
		/// <returns></returns>
		public bool CheckProbability(float percent)
		{
			// Converts to hundredths of a percent and compares with a uniform value in 0..9999:
			// 99.99 gives 9999, which is true except when the draw is 9999. Values below 0.01
			// truncate to 0 and are always false.
			int gotPercent = (int)(percent * JackUpPercent);
			if (gotPercent <= 0) return false;
			if (gotPercent >= MaxPercent) return true;
			return gotPercent > random.Next(MaxPercent);
		}
		public float GetRandom(float max)
		{
			return (float)(random.NextDouble() * max);
		}
		public int GetRandomAngle()
		{
			return random.Next(360);
		}
		/// <summary>
		/// Delegates to the current canvas with the viewport, so it requires a loaded canvas.
		/// </summary>
		public bool IsCameraActive(Vector2 location, Vector2 size, Vector2 margin)
		{
			return CurrentPlugInCanvas.IsCameraActive(location, size, margin, Viewport);
		}
		public bool IsCameraActive(Vector2 location)
		{
			return IsCameraActive(location, Vector2.Zero, Vector2.Zero);
		}
		public void OpenMessage(Vector2 location, PartsData windowParts, TextItem textItem, Vector2 offset, Vector2 size)
		{
			CurrentPlugInCanvas.SetMessage(location, windowParts, textItem, offset, size);
		}
		public void CloseMessage()
		{
			CurrentPlugInCanvas.CloseMessage();
		}
		/// <summary>
		/// Writes a tagged stream. Each entry is a bool (true for a user item), then either the key
		/// string or the system type byte, then the value. The RopesValue memory entry and the
		/// Complete switch entry are written without a value and end their sections. Any write
		/// error exits the game.
		/// </summary>
		public void SaveFile(FileStream fs)
		{
			try
			{
				BinaryWriter bw = new BinaryWriter(fs);
				foreach (var item in ProjectData.MaterialData.MemoryItemDic)
				{
					MemoryItem memoryItem = item.Value;
					bw.Write(memoryItem.MemoryType == MemoryType.None);
					if (memoryItem.MemoryType == MemoryType.None)
						bw.Write(item.Key);
					else bw.Write((byte)memoryItem.MemoryType);
					if (memoryItem.MemoryType == MemoryType.RopesValue) break;
					bw.Write(memoryItem.Value);
				}
				foreach (var item in ProjectData.MaterialData.SwitchItemDic)
				{
					SwitchItem switchItem = item.Value;
					bw.Write(switchItem.SwitchType == SwitchType.None);
					if (switchItem.SwitchType == SwitchType.None)
						bw.Write(item.Key);
					else bw.Write((byte)switchItem.SwitchType);
					if (switchItem.SwitchType == SwitchType.Complete) break;
					bw.Write(switchItem.On);
				}
			}
			catch
			{
				this.Game.Exit();
			}
		}
		/// <summary>
		/// Mirrors SaveFile: user items are looked up by name, and system types are looked up by
		/// index when in range. An unknown entry's value is still read so the stream stays aligned.
		/// An empty stream leaves all values untouched.
		/// </summary>
		public void LoadFile(FileStream fs)
		{
			BinaryReader br = new BinaryReader(fs);
			if (fs.Length <= fs.Position) return;
			while (true)
			{
				MemoryItem memoryItem = null;
				if (br.ReadBoolean())
				{
					memoryItem = ProjectData.MaterialData.GetMemoryItem(br.ReadString());
				}
				else
				{
					MemoryType memoryType = (MemoryType)br.ReadByte();
					if (0 < (int)memoryType && (int)memoryType < ProjectData.MaterialData.SystemMemoryItems.Length)
					{
						// The terminator appears at the same point in the sequence where SaveFile
						// wrote it, so the switch section starts right after it.
						if (memoryType == MemoryType.RopesValue) break;
						memoryItem = ProjectData.MaterialData.SystemMemoryItems[(int)memoryType];
					}
				}
				float value = br.ReadSingle();
				if (memoryItem != null) memoryItem.Value = value;
			}
			while (true)
			{
				SwitchItem switchItem = null;
				if (br.ReadBoolean())
				{
					switchItem = ProjectData.MaterialData.GetSwitchItem(br.ReadString());
				}
				else
				{
					SwitchType switchType = (SwitchType)br.ReadByte();
					if (0 < (int)switchType && (int)switchType < ProjectData.MaterialData.SystemSwitchItems.Length)
					{
						// Reading stops at the Complete entry, which has no value, just as
						// SaveFile wrote it.
						if (switchType == SwitchType.Complete) return;
						switchItem = ProjectData.MaterialData.SystemSwitchItems[(int)switchType];
					}
				}
				bool on = br.ReadBoolean();
				if (switchItem != null) switchItem.On = on;
			}
		}
		/// <summary>
		/// The storage component opens the stream for the slot's file name; the Save switch is
		/// cleared once writing finishes.
		/// </summary>
		private void SaveFile(int fileIdx)
		{
			FileStream fs = this.StorageComponent.OpenFileStream(fileNames[fileIdx]);
			SaveFile(fs);
			fs.Close();
			ProjectData.SetSwitch(SwitchType.Save, false);
		}
		/// <summary>
		/// The stream is closed and the Load switch is cleared even when reading throws; the
		/// exception itself still reaches Update's handler.
		/// </summary>
		private void LoadFile(int fileIdx)
		{
			FileStream fs = this.StorageComponent.OpenFileStream(fileNames[fileIdx]);
			try
			{
				LoadFile(fs);
			}
			finally
			{
				fs.Close();
				ProjectData.SetSwitch(SwitchType.Load, false);
			}
		}
		private void DeleteFile(int fileIdx)
		{
			this.StorageComponent.DeleteFile(fileNames[fileIdx]);
			ProjectData.SetSwitch(SwitchType.Delete, false);
		}
		/// <summary>
		/// SaveFileCopyIdx is 1-based like SaveFileIdx. The copy runs only for a destination within
		/// the slot range, but the switch is cleared in every case.
		/// </summary>
		private void CopyFile(int fileIdx, int copyFileIdx)
		{
			if (!(0 > copyFileIdx || copyFileIdx >= MaxDataFile)) this.StorageComponent.CopyFile(fileNames[fileIdx], fileNames[copyFileIdx]);
			ProjectData.SetSwitch(SwitchType.Copy, false);
		}				
		/// <summary>
		/// Deals damage to every eligible object on every layer of the current canvas. The attacker
		/// itself, non-animated objects, hidden or inactive ones, objects of the attacker's family
		/// and objects outside the camera are skipped.
		/// </summary>
		public void SetDamageAll(AnimeGadgetLayoutObject attackerObject)
		{
			if (CurrentPlugInCanvas == null || CurrentPlugInCanvas.CanvasLayerObjects == null) return;
			foreach (CanvasLayerObject canvasLayerObject in CurrentPlugInCanvas.CanvasLayerObjects)
			{
				foreach (DrawObject drawObject in canvasLayerObject.UpdateObjectList)
				{
					if (attackerObject == drawObject) continue;
					AnimeGadgetLayoutObject targetObject = drawObject as AnimeGadgetLayoutObject;
					if (targetObject == null) continue;
					if (targetObject.HitSkip || targetObject.ActionProgramData == null || !targetObject.Show) continue;
					if (targetObject.AnimeInfoData == null) continue;
					if (targetObject.FamilyId == attackerObject.FamilyId) continue;
					if (!IsCameraActive(targetObject.CollisionLocation)) continue;
					targetObject.CalcDamage(this, attackerObject);
				}
			}
		}
		/// <summary>
		/// Picks a step that shrinks toward the target. The largest power of ten from 10^9 down to
		/// 100 that the magnitude exceeds is used, and anything of 100 or less steps by 1, with the
		/// sign kept: 250 gives 100, 50 gives 1, and −3000 gives −1000.
		/// </summary>
		public static float CalcAddStep(float addValue)
		{
			bool minus = addValue < 0;
			float step = 1000000000;
			if (minus) addValue = -addValue;
			while (step > 10)
			{
				if (addValue > step)
				{
					addValue = step;
					break;
				}
				step /= 10;
			}
			if (step <= 10) addValue = 1;
			if (minus) addValue = -addValue;
			return addValue;
		}		
		/// <summary>
		/// Reuses a pooled instance when one is available; the caller initializes whatever it
		/// receives.
		/// </summary>
		public NonPlayerAnimeGadgetLayoutObject GetNonPlayerAnimeGadgetLayoutObject()
		{
			if (recycleNonPlayerObjectQueue.Count == 0) return new NonPlayerAnimeGadgetLayoutObject();
			return recycleNonPlayerObjectQueue.Dequeue();
		}
		public BulletAnimeGadgetLayoutObject GetBulletAnimeGadgetLayoutObject()
		{
			if (recycleBulletObjectQueue.Count == 0) return new BulletAnimeGadgetLayoutObject();
			return recycleBulletObjectQueue.Dequeue();
		}
		/// <summary>
		/// Bullets are always pooled. Non-player objects are pooled only when SrcData.Direct is
		/// set. Any other object is left alone. Child objects are returned first, recursively,
		/// through the same rules.
		/// </summary>
		public void AddRecycleObject(DrawObject drawObj)
		{
			BulletAnimeGadgetLayoutObject bulletAnimeGadgetLayoutObject = drawObj as BulletAnimeGadgetLayoutObject;
			if (bulletAnimeGadgetLayoutObject == null)
			{
				NonPlayerAnimeGadgetLayoutObject nonPlayerAnimeGadgetLayoutObject = drawObj as NonPlayerAnimeGadgetLayoutObject;
				if (nonPlayerAnimeGadgetLayoutObject != null && nonPlayerAnimeGadgetLayoutObject.SrcData.Direct)
				{
					AddRecycleObjectChild(nonPlayerAnimeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects);
					recycleNonPlayerObjectQueue.Enqueue(nonPlayerAnimeGadgetLayoutObject);
				}
			}
			else
			{
				AddRecycleObjectChild(bulletAnimeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects);
				recycleBulletObjectQueue.Enqueue(bulletAnimeGadgetLayoutObject);
			}
		}
		private void AddRecycleObjectChild(AnimeGadgetLayoutObject[] childAnimeGadgetLayoutObjects)
		{
			if (childAnimeGadgetLayoutObjects == null) return;
			foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in childAnimeGadgetLayoutObjects)
			{
				if (animeGadgetLayoutObject != null) AddRecycleObject(animeGadgetLayoutObject);
			}
		}
	}
}
