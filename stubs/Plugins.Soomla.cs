// Stand-in for the Soomla store plug-in (Soomla.StoreController): every purchase is answered as
// not paid (OnMarketPurchaseCancelled) and restoring purchases restores nothing. Only test code
// sets PaymentAnswer to make a purchase paid (OnMarketPurchase).
using System;

namespace Soomla
{
    public static class StoreController
    {
        /// <summary>
        /// Decides whether a purchase of an item code is paid. The game never sets it; the default
        /// answers every purchase unpaid. Tests may put an answer of their own here.
        /// </summary>
        public static Func<string, bool> PaymentAnswer = Unpaid;

        /// <summary>Raised with the item code when a purchase is paid.</summary>
        public static event Action<string> OnMarketPurchase;

        /// <summary>Raised with the item code when a purchase is not paid (cancelled or failed).</summary>
        public static event Action<string> OnMarketPurchaseCancelled;

        public static bool Unpaid(string itemId)
        {
            return false;
        }

        /// <summary>
        /// Buys the item with this code; the answer comes at once through one of the two events.
        /// </summary>
        public static void BuyMarketItem(string itemId)
        {
            bool paid = PaymentAnswer != null && PaymentAnswer(itemId);
            Console.WriteLine("[Store] StoreController.BuyMarketItem " + itemId + (paid ? " -> paid" : " -> not paid"));
            if (paid)
            {
                if (OnMarketPurchase != null)
                    OnMarketPurchase(itemId);
            }
            else
            {
                if (OnMarketPurchaseCancelled != null)
                    OnMarketPurchaseCancelled(itemId);
            }
        }

        /// <summary>Restores the earlier purchases: there are none, so nothing is raised.</summary>
        public static void RestoreTransactions()
        {
            Console.WriteLine("[Store] StoreController.RestoreTransactions -> nothing restored");
        }
    }
}
