using Module_Lib.Define;

namespace Module_Lib.Whole {
    // Costs of the egg rerolls: one item each.
    public static class Whole_Item {
        public static KeyValue EggRefreshApItem => new KeyValue(1102, 1);

        public static KeyValue EggRefreshRaceItem => new KeyValue(1103, 1);
    }
}
