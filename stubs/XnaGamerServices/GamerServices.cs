// Stand-in for XNA 3.1 Microsoft.Xna.Framework.GamerServices (not in MonoGame): only the members the games call.
// The Guide prints message boxes on standard output and completes them at once; the game is always in trial mode
// (unpaid) and player one is a signed-in local gamer without Live.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Icon of a Guide message box.
    /// </summary>
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    /// <summary>
    /// The system Guide: message boxes, storage device selector, marketplace and sign-in.
    /// </summary>
    public static class Guide
    {
        /// <summary>Trial (unpaid) state; only tests may change it.</summary>
        static bool isTrialMode = true;

        /// <summary>
        /// True while a Guide screen is shown; never, as every Guide screen completes at once.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// True while the game is not bought; always true (only a test may set it).
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>
        /// Asks for trial mode to be simulated; ignored, as the game is always in trial mode.
        /// </summary>
        public static bool SimulateTrialMode
        {
            set { }
        }

        /// <summary>
        /// Shows a message box: prints its title and text, completes at once and calls the callback.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[Guide] " + title + ": " + text);
            return Complete<int?>(focusButton, callback, state);
        }

        /// <summary>
        /// Shows a message box for a player: prints its title and text, completes at once and calls the callback.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return BeginShowMessageBox(title, text, buttons, focusButton, icon, callback, state);
        }

        /// <summary>
        /// Ends a message box; returns the index of the chosen (focus) button.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return End<int?>(result);
        }

        /// <summary>
        /// Shows the storage device selector; completes at once with the local device.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback, state);
        }

        /// <summary>
        /// Ends the storage device selector; returns the chosen (connected) device.
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return End<StorageDevice>(result);
        }

        /// <summary>
        /// Shows the marketplace; there is none, so prints a line.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("[Guide] Marketplace for " + player + " is not available.");
        }

        /// <summary>
        /// Shows the sign-in screen; player one is always signed in, so prints a line.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("[Guide] Sign-in (" + paneCount + " pane(s)" + (onlineOnly ? ", online only" : "")
                + "): player one is signed in locally.");
        }

        /// <summary>
        /// Makes a completed result and calls the callback with it.
        /// </summary>
        static IAsyncResult Complete<T>(T value, AsyncCallback callback, object state)
        {
            CompletedResult<T> result = new CompletedResult<T>(value, state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>
        /// Takes the value of a result made by Complete.
        /// </summary>
        static T End<T>(IAsyncResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            CompletedResult<T> completed = result as CompletedResult<T>;
            if (completed == null)
            {
                throw new ArgumentException("The result was not returned by the matching Guide.Begin call.", "result");
            }
            return completed.Value;
        }
    }

    /// <summary>
    /// An asynchronous Guide call that completed when it began.
    /// </summary>
    sealed class CompletedResult<T> : IAsyncResult
    {
        /// <summary>Wait handle, made when asked for.</summary>
        ManualResetEvent waitHandle;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompletedResult(T value, object state)
        {
            this.Value = value;
            this.AsyncState = state;
        }

        /// <summary>The call's result.</summary>
        public T Value { get; private set; }

        /// <summary>The caller's state.</summary>
        public object AsyncState { get; private set; }

        /// <summary>A handle that is already set.</summary>
        public WaitHandle AsyncWaitHandle
        {
            get { return LazyInitializer.EnsureInitialized(ref this.waitHandle, () => new ManualResetEvent(true)); }
        }

        /// <summary>Always true.</summary>
        public bool CompletedSynchronously
        {
            get { return true; }
        }

        /// <summary>Always true.</summary>
        public bool IsCompleted
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A gamer; gives the signed-in gamers.
    /// </summary>
    public abstract class Gamer
    {
        /// <summary>The gamers signed in on this machine.</summary>
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>
        /// Constructor.
        /// </summary>
        internal Gamer()
        {
        }

        /// <summary>
        /// The gamers signed in on this machine, by player.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    /// <summary>
    /// The signed-in gamers by player: player one is a local gamer, the others are not signed in.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        /// <summary>Player one's gamer.</summary>
        readonly SignedInGamer playerOne = new SignedInGamer();

        /// <summary>
        /// Constructor.
        /// </summary>
        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// The gamer signed in as a player, or null if none is.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? this.playerOne : null; }
        }
    }

    /// <summary>
    /// A local gamer signed in on this machine, not to Live.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        /// <summary>The gamer's privileges.</summary>
        readonly GamerPrivileges privileges = new GamerPrivileges();

        /// <summary>
        /// Constructor.
        /// </summary>
        internal SignedInGamer()
        {
        }

        /// <summary>
        /// What the gamer may do.
        /// </summary>
        public GamerPrivileges Privileges
        {
            get { return this.privileges; }
        }

        /// <summary>
        /// True if signed in to Live; never.
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }
    }

    /// <summary>
    /// What a gamer may do.
    /// </summary>
    public sealed class GamerPrivileges
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal GamerPrivileges()
        {
        }

        /// <summary>
        /// True if the gamer may buy content; never (there is no marketplace).
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The gamer services component; does nothing.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="game">Game</param>
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    /// <summary>
    /// Thrown when a gamer lacks a privilege.
    /// </summary>
    public class GamerPrivilegeException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GamerPrivilegeException()
        {
        }

        /// <summary>
        /// Constructor with a message.
        /// </summary>
        /// <param name="message">Message</param>
        public GamerPrivilegeException(string message)
            : base(message)
        {
        }
    }
}
