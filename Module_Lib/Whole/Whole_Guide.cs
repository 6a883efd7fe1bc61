using System.Collections.Generic;
using Module_Lib.Define;

namespace Module_Lib.Whole {
    public static class Whole_Guide {
        // The three starter pets offered in the guide, one per race, at level 1 and phase 1.
        public static List<Pet> SelectPetList => new List<Pet> {
            Starter(100001, 120, 90, 110, 70, 100, 80),
            Starter(100002, 90, 120, 70, 110, 80, 100),
            Starter(100003, 110, 80, 90, 100, 120, 70),
        };

        private static Pet Starter(int race, short hp, short speed, short atk, short bAtk, short def, short bDef) {
            Pet pet = new Pet { Race = race, Ap_HP = hp, Ap_Speed = speed, Ap_Atk = atk, Ap_BAtk = bAtk, Ap_Def = def, Ap_BDef = bDef };
            pet.Evaluate = Whole_Pet.ComputeEvaluate(pet);
            return pet;
        }
    }
}
