// Stand-in for the game server: the Player, Activity, Vip and Recharge heads (player window, settings, sign-in, rewards, ads, VIP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    // A gift code from the seed ("id:count,..." items); the first account to redeem it uses it up.
    public class GiftCode {
        public string Code, Items, UsedBy;
    }

    public partial class Seed {
        public List<GiftCode> GiftCodes = new List<GiftCode>();
    }

    public partial class GameServer {
        // The wait after an online reward before the next one can be claimed.
        static readonly TimeSpan OnlineRewardWait = TimeSpan.FromMinutes(10);

        void AddPlayerHandlers() {
            // The client has checked the experience; the level goes up by one for that level's experience, as the client applies UpLv.
            On(Command.Player_LvUp, s => {
                Player p = s.Account.Player;
                p.Exp -= Table<KeyValue>("L_PlayerUpLvExp").First(r => r.key == p.Lv).value;
                p.Lv++;
                s.Push(EventCode.UpLv);
                return ReturnCode.Success;
            });
            // How much stamina comes back is a game rule the stand-in does not have.
            On(Command.Player_Recovery, s => ReturnCode.Success);
            On(Command.ModifyPassword, s => {
                Accounts.TryGetValue(s.Get<string>(ParameterCode.Username, true), out Account a);
                string old = s.Get<string>(ParameterCode.Content, true), pwd = s.Get<string>(ParameterCode.NewPwd, true);
                if (a == null) return ReturnCode.UsernameError;
                if (a.Password != old) return ReturnCode.PasswordError;
                if (pwd == old) return ReturnCode.DB_NotChanged;
                a.Password = pwd;
                return ReturnCode.Success;
            });
            // The day's items of the sign-in table, then the next day.
            On(Command.Activity_DaySign, s => {
                AddItems(s, true, false, KeyValue.ToList(Table<DaySignProperty>("L_DaySignProperty").First(r => r.day == s.Account.DaySign.Days % 30).itemArr));
                s.Account.DaySign.Days++;
                s.Account.DaySign.LastTime = DateTime.Now;
                s.Put(ParameterCode.Main, s.Account.DaySign);
                return ReturnCode.Success;
            });
            On(Command.Activity_Get_OnLineReward, s => {
                ActivityPlayerWholeData a = s.Account.Activity;
                KeyValue item = Whole_Activity.GetOnlineRewardItem(a.OnlineRewardCount);
                if (item == null) return ReturnCode.UnsatisfiedCondition;
                a.OnlineRewardCount++;
                a.NextOnlineRewardTime = DateTime.Now + OnlineRewardWait;
                s.Put(ParameterCode.Time, a.NextOnlineRewardTime);
                AddItems(s, true, false, new List<KeyValue> { item });
                return ReturnCode.Success;
            });
            // The client shows the ad's own reward message; the gems come without a notice.
            On(Command.Activity_PlayAdverts, s => {
                s.Account.Activity.DayAdsCount++;
                Earn(s, CurrencyType.Gem, 20);
                return ReturnCode.Success;
            });
            On(Command.Activity_SerialNumber, s => {
                GiftCode code = Seed.GiftCodes.FirstOrDefault(c => c.Code == s.Get<string>(ParameterCode.Param08_String));
                if (code == null) return ReturnCode.SerialNumber_NotFound;
                if (code.UsedBy != null) return ReturnCode.SerialNumber_Already;
                code.UsedBy = s.Account.Username;
                AddItems(s, true, false, KeyValue.ToList(code.Items));
                return ReturnCode.Success;
            });
            // Unpaid unless a test says otherwise; a paid purchase adds the gems and as much VIP experience.
            On(Command.BuyGemstone, s => {
                if (!GemPurchasePaid) return ReturnCode.UnsatisfiedCondition;
                int count = s.Get<int>(ParameterCode.Count);
                Earn(s, CurrencyType.Gem, count);
                Vip vip = s.Account.Vip;
                vip.Exp += count;
                List<VipProperty> upExp = Table<VipProperty>("L_VipProperty");
                for (int up; (up = upExp.First(r => r.lv == vip.Lv).upExp) != 0 && vip.Exp >= up; vip.Lv++) vip.Exp -= up;
                s.Put(ParameterCode.GemCount, count);
                s.Push(EventCode.Vip_AddExp, (ParameterCode.Value, count, false));
                return ReturnCode.Success;
            });
        }
    }
}
