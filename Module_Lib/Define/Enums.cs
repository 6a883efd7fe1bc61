/*
 * Defines the numeric codes used across the game's data: item, equipment, pet, skill, buff,
 * battle, task, mail, chat and family kinds. Many members are aliases that share another member's
 * value, so every name in such a group parses to the same number with Enum.Parse, which
 * CmdTools.ConvertTo uses for enum names. CmdTools.AddParameters sends enums as their underlying
 * integers, so changing a number breaks agreement with the other side, while adding an alias does
 * not. When a value has several names, Enum.ToString may return any one of them, so code should
 * compare values, not names.
 */
namespace Module_Lib.Define {
    /// <summary>
    /// ItemBase.Type holds this value. Aliases such as Knapsack and Pet have the same numbers as
    /// Item and Egg.
    /// </summary>
    public enum MainType {
        Item = 1,
        道具 = Item,
        ITEM = Item,
        Prop = Item,
        Did = Item,
        Knapsack = Item,
        Holding = Item,
        Equip = 2,
        装备 = Equip,
        EQUIP = Equip,
        Weapon = Equip,
        Egg = 3,
        精灵蛋 = Egg,
        EGG = Egg,
        Pet = Egg,
        PetEgg = Egg
    }

    /// <summary>Sub type of a prop (MainType.Item).</summary>
    public enum ItemType {
        Skin = 1,
        PetSkin = 2,
        Item3 = 3,
        Item4 = 4,
        Item5 = 5,
        Item6 = 6,
        Item7 = 7,
        PetSkin2 = 8,
        Item9 = 9,
        KnapsackAdd = 10,
        EggKnapsackAdd = 11,
        HeroCountAdd = 12,
        MagicBeadFragment = 13,
        /// <summary>
        /// Head to Alchemy are 21 to 26, each 20 above the EquipType member of the same name; 14 to
        /// 20 are unused.
        /// </summary>
        Head = 21,
        Clothes = 22,
        Glove = 23,
        Shoes = 24,
        MagicWeapon = 25,
        Alchemy = 26
    }

    /// <summary>Sub type of an equipment; the same numbers as EquipType.</summary>
    public enum SubType {
        Amulet = 1,
        Necklace = 2,
        Ring = 3,
        Earring = 4
    }

    /// <summary>A pet's equipment slot; an equipment's SubType is its slot.</summary>
    public enum EquipType {
        /// <summary>
        /// Pet.GetEquip and SetEquip turn these numbers into the pet's six equipment fields, and
        /// Pet.Equip reads the number from ItemBase.SubType.
        /// </summary>
        Head = 1,
        Clothes = 2,
        Glove = 3,
        Shoes = 4,
        MagicWeapon = 5,
        Alchemy = 6
    }

    public enum CurrencyType {
        /// <summary>
        /// None is zero, the default of an unset field, so a SellType that was never assigned reads
        /// as None.
        /// </summary>
        None = 0,
        Gold = 1,
        GoldCoin = Gold,
        金币 = Gold,
        Gem = 2,
        钻石 = Gem
    }

    public enum ShopType {
        Market = 1,
        Mysterious = 2
    }

    public enum PetDepartment {
        /// <summary>
        /// Five departments numbered 1 to 5; the Department_n aliases repeat the same numbers by
        /// position.
        /// </summary>
        Ocean = 1,
        OCEAN = Ocean,
        海洋 = Ocean,
        Department_1 = Ocean,
        Land = 2,
        LAND = Land,
        EARTH = Land,
        大地 = Land,
        Department_2 = Land,
        Forest = 3,
        FOREST = Forest,
        森林 = Forest,
        Department_3 = Forest,
        Light = 4,
        LIGHT = Light,
        光明 = Light,
        Department_4 = Light,
        Dark = 5,
        DARK = Dark,
        幽暗 = Dark,
        Department_5 = Dark
    }

    public enum PetEvaluate {
        Normal = 1,
        S1 = 2
    }

    public enum PetTerrain {
        Ground = 1,
        Air = 2,
        SKY = Air
    }

    public enum SkillType {
        ActiveSkill = 1,
        Active = ActiveSkill,
        主动技能 = ActiveSkill,
        PassiveSkill = 2,
        Passive = PassiveSkill,
        被动技能 = PassiveSkill
    }

    public enum SkillDamageType {
        Physical = 1
    }

