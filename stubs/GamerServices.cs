/*
 * Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, marketplace, trial
 * mode and the Guide's message box), which MonoGame does not have. It holds only the members the
 * game calls. Nobody is ever signed in and the game always runs in trial mode: nothing here makes
 * it a paid copy. A message box is shown by writing its title and text to the console; it
 * completes at once with its focus button.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alarm };

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        static bool isTrialMode = true;

        public static bool IsTrialMode { get { return isTrialMode; } }

        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player) { }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);

            TaskCompletionSource<int?> box = new TaskCompletionSource<int?>(state);
            box.SetResult(focusButton);
            // As on the console, the callback comes after the call has returned its result.
            if (callback != null)
                ThreadPool.QueueUserWorkItem(delegate { callback(box.Task); });
            return box.Task;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get { return false; } }

        public GamerPrivileges Privileges { get { return new GamerPrivileges(); } }
    }

    public class SignedInGamerCollection
    {
        /// <summary>Nobody signs in here, so every controller answers null.</summary>
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }
}
