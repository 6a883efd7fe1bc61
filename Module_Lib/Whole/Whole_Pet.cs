using Module_Lib.Define;

namespace Module_Lib.Whole {
    // Pet rating, battle power and costs.
    public static class Whole_Pet {
        // Turning a pet back into an egg costs one item 1101.
        public static KeyValue PetReductionItem => new KeyValue(1101, 1);

        // The grade from the mean of the six aptitudes, in bands of 40 from 65 (the aptitude bands the
        // client colours): 0 to 5 stars, 6 is A, 7 is S.
        public static PetEvaluate ComputeEvaluate(Pet pet) {
            int mean = (pet.Ap_HP + pet.Ap_Speed + pet.Ap_Atk + pet.Ap_BAtk + pet.Ap_Def + pet.Ap_BDef) / 6;
            int grade = mean < 65 ? 0 : (mean - 65) / 40 + 1;
            return (PetEvaluate)(grade > 7 ? 7 : grade);
        }

        // A tenth of the max HP plus speed, attacks and defences.
        public static int ComputeBattlePower(Pet pet) {
            return (int)(pet.At_MaxHP / 10) + pet.At_Speed + pet.At_Atk + pet.At_BAtk + pet.At_Def + pet.At_BDef;
        }

        // One soul item for each band of 50 levels: 1001 below 50, 1002 below 100, 1003 above.
        public static int GetPetUpLvSoulItemID(short lv) {
            return 1001 + (lv < 100 ? lv / 50 : 2);
        }
    }
}
