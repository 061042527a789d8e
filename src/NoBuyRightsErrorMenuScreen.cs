using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Beach_Paddle
{
    public class PlayerIndexEventArgs : EventArgs
    {
        private PlayerIndex playerIndex;

        public PlayerIndexEventArgs(
            PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }

    public class NoBuyRightsErrorMenuScreen
    {
        static IAsyncResult m_msgBoxRes;

        public static void buyMenuEntrySelected(
                    object sender, PlayerIndexEventArgs e)
        {
            // Went wrapping it in a try-catch should solve the problme of it crashing on the 360
            try
            {
                if (CanPlayerBuyGame(e.PlayerIndex))
                {
                    Guide.ShowMarketplace(e.PlayerIndex);
                }
                else if (!Guide.IsVisible)
                {
                    try
                    {
                        List<string> buttons = new List<string>();
                        buttons.Add("Ok");

                        m_msgBoxRes = Guide.BeginShowMessageBox(
                            "Buy priviledges required",
                            "This controller is either not signed in to xbox live, or the " +
                            "account it is linked to does not have the rights necessary to purchase this game. " +
                            "After closing this message, please try again with a signed in controller that has purchase rights.",
                        buttons, 0, MessageBoxIcon.Alarm, MessageBoxClosed, null);
                    }
                    catch {
                    }
                }
            }
            catch (Exception)
            {
                //     We have to catch any exception (as the crash can have a different exception
                //     type every time!) - that's the only way to catch the initial crash.
            }
        }

        static void MessageBoxClosed(IAsyncResult result)
        {
            // Got to end the dialog properly
            try
            {
                Guide.EndShowMessageBox(m_msgBoxRes);
            }
            catch
            {
            }
        }

        static bool CanPlayerBuyGame(PlayerIndex player)
        {
            //get gamer details
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            //check for a valid gamer
            if (gamer == null)
            {
                return false;
            }

            //check to make sure they are signed in to live
            if (!gamer.IsSignedInToLive)
            {
                return false;
            }

            //return privelages
            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
