// Stand-in of the Umeng game analytics SDK's GA (Umeng): payments, purchases, bonuses, levels and
// sign-ins; each call is written to the log.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Like its base, only logs its calls. Unlike Umeng's SDK, no payment, purchase, item use,
    /// bonus, level or sign-in is recorded or sent.
    /// </summary>
    public class GA : Analytics
    {
        // The payment channels; the game passes them through without naming one.
        public enum PaySource
        {
        }

        // The reasons for a bonus, numbered as in the SDK.
        public enum BonusSource
        {
            Source4 = 4,
            Source5 = 5,
            Source6 = 6,
            Source7 = 7,
            Source8 = 8,
            Source9 = 9,
            Source10 = 10,
            Source11 = 11
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Debug.Log("[Umeng] Pay cash=" + cash + " source=" + source + " coin=" + coin);
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Debug.Log("[Umeng] Pay cash=" + cash + " source=" + source + " item=" + item + " amount=" + amount + " price=" + price);
        }

        public static void Buy(string item, int amount, double price)
        {
            Debug.Log("[Umeng] Buy item=" + item + " amount=" + amount + " price=" + price);
        }

        public static void Use(string item, int amount, double price)
        {
            Debug.Log("[Umeng] Use item=" + item + " amount=" + amount + " price=" + price);
        }

        public static void Bonus(double coin, BonusSource source)
        {
            Debug.Log("[Umeng] Bonus coin=" + coin + " source=" + source);
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Debug.Log("[Umeng] Bonus item=" + item + " amount=" + amount + " price=" + price + " source=" + source);
        }

        public static void SetUserLevel(int level)
        {
            Debug.Log("[Umeng] SetUserLevel " + level);
        }

        public static void StartLevel(string level)
        {
            Debug.Log("[Umeng] StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[Umeng] FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("[Umeng] FailLevel " + level);
        }

        public static void ProfileSignIn(string userId, string provider)
        {
            Debug.Log("[Umeng] ProfileSignIn userId=" + userId + " provider=" + provider);
        }

        public static void ProfileSignOff()
        {
            Debug.Log("[Umeng] ProfileSignOff");
        }
    }
}
