/*
 * Caches the player's VIP record from the GetVip response. On a Vip_AddExp event, the code adds
 * experience and levels the record up locally, using the VipProperty table from LocalData_Vip.
 * ClearGameData sets the record back to null.
 */
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class GameData_Vip : GameDataBase
{
    private static GameData_Vip _instance;

    /// <summary>
    /// VIP数据
    /// </summary>
    private Vip vip;

    public static GameData_Vip Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Vip();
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

        CmdEvent.Add(Command.GetVip, CmdCall_GetData);
        Event.Add(EventCode.Vip_AddExp, EventCall_Vip_AddExp);
    }

    /// <summary>
    /// 获取VIP数据
    /// </summary>
    public Vip GetVip()
    {
        // Null until a successful GetVip response arrives, and null again after ClearData.
        return vip;
    }

    /// <summary>
    /// 调用请求 获取VIP数据
    /// </summary>
    private void CmdCall_GetData(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            vip = CmdTools.GetParameters<Vip>(
                operationResponse.Parameters,
                ParameterCode.DataObject,
                false);
        }
    }

    /// <summary>
    /// 事件调用 VIP经验提升
    /// </summary>
    private void EventCall_Vip_AddExp(EventData eventData)
    {
        int value = CmdTools.GetParameters<int>(
            eventData.Parameters,
            ParameterCode.Value,
            false);

        // Precondition: vip must be set by a GetVip response first, since the event handler
        // dereferences it directly.
        vip.Exp += value;
        VipProperty vipProperty = LocalData_Vip.Instance.GetVipProperty(vip.Lv);
        // Levels up while the current level's upExp is nonzero and reached. An upExp of 0 ends the
        // loop and acts as the level cap. Example with upExp 100 at Lv1 and 200 at Lv2: Exp 50
        // plus 300 gives 350, which becomes Lv2 with 250, then Lv3 with 50.
        while (vipProperty.upExp != 0 && vip.Exp >= vipProperty.upExp)
        {
            vip.Exp -= vipProperty.upExp;
            vip.Lv += 1;
            vipProperty = LocalData_Vip.Instance.GetVipProperty(vip.Lv);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        vip = null;
    }
}
