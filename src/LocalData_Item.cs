/*
 * Loads the item table and the equipment strengthen table from Unity Resources JSON into
 * dictionaries, then turns item data into Unity rich-text strings for display. Init must run once
 * before any lookup: it indexes items by ItemId and strengthen rows by equipment type, then by
 * strengthen level. GetItemInfoDesc is the main entry point. It picks header lines by main type
 * and sub type, calls GetItemPropertyDesc and GetPackageContentDesc, and those in turn use
 * GetBuffDesc, CheckHurt, CheckResist, GetEquipStrengthenProperty and GetItem. Quality bytes map
 * to a label, a hex color string and a Color through three parallel switches.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

// 本地数据_道具
public class LocalData_Item
{
    // 实例
    private static LocalData_Item _instance;

    // 字典：道具Id
    private Dictionary<int, Item> itemDict = new Dictionary<int, Item>();
    // 字典：装备强化属性
    private Dictionary<EquipType, Dictionary<short, EquipStrengthenProperty>> equipStrengthenPropertyDict = new Dictionary<EquipType, Dictionary<short, EquipStrengthenProperty>>();

    /// <summary>
    /// 实例
    /// </summary>
    public static LocalData_Item Instance
    {
        // Creates the shared instance on first access and returns that same object afterwards;
        // creating it loads nothing, so Init still has to be called before any getter.
        get
        {
            if (_instance == null)
                _instance = new LocalData_Item();
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Resources.Load resolves the path under a Resources folder without an extension; if the
        // asset is absent it returns null and the .text access throws.
        List<Item> items = Tools.ToObject<List<Item>>(Resources.Load<TextAsset>("Json/L_Item").text);
        for (int i = 0; i < items.Count; i++)
        {
            // Dictionary.Add throws on a repeated key, so every ItemId in the table must be
            // unique; for the same reason a second Init on this instance throws, because the keys
            // are already present.
            itemDict.Add(items[i].ItemId, items[i]);
        }
        List<EquipStrengthenProperty> equipStrengthenPropertys = Tools.ToObject<List<EquipStrengthenProperty>>(Resources.Load<TextAsset>("Json/L_EquipStrengthenProperty").text);
        for (int i = 0; i < equipStrengthenPropertys.Count; i++)
        {
            EquipStrengthenProperty equipStrengthenProperty = equipStrengthenPropertys[i];
            // Builds a two-level index, creating the inner dictionary the first time a type
            // appears, so rows of one type need not be adjacent in the JSON.
            if (!equipStrengthenPropertyDict.ContainsKey(equipStrengthenProperty.type))
            {
                equipStrengthenPropertyDict.Add(equipStrengthenProperty.type, new Dictionary<short, EquipStrengthenProperty>());
            }
            // Within one type each strengthen level may appear only once; a repeated (type,
            // strengthen) pair makes Add throw.
            equipStrengthenPropertyDict[equipStrengthenProperty.type].Add(equipStrengthenProperty.strengthen, equipStrengthenProperty);
        }
    }

    /// <summary>
    /// 获取道具
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public Item GetItem(int itemId)
    {
        // The indexer throws KeyNotFoundException for an id that Init did not load, unlike
        // GetEquipStrengthenProperty, which returns null.
        return itemDict[itemId];
    }

    /// <summary>
    /// 获取道具品质描述
    /// </summary>
    /// <param name="n">品质</param>
    /// <returns></returns>
    private string GetItemQuality(byte n)
    {
        // Qualities 0 to 5 map to labels from ordinary up to eternal; any other byte gets the
        // fallback label meaning none.
        switch (n)
        {
            case 0:
                return "普通";
            case 1:
                return "精致";
            case 2:
                return "卓越";
            case 3:
                return "非凡";
            case 4:
                return "完美";
            case 5:
                return "永恒";
        }
        return "无";
    }

    /// <summary>
    /// 获取品质颜色16进制值
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public string GetQualityColorH(byte n)
    {
        // Quality 0 has no case here, so it shares the fallback color with every out-of-range
        // byte; the string is shaped for a rich-text color attribute.
        switch (n)
        {
            case 1:
                return "#00aaff";
            case 2:
                return "#00ff00";
            case 3:
                return "#ffc000";
            case 4:
                return "#ff003c";
            case 5:
                return "#c000ff";
        }
        return "#f0f0f0";
    }

    /// <summary>
    /// 获取品质颜色
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public Color GetQualityColor(byte n)
    {
        // Holds the same palette as GetQualityColorH as Color values: each channel is the hex pair
        // divided by 255, for example aa is 170 and 170 / 255 ≈ 0.67. A change to one method needs
        // the matching change in the other.
        switch (n)
        {
            case 1:
                return new Color(0, 0.67f, 1f);
            case 2:
                return new Color(0, 1, 0);
            case 3:
                return new Color(1, 0.75f, 0);
            case 4:
                return new Color(1, 0, 0.24f);
            case 5:
                return new Color(0.75f, 0, 1);
        }
        return new Color(0.94f, 0.94f, 0.94f);
    }

    /// <summary>
    /// 获取道具信息描述
    /// </summary>
    /// <param name="itemBase"></param>
    /// <returns></returns>
    public string GetItemInfoDesc(ItemBase itemBase)
    {
        // Builds the text top to bottom: header lines chosen by main type, then the item's Info.
        // Info is appended in every case, including main types that have no case below.
        string str = string.Empty;
        switch (itemBase.Type)
        {
            case MainType.Prop:
                // SubType is stored as a number and cast to ItemType; a Prop sub type with no case
                // adds no header lines before Info.
                switch ((ItemType)itemBase.SubType)
                {
                    case ItemType.Skin:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        // Among Prop sub types only Skin lists stat lines; an empty result from
                        // GetItemPropertyDesc adds no line.
                        string skinPropertyDesc = GetItemPropertyDesc(itemBase);
                        if (skinPropertyDesc != string.Empty)
                            str += "<color=#ff0>" + skinPropertyDesc + "</color>\n";
                        break;
                    case ItemType.PetSkin:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                    case ItemType.PetSkin2:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                    case ItemType.Item3:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                    case ItemType.Item4:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                    case ItemType.Item5:
                        // Item5 also shows the use level and, through GetPackageContentDesc, one
                        // line per bundled item followed by a blank line.
                        str += "<color=#FFE180>使用等级：" + itemBase.LimitLv_Lower + "</color>\n";
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        string packageContentDesc = GetPackageContentDesc(itemBase);
                        if (packageContentDesc != string.Empty)
                            str += packageContentDesc + "\n\n";
                        break;
                    case ItemType.Item6:
                        // Item6 skips the quality line and shows only the count.
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                    case ItemType.Item7:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                    case ItemType.Item9:
                        str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                        str += "<color=#FFE180>数量：" + itemBase.Count + "</color>\n\n";
                        break;
                }
                break;
            case MainType.Equip:
                // The quality line ends with a newline and every equipment stat line from
                // GetItemPropertyDesc begins with one, so a blank line separates them.
                str += "<color=#FFE180>等级：" + itemBase.Lv + "</color>\n";
                str += "<color=#FFE180>品质：" + GetItemQuality(itemBase.Quality) + "</color>\n";
                string equipPropertyDesc = GetItemPropertyDesc(itemBase);
                if (equipPropertyDesc != string.Empty)
                    str += equipPropertyDesc;
                break;
            case MainType.Pet:
                // Department text and the gender rule come from LocalData_Pet by ItemId:
                // GenderRange 1 prints male, 2 prints female, and any other value prints random.
                str += "系别：" + LocalData_Pet.Instance.GetPetDepartmentDesc(itemBase.ItemId) + "\n";
                PetProperty petProperty = LocalData_Pet.Instance.GetPetProperty(itemBase.ItemId);
                if (petProperty.GenderRange == 1)
                    str += "性别：男\n";
                else if (petProperty.GenderRange == 2)
                    str += "性别：女\n";
                else
                    str += "性别：随机\n";
                // DynamicPar_1 holds the aptitudes as a JSON list of shorts. A null or empty list
                // skips the aptitude lines. Otherwise indices 0 to 5 are read in the order life,
                // speed, physical attack, magic attack, physical defense, magic defense, so a
                // non-empty list needs at least six entries.
                List<short> als = Tools.ToObject<List<short>>(itemBase.DynamicPar_1);
                if (als != null && als.Count > 0)
                {
                    // Each aptitude line shows the raw number, then LocalData_Pet's description of
                    // that number wrapped in the color LocalData_Pet picks for it.
                    str += "生命资质 " + als[0] + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(als[0]) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(als[0]) + "</color>\n";
                    str += "速度资质 " + als[1] + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(als[1]) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(als[1]) + "</color>\n";
                    str += "物攻资质 " + als[2] + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(als[2]) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(als[2]) + "</color>\n";
                    str += "魔攻资质 " + als[3] + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(als[3]) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(als[3]) + "</color>\n";
                    str += "物防资质 " + als[4] + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(als[4]) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(als[4]) + "</color>\n";
                    str += "魔防资质 " + als[5] + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(als[5]) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(als[5]) + "</color>\n";
                }
                str += "\n";
                break;
        }
        str += itemBase.Info;
        return str;
    }

    /// <summary>
    /// 获取礼包内容描述
    /// </summary>
    /// <param name="itemBase"></param>
    /// <returns></returns>
    public string GetPackageContentDesc(ItemBase itemBase)
    {
        string r = string.Empty;
        // Each key/value pair is an item id and a count, and an empty
        // list returns an empty string.
        List<KeyValue> packageContentList = KeyValue.ToList(itemBase.StaticPar_1);
        for (int i = 0; i < packageContentList.Count; i++)
        {
            int key = packageContentList[i].key;
            int value = packageContentList[i].value;

            // GetItem throws for an id missing from the item table, so every id in a package
            // definition must also exist in L_Item.
            Item item = GetItem(key);

            // The separator goes before every entry except the first, so there is no trailing
            // newline. For example, pairs (1001, 2) and (1002, 5) give two lines: the first name
            // followed by ×2, then the second name followed by ×5.
            if (r != string.Empty)
                r += "\n";
            r += "<color=#ff0>" + item.Name + "</color> <color=#0f0>×" + value + "</color>";
        }
        return r;
    }

    /// <summary>
    /// 获取属性描述
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    private string GetBuffDesc(Buff property)
    {
        // Flat and rate variants share one label; Hp, HpRate and HpRate2 all return the life
        // label. Only the formatting in GetItemPropertyDesc shows which variant a line is.
        // Unlisted values return None.
        switch (property)
        {
            case Buff.PlayerExp:
                return "角色经验值";
            case Buff.Gold:
                return "钱币";
            case Buff.Diamond:
                return "钻石";
            case Buff.Physical:
                return "体力";
            case Buff.PhysicalLimit:
                return "体力上限";
            case Buff.Agility:
                return "活力";
            case Buff.AgilityLimit:
                return "活力上限";
            case Buff.Intelligence:
                return "智力";
            case Buff.Strength:
                return "力量";
            case Buff.Charm:
                return "魅力";
            case Buff.Hp:
                return "生命";
            case Buff.HpRate:
                return "生命";
            case Buff.Speed:
                return "速度";
            case Buff.PhysicalAttack:
                return "物理攻击";
            case Buff.MagicAttack:
                return "魔法攻击";
            case Buff.PhysicalDefense:
                return "物理防御";
            case Buff.MagicDefense:
                return "魔法防御";
            case Buff.PhysicalHit:
                return "物理命中";
            case Buff.MagicHit:
                return "魔法命中";
            case Buff.Dodge:
                return "闪避";
            case Buff.Parry:
                return "格挡";
            case Buff.PhysicalCrit:
                return "物理暴击";
            case Buff.MagicCrit:
                return "魔法暴击";
            case Buff.PhysicalCritHurt:
                return "物理暴击威力";
            case Buff.MagicCritHurt:
                return "魔法暴击威力";
            case Buff.Hurt:
                return "总伤害";
            case Buff.HurtReduction:
                return "总伤害减免";
            case Buff.Hurt_Ocean:
                return "海洋威力";
            case Buff.Hurt_Earth:
                return "大地威力";
            case Buff.Hurt_Forest:
                return "森林威力";
            case Buff.Hurt_Light:
                return "光明威力";
            case Buff.Hurt_Dark:
                return "黑暗威力";
            case Buff.Resist_Ocean:
                return "海洋抗性";
            case Buff.Resist_Earth:
                return "大地抗性";
            case Buff.Resist_Forest:
                return "森林抗性";
            case Buff.Resist_Light:
                return "光明抗性";
            case Buff.Resist_Dark:
                return "黑暗抗性";
            case Buff.HpRate2:
                return "生命";
            case Buff.SpeedRate:
                return "速度";
            case Buff.PhysicalAttackRate:
                return "物理攻击";
            case Buff.MagicAttackRate:
                return "魔法攻击";
            case Buff.PhysicalDefenseRate:
                return "物理防御";
            case Buff.MagicDefenseRate:
                return "魔法防御";
        }
        return "None";
    }

    /// <summary>
    /// 获取道具属性描述
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public string GetItemPropertyDesc(ItemBase item)
    {
        string str = string.Empty;
        switch (item.Type)
        {
            case MainType.Prop:
                {
                    // Prop stats are printed one per line, each ending with a newline. Gold and
                    // Diamond are skipped, so an item whose only stats are those two yields an
                    // empty string.
                    Dictionary<Buff, float> skinProperty = Tools.ConvertPropertyString(item.StaticPar_1, 1);
                    foreach (var kv in skinProperty)
                    {
                        Buff property = kv.Key;
                        float value = kv.Value;
                        if (property == Buff.Gold || property == Buff.Diamond)
                            continue;
                        // A non-negative value gets " +"; a negative one gets just a space because
                        // the number carries its own minus sign. So 5 gives "name +5" and -3 gives
                        // "name -3".
                        string plus = value >= 0 ? " +" : " ";
                        str += GetBuffDesc(property) + plus + value + "\n";
                    }
                    break;
                }
            case MainType.Equip:
                {
                    // Equipment stats are scaled by the strengthen table: up is a multiplier found
                    // by equipment type and the item's strengthen level. A missing row sets it to
                    // 0, so no bonus appears.
                    Dictionary<Buff, float> equipProperty = Tools.ConvertPropertyString(item.StaticPar_1, 1);
                    EquipStrengthenProperty eqsp = GetEquipStrengthenProperty((EquipType)item.SubType, item.Strengthen);
                    float up = eqsp != null ? eqsp.up : 0;

                    // CheckResist and CheckHurt return a shared value only when all five elements
                    // are present and equal; a non-zero result lets the loop print one combined
                    // line instead of five.
                    float resisitValue = CheckResist(equipProperty);
                    bool isShowRestistDesc = false;
                    float hurtValue = CheckHurt(equipProperty);
                    bool isShowAllHurtDesc = false;

                    foreach (var kv in equipProperty)
                    {
                        Buff property = kv.Key;
                        float value = kv.Value;
                        // The bonus is the base value times up, for example 33 × 0.1 = 3.3.
                        float upValue = value * up;

                        string plus = value >= 0 ? " +" : " ";
                        string upPlus = upValue >= 0 ? "+" : " ";

                        // These range tests compare Buff values by their underlying numbers, so
                        // adding or reordering Buff members changes which format a stat gets; a
                        // Buff in none of the ranges adds nothing.
                        if (property >= Buff.HpRate && property <= Buff.MagicDefense)
                        {
                            // Flat stats round the bonus up: value 33 with up 0.1 gives a bonus of
                            // 3.3, ceiled to 4. The line reads "name +37" with a red "(+4)"; a
                            // zero bonus drops the red part.
                            string upDesc = !Tools.FloatEqual(upValue, 0) ? " <color=#f00>(" + upPlus + Mathf.Ceil(upValue) + ")</color>" : string.Empty;
                            str += "\n<color=#0f0>" + GetBuffDesc(property) + plus + (value + Mathf.Ceil(upValue)) + "</color>" + upDesc;
                        }
                        else if (property >= Buff.HpRate2 && property <= Buff.MagicDefenseRate)
                        {
                            // Rate stats pass both the total value + upValue and the bonus through
                            // Tools.FloatPercentage without rounding up, and add a % sign.
                            string upDesc = !Tools.FloatEqual(upValue, 0) ? " <color=#f00>(" + upPlus + Tools.FloatPercentage(upValue) + "%)</color>" : string.Empty;
                            str += "\n<color=#0f0>" + GetBuffDesc(property) + plus + Tools.FloatPercentage(value + upValue) + "%</color>" + upDesc;
                        }
                        else if (property >= Buff.PhysicalHit && property <= Buff.HurtReduction)
                        {
                            // Hit through HurtReduction use the same unrounded total and bonus,
                            // but with no % sign and in a different color.
                            string upDesc = !Tools.FloatEqual(upValue, 0) ? " <color=#f00>(" + upPlus + Tools.FloatPercentage(upValue) + ")</color>" : string.Empty;
                            str += "\n<color=#FFDA00FF>" + GetBuffDesc(property) + plus + Tools.FloatPercentage(value + upValue) + "</color>" + upDesc;
                        }
                        else if (property >= Buff.Hurt_Ocean && property <= Buff.Hurt_Dark)
                        {
                            if (!Tools.FloatEqual(hurtValue, 0))
                            {
                                // The flag lets only the first elemental power entry met in the
                                // dictionary emit the combined line, and the other four are
                                // skipped. The combined bonus comes from the shared value, for
                                // example 0.05 × up 0.2 = 0.01.
                                if (!isShowAllHurtDesc)
                                {
                                    isShowAllHurtDesc = true;
                                    float allUpValue = hurtValue * up;
                                    string allUpPlus = allUpValue >= 0 ? "+" : " ";
                                    string upDesc = !Tools.FloatEqual(allUpValue, 0) ? " <color=#f00>(" + allUpPlus + Tools.FloatPercentage(allUpValue) + ")</color>" : string.Empty;
                                    str += "\n<color=#ff6400ff>所有威力" + plus + Tools.FloatPercentage(hurtValue + allUpValue) + "</color>" + upDesc;
                                }
                            }
                            else
                            {
                                // Reached when the five powers differ, when any is missing, or
                                // when all are zero; each element then gets its own line.
                                string upDesc = !Tools.FloatEqual(upValue, 0) ? " <color=#f00>(" + upPlus + Tools.FloatPercentage(upValue) + ")</color>" : string.Empty;
                                str += "\n<color=#ff6400ff>" + GetBuffDesc(property) + plus + Tools.FloatPercentage(value + upValue) + "</color>" + upDesc;
                            }
                        }
                        else if (property >= Buff.Resist_Ocean && property <= Buff.Resist_Dark)
                        {
                            if (!Tools.FloatEqual(resisitValue, 0))
                            {
                                // The five resistances follow the same single-line rule, tracked
                                // by their own flag.
                                if (!isShowRestistDesc)
                                {
                                    isShowRestistDesc = true;
                                    float allUpValue = resisitValue * up;
                                    string allUpPlus = allUpValue >= 0 ? "+" : " ";
                                    string upDesc = !Tools.FloatEqual(allUpValue, 0) ? " <color=#f00>(" + allUpPlus + Tools.FloatPercentage(allUpValue) + ")</color>" : string.Empty;
                                    str += "\n<color=#ff6400ff>所有抗性" + plus + Tools.FloatPercentage(resisitValue + upValue) + "</color>" + upDesc;
                                }
                            }
                            else
                            {
                                // Per-element resistance line, used unless all five resistances
                                // are present and equal to one non-zero value.
                                string upDesc = !Tools.FloatEqual(upValue, 0) ? " <color=#f00>(" + upPlus + Tools.FloatPercentage(upValue) + ")</color>" : string.Empty;
                                str += "\n<color=#ff6400ff>" + GetBuffDesc(property) + plus + Tools.FloatPercentage(value + upValue) + "</color>" + upDesc;
                            }
                        }
                    }
                }
                break;
        }
        return str;
    }

    /// <summary>
    /// 检查天赋抗性
    /// </summary>
    /// <param name="dict"></param>
    /// <returns></returns>
    private float CheckResist(Dictionary<Buff, float> dict)
    {
        // Returns the common value only if all five keys exist and each equals Resist_Ocean under
        // Tools.FloatEqual. For example, 0.1 on all five returns 0.1, while 0.1 on four and 0.2 on
        // one returns 0.
        if (dict.ContainsKey(Buff.Resist_Ocean) && dict.ContainsKey(Buff.Resist_Earth) && dict.ContainsKey(Buff.Resist_Forest) && dict.ContainsKey(Buff.Resist_Light) && dict.ContainsKey(Buff.Resist_Dark))
        {
            float v1 = dict[Buff.Resist_Ocean];
            float v2 = dict[Buff.Resist_Earth];
            float v3 = dict[Buff.Resist_Forest];
            float v4 = dict[Buff.Resist_Light];
            float v5 = dict[Buff.Resist_Dark];
            if (Tools.FloatEqual(v1, v2) && Tools.FloatEqual(v1, v3) && Tools.FloatEqual(v1, v4) && Tools.FloatEqual(v1, v5))
                return v1;
        }
        // A result of 0 also covers five resistances that are all zero, and GetItemPropertyDesc
        // treats both cases alike.
        return 0;
    }
    /// <summary>
    /// 检查天赋伤害
    /// </summary>
    /// <param name="dict"></param>
    /// <returns></returns>
    private float CheckHurt(Dictionary<Buff, float> dict)
    {
        // Applies the same all-present-and-equal test as CheckResist to the five elemental power
        // values.
        if (dict.ContainsKey(Buff.Hurt_Ocean) && dict.ContainsKey(Buff.Hurt_Earth) && dict.ContainsKey(Buff.Hurt_Forest) && dict.ContainsKey(Buff.Hurt_Light) && dict.ContainsKey(Buff.Hurt_Dark))
        {
            float v1 = dict[Buff.Hurt_Ocean];
            float v2 = dict[Buff.Hurt_Earth];
            float v3 = dict[Buff.Hurt_Forest];
            float v4 = dict[Buff.Hurt_Light];
            float v5 = dict[Buff.Hurt_Dark];
            if (Tools.FloatEqual(v1, v2) && Tools.FloatEqual(v1, v3) && Tools.FloatEqual(v1, v4) && Tools.FloatEqual(v1, v5))
                return v1;
        }
        return 0;
    }

    /// <summary>
    /// 获取装备强化属性
    /// </summary>
    /// <param name="type"></param>
    /// <param name="strengthen"></param>
    /// <returns></returns>
    public EquipStrengthenProperty GetEquipStrengthenProperty(EquipType type, short strengthen)
    {
        // Returns null instead of throwing when either the type or the level is absent, so callers
        // must handle null; GetItemPropertyDesc does this by using an up of 0.
        if (equipStrengthenPropertyDict.ContainsKey(type))
        {
            Dictionary<short, EquipStrengthenProperty> dict = equipStrengthenPropertyDict[type];
            if (dict.ContainsKey(strengthen))
                return dict[strengthen];
        }
        return null;
    }
}
