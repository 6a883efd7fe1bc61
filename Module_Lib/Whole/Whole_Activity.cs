using Module_Lib.Define;

namespace Module_Lib.Whole {
    public static class Whole_Activity {
        // The online rewards of one day, claimed in order; null once all are claimed.
        private static readonly long[,] onlineRewards = { { 1201, 1 }, { 1001, 5 }, { 1102, 1 }, { 1202, 1 } };

        public static KeyValue GetOnlineRewardItem(int count) {
            if (count < 0 || count >= onlineRewards.GetLength(0)) {
                return null;
            }
            return new KeyValue(onlineRewards[count, 0], onlineRewards[count, 1]);
        }
    }
}
