// Stand-in for the store's in-app purchase service: reports each purchase asked and answers
// unpaid, unless Store.answerPaid is set.
using System;

namespace Billing {
    public static class Store {
        public static bool answerPaid;

        public static void Purchase(string productId, Action onPaid, Action onUnpaid) {
            Console.WriteLine("[billing] purchase " + productId + ": " + (answerPaid ? "paid" : "unpaid"));
            Action answer = answerPaid ? onPaid : onUnpaid;
            if (answer != null) answer();
        }
    }
}
