/*
 * Caches shop data per ShopType, taken from server responses. A GetData response is read as the
 * concrete class that matches its shop type. StrToObject is then called on it before it is stored,
 * replacing any earlier entry. A Buy response adds the bought count to the cached data, but only
 * when that data is the Market kind. Everything is dropped on ClearGameData.
 */
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class GameData_Shop : GameDataBase
{
    private static GameData_Shop _instance;

    /// <summary>
    /// 商店 数据
    /// </summary>
    private Dictionary<ShopType, ShopDataBase> shopDataDict = new Dictionary<ShopType, ShopDataBase>();

    /// <summary>
    /// Lazily created single instance. Init must still be called on it for the command handlers to
    /// be registered.
    /// </summary>
    public static GameData_Shop Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Shop();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void Init()
    {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.Shop_GetData, CmdCall_GetData);
        CmdEvent.Add(Command.Shop_Buy, CmdCall_Buy);
    }

    /// <summary>
    /// 获取商店数据
    /// </summary>
    /// <param name="shopType"></param>
    /// <returns></returns>
    public ShopDataBase GetShopData(ShopType shopType)
    {
        // Returns null when no GetData response for this shop type has been cached, or after
        // ClearData.
        if (shopDataDict.ContainsKey(shopType))
        {
            return shopDataDict[shopType];
        }
        return null;
    }

    /// <summary>
    /// 调用请求 请求获取商店数据
    /// </summary>
    private void CmdCall_GetData(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The shop type decides which concrete class the DataObject parameter is read as.
            ShopType shopType = CmdTools.GetParameters<ShopType>(
                operationResponse.Parameters,
                ParameterCode.Type,
                false);

            ShopDataBase shopData = null;
            // Only Mysterious and Market have a concrete data class here, and for any other
            // ShopType shopData stays null.
            switch (shopType)
            {
                case ShopType.Mysterious:
                    shopData = CmdTools.GetParameters<ShopData_Mysterious>(
                        operationResponse.Parameters,
                        ParameterCode.DataObject,
                        false);
                    break;
                case ShopType.Market:
                    shopData = CmdTools.GetParameters<ShopData_Market>(
                        operationResponse.Parameters,
                        ParameterCode.DataObject,
                        false);
                    break;
            }

            // StrToObject runs before the object is cached, so it has already been called on
            // whatever GetShopData later returns.
            shopData.StrToObject();
            if (shopDataDict.ContainsKey(shopType))
            {
                shopDataDict[shopType] = shopData;
            }
            else
            {
                shopDataDict.Add(shopType, shopData);
            }
        }
    }

    /// <summary>
    /// 调用请求 请求商店购买
    /// </summary>
    private void CmdCall_Buy(OperationResponse operationResponse)
    {
        // The type is read before the return code is checked, but it is used only inside the
        // success branch.
        ShopType shopType = CmdTools.GetParameters<ShopType>(
            operationResponse.Parameters,
            ParameterCode.Type,
            false);
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The item uId and bought count come from the response and go straight to
            // AddBuyShopCount.
            int uId = CmdTools.GetParameters<int>(
                operationResponse.Parameters,
                ParameterCode.ItemUId,
                false);
            int count = CmdTools.GetParameters<int>(
                operationResponse.Parameters,
                ParameterCode.ItemCount,
                false);
            // Only the Market data counts purchases; a Mysterious or uncached shop gives null.
            ShopData_Market shopData = GetShopData(shopType) as ShopData_Market;
            if (shopData != null)
            {
                shopData.AddBuyShopCount(uId, count);
            }
        }
    }


    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        // After this, GetShopData returns null for every type until the next GetData response.
        shopDataDict.Clear();
    }
}
