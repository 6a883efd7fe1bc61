/*
 * Builds the shop catalogue from two JSON tables: shop items keyed by shopId, then shops whose
 * item lists are resolved against those items and stored by shop type. The item table must load
 * first, because each shop's shopArr is parsed as a JSON list of ids and each id is looked up in
 * shopItemDict, which throws if the id is absent.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_Shop
{
    private static LocalData_Shop _instance;
    private Dictionary<int, ShopItem> shopItemDict = new Dictionary<int, ShopItem>();
    private Dictionary<ShopType, Shop> shopDict = new Dictionary<ShopType, Shop>();

    public LocalData_Shop()
    {
    }

    public static LocalData_Shop Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Shop();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<ShopItem> shopItemList = Tools.ToObject<List<ShopItem>>(Resources.Load<TextAsset>("Json/L_ShopItem").text);
        for (int i = 0; i < shopItemList.Count; i++)
        {
            shopItemDict.Add(shopItemList[i].shopId, shopItemList[i]);
        }
        List<Shop> shopList = Tools.ToObject<List<Shop>>(Resources.Load<TextAsset>("Json/L_Shop").text);
        for (int j = 0; j < shopList.Count; j++)
        {
            List<int> shopItemIdList = Tools.ToObject<List<int>>(shopList[j].shopArr);
            for (int k = 0; k < shopItemIdList.Count; k++)
            {
                shopList[j].AddShopItem(shopItemDict[shopItemIdList[k]]);
            }
            // Each ShopType may appear only once in the file; a repeated type throws on Add.
            shopDict.Add(shopList[j].type, shopList[j]);
        }
    }

    public Shop GetShop(ShopType type)
    {
        if (shopDict.ContainsKey(type))
        {
            return shopDict[type];
        }
        // Returns null for a shop type with no entry.
        return null;
    }
}
