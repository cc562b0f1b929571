// Stand-in for the Android side of the game, not the Android app: the activity that SDKManager
// calls through AndroidJavaClass, with its billing, ad, gift, exit and vibration services. It
// reports each call and answers as the Android side would, by messages to the SDKManager object
// (UnitySendMessage). Billing here always answers unpaid: no purchase is ever completed by it.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>Set by the host when it starts, as Android starts the activity.</summary>
        public static UnityPlayerActivity currentActivity;

        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            Debug.Log("android answers " + gameObject + "." + methodName + "(" + message + ")");
            GameObject.Find(gameObject).SendMessage(methodName, message);
        }
    }

    public class UnityPlayerActivity
    {
        public void onInitActivity()
        {
            Debug.Log("android onInitActivity");
        }

        /// <summary>The gift may pop: the answer opens the gift screen, not for exit.</summary>
        public void reqPopGift()
        {
            Debug.Log("android reqPopGift");
            UnityPlayer.UnitySendMessage("SDKManager", "M2U_RespPopGift", "false");
        }

        public void reqExitGame()
        {
            Debug.Log("android reqExitGame");
            Application.Quit();
        }

        /// <summary>Billing: the purchase is not paid, so only the end of the purchase flow is answered.</summary>
        public void buyProduct(string sku, string skuName, string skuDesc, float price)
        {
            Debug.Log("android buyProduct " + sku + " " + price + ": unpaid");
            UnityPlayer.UnitySendMessage("SDKManager", "M2U_BuyOver", "");
        }

        public void vibrator(int vibratorMode)
        {
            Debug.Log("android vibrator " + vibratorMode);
        }

        /// <summary>The reward ad is taken as watched to its end.</summary>
        public void showAdReward(string mode, bool isNeedInstall)
        {
            Debug.Log("android showAdReward " + mode);
            UnityPlayer.UnitySendMessage("SDKManager", "M2U_ShowAdRewardComplete", mode);
        }
    }
}
