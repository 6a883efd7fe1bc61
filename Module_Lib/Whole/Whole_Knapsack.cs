using Module_Lib.Define;

namespace Module_Lib.Whole {
    public static class Whole_Knapsack {
        // One expansion adds 5 slots and costs 2 gems for each slot already held, for every bag type.
        public static int GetExpansionNeedGem(MainType type, int maxCount) {
            return maxCount * 2;
        }
    }
}
