using System;
using System.Collections.Generic;

namespace Module_Lib.Define {
    /// <summary>
    /// The five race names and five terrains are separate numbered fields, not arrays, so code
    /// reading them picks one by its number, and a sixth would need a new field.
    /// </summary>
    public class PetProperty {
        public int Race;
        public PetDepartment Department;
        public string RaceName1;
        public string RaceName2;
        public string RaceName3;
        public string RaceName4;
        public string RaceName5;
        public byte GenderRange;
        public int Rare;
        public PetTerrain Terrain_1;
        public PetTerrain Terrain_2;
        public PetTerrain Terrain_3;
        public PetTerrain Terrain_4;
        public PetTerrain Terrain_5;
        public short UpAp_HP;
        public short UpAp_Speed;
        public short UpAp_Atk;
        public short UpAp_BAtk;
        public short UpAp_Def;
        public short UpAp_BDef;
    }

    public class PubHouseProperty {
        public short PlayerLv;
        public long RewardGold1;
        public long RewardGold2;
        public long RewardGold3;
    }

    public class DaySignProperty {
        public int day;
        public string itemArr;
    }

    public class VipProperty {
        public short lv;
        public int upExp;
    }

    public class WorldBossProperty {
        public WorldBossType Type;
        public short LimitLv_Lower;
        public short LimitLv_Up;
        public string Win_Item;
        public string Win_1;
        public string Win_3;
        public string Win_10;
        public string Win_30;
        public string Win_50;
        public string Win_100;
        public string Win_Other;
    }

    /// <summary>
    /// There is one row per equipment type and strengthen level. The strengthen frame looks up the
    /// row one level above an item and takes a missing row to mean the item is at the top level.
    /// </summary>
    public class EquipStrengthenProperty {
        public EquipType type;
        public short strengthen;
        public float up;
    }

    public class FamilyProperty {
        public short lv;
        public short maxMember;
        public long upLvExp;
    }
}
