// Stand-in for the game server: the base data that GameMgr.RequestBaseData asks for after joining.
using System;
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddBaseDataHandlers() {
            On(Command.Knapsack_ItemList, s => {
                s.Put(ParameterCode.Item_1, s.Account.Items);
                s.Put(ParameterCode.Item_2, s.Account.Equips);
                s.Put(ParameterCode.Item_3, s.Account.Eggs);
                s.Push(EventCode.AddItemList, (ParameterCode.ITEM_LIST, s.Account.ItemList, true), (ParameterCode.SHOW_EFFECT, false, false));
                return ReturnCode.Success;
            });
            On(Command.Player_Record, s => {
                s.Put(ParameterCode.Base, s.Account.Record);
                return ReturnCode.Success;
            });
            // The capacity comes in the reply, the pets themselves by the AddPetList push.
            On(Command.Pet_List, s => {
                s.Put(ParameterCode.Count, s.Account.MaxPetCount);
                s.Push(EventCode.AddPetList, (ParameterCode.PetList, s.Account.Pets, true), (ParameterCode.ReturnCode, false, false));
                return ReturnCode.Success;
            });
            On(Command.Pet_Album, s => {
                s.Put(ParameterCode.Base, s.Account.PetBook, true);
                return ReturnCode.Succeed;
            });
            On(Command.GetInfo_Wish, s => {
                s.Put(ParameterCode.DataObject, s.Account.Wish);
                return ReturnCode.Succeed;
            });
            On(Command.GetData_Vip, s => {
                s.Put(ParameterCode.DataObject, s.Account.Vip);
                return ReturnCode.Succeed;
            });
            On(Command.ActivitySearch_DaySign, s => {
                s.Put(ParameterCode.Main, s.Account.DaySign);
                return ReturnCode.Successful;
            });
            On(Command.ActivitySearch_ActivityPlayerWholeData, s => {
                s.Put(ParameterCode.Main, s.Account.Activity);
                return ReturnCode.Successful;
            });
            On(Command.MH_MagicHouseData, s => {
                s.Put(ParameterCode.Data, s.Account.MagicArray);
                return ReturnCode.Success;
            });
            On(Command.WorldBoss_GetPlayerData, s => {
                s.Put(ParameterCode.Base, s.Account.WorldBoss);
                return ReturnCode.Succeed;
            });
        }
    }
}
