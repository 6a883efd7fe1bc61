using System.Collections.Generic;
using Module_Lib.Define;

namespace Module_Lib.Whole {
    // Player rules.
    public static class Whole_Player {
        // 2 to 6 characters.
        public static ReturnCode PlayerName(string name) {
            return name.Length < 2 || name.Length > 6 ? ReturnCode.OverLength : ReturnCode.Correct;
        }

        // The player's battle power is the sum of the pets' battle power.
        public static int GetBattlePower(List<Pet> pets) {
            int sum = 0;
            foreach (Pet pet in pets) {
                sum += pet.BattlePower;
            }
            return sum;
        }
    }
}
