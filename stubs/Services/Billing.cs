// Stand-in for the app store's billing: every real-money purchase answers unpaid and a restore
// finds nothing. Only code among the tests may hand in another answer through Billing.store.
using System;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public interface IBillingStore
    {
        bool Purchase(string productId);
        string[] Restore();
    }

    public static class Billing
    {
        class Unpaid : IBillingStore
        {
            public bool Purchase(string productId) { return false; }
            public string[] Restore() { return new string[0]; }
        }

        public static IBillingStore store = new Unpaid();

        public static void Purchase(string productId, Action<bool> paid)
        {
            bool ok = store.Purchase(productId);
            Debug.Report("billing", productId + (ok ? " paid" : " not paid"));
            paid(ok);
        }

        public static void Restore(Action<string[]> restored)
        {
            var ids = store.Restore();
            Debug.Report("billing", "restored " + ids.Length);
            restored(ids);
        }
    }
}