    /// <summary>A stat bonus or a battle state. The ranges HpRate..MagicDefense (flat), PhysicalHit..HurtReduction,
    /// Hurt_Ocean..Hurt_Dark, Resist_Ocean..Resist_Dark and HpRate2..MagicDefenseRate (rates) must stay in order.</summary>
    public enum Buff {
        PlayerExp = 1,
        Gold = 2,
        Diamond = 3,
        Physical = 4,
        PhysicalLimit = 5,
        Agility = 6,
        AgilityLimit = 7,
        Intelligence = 8,
        Strength = 9,
        Charm = 10,
        Hp = 11,
        HpRate = 12,
        气血上限 = HpRate,
        Speed = 13,
        移动速度 = Speed,
        PhysicalAttack = 14,
        物理攻击 = PhysicalAttack,
        MagicAttack = 15,
        法术攻击 = MagicAttack,
        PhysicalDefense = 16,
        物理防御 = PhysicalDefense,
        MagicDefense = 17,
        法术防御 = MagicDefense,
        PhysicalHit = 18,
        命中 = PhysicalHit,
        MagicHit = 19,
        法术命中 = MagicHit,
        Dodge = 20,
        躲避 = Dodge,
        Parry = 21,
        抗打击能力 = Parry,
        PhysicalCrit = 22,
        暴击 = PhysicalCrit,
        MagicCrit = 23,
        法术暴击 = MagicCrit,
        PhysicalCritHurt = 24,
        暴击伤害 = PhysicalCritHurt,
        MagicCritHurt = 25,
        法术暴击伤害 = MagicCritHurt,
        Hurt = 26,
        HurtReduction = 27,
        Hurt_Ocean = 28,
        对海系宠物伤害 = Hurt_Ocean,
        Hurt_Earth = 29,
        对土系宠物伤害 = Hurt_Earth,
        Hurt_Forest = 30,
        对林系宠物伤害 = Hurt_Forest,
        Hurt_Light = 31,
        对光系宠物伤害 = Hurt_Light,
        Hurt_Dark = 32,
        对暗系宠物伤害 = Hurt_Dark,
        Resist_Ocean = 33,
        对抗海系宠物伤害 = Resist_Ocean,
        Resist_Earth = 34,
        对抗土系宠物伤害 = Resist_Earth,
        Resist_Forest = 35,
        对抗林系宠物伤害 = Resist_Forest,
        Resist_Light = 36,
        对抗光系宠物伤害 = Resist_Light,
        Resist_Dark = 37,
        对抗暗系宠物伤害 = Resist_Dark,
        /// <summary>
        /// HpRate2 to MagicDefenseRate follow HpRate, Speed and the four attacks and defenses in
        /// the same order, each 26 higher. For example, PhysicalAttack is 14 and PhysicalAttackRate
        /// is 40.
        /// </summary>
        HpRate2 = 38,
        气血上限百分比 = HpRate2,
        SpeedRate = 39,
        移动速度百分比 = SpeedRate,
        PhysicalAttackRate = 40,
        物理攻击百分比 = PhysicalAttackRate,
        MagicAttackRate = 41,
        法术攻击百分比 = MagicAttackRate,
        PhysicalDefenseRate = 42,
        物理防御百分比 = PhysicalDefenseRate,
        MagicDefenseRate = 43,
        法术防御百分比 = MagicDefenseRate,
        流血几率 = 44,
        流血程度 = 45,
        命中百分比 = 46,
        法术命中百分比 = 47,
        躲避百分比 = 48,
        抗打击能力百分比 = 49,
        暴击百分比 = 50,
        法术暴击百分比 = 51,
        暴击伤害百分比 = 52,
        法术暴击伤害百分比 = 53,
        流血几率百分比 = 54,
        流血程度百分比 = 55,
        对海系宠物伤害百分比 = 56,
        对土系宠物伤害百分比 = 57,
        对林系宠物伤害百分比 = 58,
        对光系宠物伤害百分比 = 59,
        对暗系宠物伤害百分比 = 60,
        对抗海系宠物伤害百分比 = 61,
        对抗土系宠物伤害百分比 = 62,
        对抗林系宠物伤害百分比 = 63,
        对抗光系宠物伤害百分比 = 64,
        对抗暗系宠物伤害百分比 = 65,
        /// <summary>
        /// Battle states start at 101, leaving 66 to 100 unused, so any value above 100 lies
        /// outside every stat range listed in the summary.
        /// </summary>
        Vertigo = 101,
        Sleep = 102,
        Pithy = 103,
        Poisoning = 104
    }

    public enum BattleType {
        PvE = 1,
        Boss = 2
    }

    public enum Camp {
        Player = 1
    }

    /// <summary>
    /// The kind of one BattleRoundOperate entry; each round of a BattleResult holds a list of them.
    /// </summary>
    public enum BattleOperateType {
        Normal = 1,
        UseActive = 2,
        Passive = 3,
        Damage = 4,
        AddBuff = 5,
        RemoveBuff = 6,
        Dodge = 7,
        Die = 8,
        AddAP = 9
    }

