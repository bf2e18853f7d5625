// Stand-in for the app store (headless): purchases are refused unless a test sets pays; the answer comes a frame later.
using System;
using StandIns;

namespace Stores
{
    public static class Store
    {
        public static bool pays;

        public static void Purchase(string productId, Action<string, bool> done)
        {
            bool paid = pays;
            Console.WriteLine("[store] purchase {0} -> {1}", productId, paid ? "paid" : "refused");
            NextFrame.Run(() => { if (done != null) done(productId, paid); });
        }
    }
}
