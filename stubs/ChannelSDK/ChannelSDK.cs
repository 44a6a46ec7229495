// Stand-in for the payment-and-ads channel SDK behind SDKManager (UPay and ShowAdvertising): no
// store and no ad network. A payment always answers unpaid; an ad "plays" at once and reports that
// it was watched. Each call is recorded for tests, and Engine.Reset clears the records.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChannelSDK
{
    /// <summary>One payment request as the SDK received it, with the answer it gave.</summary>
    public sealed class Payment
    {
        public Payment(string product, int priceInFen, bool paid)
        {
            Product = product;
            PriceInFen = priceInFen;
            Paid = paid;
        }

        public string Product { get; }
        /// <summary>The price in fen (1/100 yuan), e.g. 600 for 6.00 元.</summary>
        public int PriceInFen { get; }
        public bool Paid { get; }
    }

    /// <summary>One ad request: its kind (interstitial, video, banner).</summary>
    public sealed class AdShowing
    {
        public AdShowing(string kind)
        {
            Kind = kind;
        }

        public string Kind { get; }
    }

    /// <summary>The channel's billing: answers every payment at once.</summary>
    public static class Billing
    {
        /// <summary>Every payment asked for since the last reset, oldest first.</summary>
        public static readonly List<Payment> Calls = new List<Payment>();

        static Billing()
        {
            Engine.OnReset += () => Calls.Clear();
        }

        /// <summary>Asks the player to pay; done receives paid, which is always false here.</summary>
        public static void Pay(string product, string description, int priceInFen, Action<bool> done)
        {
            Calls.Add(new Payment(product, priceInFen, false));
            if (done != null) done(false);
        }
    }

    /// <summary>The channel's ads: every ad is shown and watched at once.</summary>
    public static class Ads
    {
        /// <summary>Every ad shown since the last reset, oldest first.</summary>
        public static readonly List<AdShowing> Calls = new List<AdShowing>();

        static Ads()
        {
            Engine.OnReset += () => Calls.Clear();
        }

        /// <summary>Shows an ad of that kind at that placement; done receives watched (always true).</summary>
        public static void Show(string kind, string placement, Action<bool> done)
        {
            Calls.Add(new AdShowing(kind));
            if (done != null) done(true);
        }
    }
}