    public enum PassiveResultType {
        Revenge = 1,
        FRevenge = 2
    }

    public enum WorldBossType {
        Simple = 1,
        Common = 2,
        Hard = 3,
        Difficult = 4
    }

    public enum WishType {
        Ordinary = 1,
        Senior = 2
    }

    public enum JobType {
        JUNIOR_TRAINER = 1,
        MEDIUM_TRAINER = 2,
        SENIOR_TRAINER = 3,
        RETIRED_TRAINER = 4,
        DREAM_TRAINER = 5
    }

    public enum ServerStateType {
        Smooth = 1,
        Busy = 2,
        Full = 3,
        Maintenanced = 4
    }

    /// <summary>The guide steps in order; the value is the step number.</summary>
    public enum GuideType {
        /// <summary>
        /// The steps are 10 apart, from 10 to 80, and every alias shares its step's number; Guide
        /// records the steps that are done.
        /// </summary>
        SelectPet = 10,
        G010_SelectPet = SelectPet,
        UpLv_10 = SelectPet,
        GetOnlineReward = 20,
        G020_OnlineReward = GetOnlineReward,
        UpLv_20 = GetOnlineReward,
        UseItem = 30,
        G030_UseItem = UseItem,
        UpLv_30 = UseItem,
        MarketBuy = 40,
        G040_MarketBuy = MarketBuy,
        UpLv_40 = MarketBuy,
        PlayerUpLv = 50,
        G050_PlayerUpLv = PlayerUpLv,
        UpLv_50 = PlayerUpLv,
        PetUpLv = 60,
        G060_PetUpLv = PetUpLv,
        UpLv_60 = PetUpLv,
        ExploreBattle = 70,
        G070_ExploreBattle = ExploreBattle,
        UpLv_70 = ExploreBattle,
        打开探索面板 = ExploreBattle,
        ExploreBattleEnd = 80,
        G080_ExploreBattleEnd = ExploreBattleEnd,
        进入关卡 = ExploreBattleEnd
    }

    public enum TaskType {
        Day = 1,
        日常 = Day,
        Week = 2,
        Month = 3
    }

    /// <summary>
    /// Three states numbered 1 to 3. CanHandIn equals Finish and Complete equals Get, so one switch
    /// cannot have a case for both names of a value, because C# rejects duplicate case labels.
    /// </summary>
    public enum TaskState {
        Accepted = 1,
        Finish = 2,
        CanHandIn = Finish,
        Get = 3,
        Complete = Get
    }

    public enum TaskTargetType {
        BaoShi_HiddenBox = 1,
        ZhuanSheng = 2
    }

    public enum MailType {
        System = 1,
        Player = 2,
        NotSystem = Player
    }

    public enum MailState {
        Unread = 1,
        Read = 2
    }

    public enum MailItemState {
        Unreceive = 1,
        Received = 2,
        Used = Received
    }

    public enum MailSubType {
        /// <summary>
        /// None is zero, the value of a MailSubType field that was never set.
        /// </summary>
        None = 0,
        Sys_Login = 1,
        Sys_NewYear = 2,
        Sys_ValentinesDay = 3,
        Sys_WomensDay = 4,
        Sys_ArborDay = 5,
        Sys_AprilFoolsDay = 6,
        Sys_LaborDay = 7,
        Sys_YouthDay = 8,
        Sys_ChildrensDay = 9,
        Sys_Party = 10,
        Sys_Army = 11,
        Sys_TeachersDay = 12,
        Sys_NationalDay = 13,
        Sys_Thanksgiving = 14,
        Sys_ChristmasEve = 15,
        Sys_Chiristmas = 16
    }

    public enum ChatType {
        World = 1,
        Guild = 2,
        Friends = 3,
        Friend = Friends
    }

    /// <summary>Ordered by rank, so callers compare positions with &lt; and &gt;=.</summary>
    public enum FamilyPosition {
        Member = 1,
        ViceChief = 2,
        ADMINISTRATOR = ViceChief,
        Vice = ViceChief,
        Chief = 3,
        CLAN_LEADER = Chief
    }

    /// <summary>Older name for the family positions, kept for the callers that compare with it.</summary>
    public static class FamilyMemberPosition {
        /// <summary>
        /// A const of the enum type compares with FamilyPosition values directly, and it is fixed
        /// into callers when they are compiled.
        /// </summary>
        public const FamilyPosition 副会长 = FamilyPosition.ViceChief;
    }

    /// <summary>
    /// The kind of a FamilyLately entry.
    /// </summary>
    public enum FamilyLatelyType {
        Create = 1,
        Join = 2,
        Leave = 3,
        Kick = 4
    }
}
