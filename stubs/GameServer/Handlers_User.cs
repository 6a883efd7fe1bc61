// Stand-in for the game server: the Whole and User heads (version, time, accounts, character, join).
using System;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddUserHandlers() {
            On(Command.GetVersion, s => {
                s.Put(ParameterCode.Version, Version);
                return ReturnCode.Success;
            });
            On(Command.GetServerTime, s => {
                s.Put(ParameterCode.TimeDateTime, DateTime.Now);
                return ReturnCode.Success;
            });
            On(Command.Register, s => {
                string username = s.Get<string>(ParameterCode.Username, true);
                if (Accounts.ContainsKey(username)) return ReturnCode.UserExist;
                Accounts[username] = new Account { Username = username, Password = s.Get<string>(ParameterCode.Password, true) };
                return ReturnCode.Success;
            });
            On(Command.Login, s => {
                Accounts.TryGetValue(s.Get<string>(ParameterCode.Username, true), out Account account);
                if (account == null || account.Password != s.Get<string>(ParameterCode.Password, true)) return ReturnCode.WrongUserPassword;
                s.Account = account;
                s.Put(ParameterCode.ReturnValue, account.Player != null);
                return ReturnCode.Success;
            });
            On(Command.CreatePlayer, s => {
                string name = s.Get<string>(ParameterCode.Name);
                if (s.Account == null || s.Account.Player != null) return ReturnCode.UnsatisfiedCondition;
                if (Accounts.Values.Any(a => a.Player != null && a.Player.Name == name)) return ReturnCode.NameRepeat;
                NewPlayer(s.Account, s.Get<int>(ParameterCode.Index), name);
                return ReturnCode.Correct;
            });
            On(Command.JoinGame, s => {
                s.Put(ParameterCode.Base, s.Account.Player);
                return ReturnCode.Succeed;
            });
            On(Command.RequestBaseDataEnd, s => ReturnCode.Success);
        }

        // A new character: level 1 with some gold and gems; the index picks the figure.
        void NewPlayer(Account a, int index, string name) {
            a.Player = new Player { Id = nextId++, ServerId = 2, Name = name, Skin = index, Lv = 1, Gold = 10000, Gem = 500,
                Phy = 100, MaxPhy = 100, Vitality = 100, MaxVitality = 100 };
            FillDefaults(a);
        }

        // What a character starts with, for whatever the account (new or seeded) does not have yet.
        static void FillDefaults(Account a) {
            a.Record ??= new PlayerRecord();
            a.Items ??= new Knapsack_Item();
            a.Equips ??= new Knapsack_Equip { MaxCount = 30 };
            a.Eggs ??= new Knapsack_Egg { MaxCount = 30 };
            if (a.MaxPetCount == 0) a.MaxPetCount = 50;
            a.Friends ??= new FriendsContainer { MaxCount = 50 };
            a.PetBook ??= new PetBook();
            a.Wish ??= new Wish();
            a.Vip ??= new Vip();
            a.DaySign ??= new DaySign();
            a.Activity ??= new ActivityPlayerWholeData();
            a.MagicArray ??= new MagicArray { LastRequestTime = DateTime.Now };
            a.Guide ??= new Guide();
            AddBoardDefaults(a);
            a.WorldBoss ??= new WorldBossPlayerData();
            a.Explore ??= new ExploreInfo();
            a.FamilyData ??= new FamilyPlayerWholeData();
            if (a.ItemList.Count == 0) AddStarterItems(a);
            if (a.Pets.Count == 0) AddStarterPets(a);
        }
    }
}
