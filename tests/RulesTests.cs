/*
 * Checks the library's rule and helper functions against table-driven cases. The validators for
 * user, player, family and chat input return a ReturnCode. Pet grade and battle power are computed
 * from fixed attributes. CmdTools packs and unpacks a Dictionary<byte, object> used as a request
 * or event payload, and Tools covers JSON, compression, time arithmetic and number formatting.
 * Each test builds its inputs inline and calls static methods only, so the tests need no shared
 * state or order.
 */
using System;
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using Xunit;

namespace Tests {
    public class RulesTests {
        /// <summary>
        /// The cases pin the bounds: 3 and 17 characters fail while 4 and 16 pass, so the accepted
        /// length is 4 to 16. An underscore or non-Latin characters give BadCharacter, so only
        /// letters and digits pass.
        /// </summary>
        [Theory]
        [InlineData("abc", ReturnCode.OverLength)]
        [InlineData("abcdefghijklmnopq", ReturnCode.OverLength)]
        [InlineData("user_1", ReturnCode.BadCharacter)]
        [InlineData("用户名字", ReturnCode.BadCharacter)]
        [InlineData("abcd", ReturnCode.Success)]
        [InlineData("User1234567890AB", ReturnCode.Success)]
        public void Username(string name, ReturnCode expected) {
            Assert.Equal(expected, Whole_User.Username(name));
        }

        /// <summary>
        /// Password uses the same 4 to 16 length bounds, but the cases show no character rule: "@"
        /// and a space still pass.
        /// </summary>
        [Theory]
        [InlineData("abc", ReturnCode.OverLength)]
        [InlineData("abcdefghijklmnopq", ReturnCode.OverLength)]
        [InlineData("p@ss word", ReturnCode.Success)]
        public void Password(string password, ReturnCode expected) {
            Assert.Equal(expected, Whole_User.Password(password));
        }

        /// <summary>
        /// Player names run 2 to 6 characters, since 1 and 7 fail. A passing name returns Correct
        /// rather than Success, so callers must compare against that code.
        /// </summary>
        [Theory]
        [InlineData("小", ReturnCode.OverLength)]
        [InlineData("一二三四五六七", ReturnCode.OverLength)]
        [InlineData("小明", ReturnCode.Correct)]
        [InlineData("一二三四五六", ReturnCode.Correct)]
        public void PlayerName(string name, ReturnCode expected) {
            Assert.Equal(expected, Whole_Player.PlayerName(name));
        }

        /// <summary>
        /// Names of 1 or 7 characters give FamilyNameIllegal. Punctuation and a space each give a
        /// different code. A four-character mix of Chinese, a letter and a digit passes.
        /// </summary>
        [Theory]
        [InlineData("龙", ReturnCode.FamilyNameIllegal)]
        [InlineData("一二三四五六七", ReturnCode.FamilyNameIllegal)]
        [InlineData("龙族!", ReturnCode.FamilyNameContainsIllegalChar)]
        [InlineData("龙 族", ReturnCode.FamilyNameHaveSpecialCharacter)]
        [InlineData("龙族Z1", ReturnCode.Success)]
        public void FamilyName(string name, ReturnCode expected) {
            Assert.Equal(expected, Whole_Family.CheckName(name));
        }

        /// <summary>
        /// A tag must be exactly one character: both the empty string and two characters give
        /// FamilyNameIllegal.
        /// </summary>
        [Theory]
        [InlineData("", ReturnCode.FamilyNameIllegal)]
        [InlineData("龙族", ReturnCode.FamilyNameIllegal)]
        [InlineData("#", ReturnCode.FamilyNameContainsIllegalChar)]
        [InlineData("龙", ReturnCode.Success)]
        public void FamilyTag(string tag, ReturnCode expected) {
            Assert.Equal(expected, Whole_Family.CheckTag(tag));
        }

        /// <summary>
        /// The content is built by repeating one character length times. Up to 30 characters
        /// passes, including the empty string, and 31 fails.
        /// </summary>
        [Theory]
        [InlineData(0, ReturnCode.Success)]
        [InlineData(30, ReturnCode.Success)]
        [InlineData(31, ReturnCode.OverLength)]
        public void RecruitContent(int length, ReturnCode expected) {
            Assert.Equal(expected, Whole_Family.CheckRecruitContent(new string('字', length)));
        }

        /// <summary>
        /// The same content goes through the friends and world validators, and each case expects
        /// the matching code from both, so the two rules stay in step. Empty and 31-character
        /// messages fail on length. Markup-like text or a newline gives NoCode. Mixed scripts,
        /// spaces and punctuation pass.
        /// </summary>
        [Theory]
        [InlineData("", ReturnCode.FriendsChat_LenFail, ReturnCode.WorldChat_LenFail)]
        [InlineData("1234567890123456789012345678901", ReturnCode.FriendsChat_LenFail, ReturnCode.WorldChat_LenFail)]
        [InlineData("<color=red>hi", ReturnCode.FriendsChat_NoCode, ReturnCode.WorldChat_NoCode)]
        [InlineData("a\nb", ReturnCode.FriendsChat_NoCode, ReturnCode.WorldChat_NoCode)]
        [InlineData("你好, world!", ReturnCode.Success, ReturnCode.Success)]
        public void Chat(string content, ReturnCode friends, ReturnCode world) {
            Assert.Equal(friends, Whole_Friends.CheckFriendsChat(content));
            Assert.Equal(world, Whole_World.CheckWorldChat(content));
        }

        /// <summary>
        /// The grade steps up with aptitude: 64 gives 0, 65 gives 1, 150 gives 3, 225 gives 5, 265
        /// gives 6, and both 305 and 500 give 7, so 7 is the ceiling.
        /// </summary>
        [Theory]
        [InlineData(64, 0)]
        [InlineData(65, 1)]
        [InlineData(150, 3)]
        [InlineData(225, 5)]
        [InlineData(265, 6)]
        [InlineData(305, 7)]
        [InlineData(500, 7)]
        public void Evaluate(short ap, int grade) {
            // All six aptitudes get the same value, so the expected grade does not depend on how
            // they are weighted against each other.
            Pet pet = new Pet { Ap_HP = ap, Ap_Speed = ap, Ap_Atk = ap, Ap_BAtk = ap, Ap_Def = ap, Ap_BDef = ap };
            Assert.Equal(grade, (int)Whole_Pet.ComputeEvaluate(pet));
        }

        [Fact]
        public void BattlePower() {
            // These attribute values must give exactly 250, so any change to the formula's weights
            // shows up here.
            Pet pet = new Pet { At_MaxHP = 1000, At_Speed = 10, At_Atk = 20, At_BAtk = 30, At_Def = 40, At_BDef = 50 };
            Assert.Equal(250, Whole_Pet.ComputeBattlePower(pet));
            // The player's total is expected to equal the sum of the pets' BattlePower values: 100
            // + 200 = 300.
            Assert.Equal(300, Whole_Player.GetBattlePower(new List<Pet> { new Pet { BattlePower = 100 }, new Pet { BattlePower = 200 } }));
        }

        /// <summary>
        /// The soul item changes every 50 levels: 1 to 49 gives 1001, 50 to 99 gives 1002, and 100
        /// to 149 gives 1003.
        /// </summary>
        [Theory]
        [InlineData(1, 1001)]
        [InlineData(49, 1001)]
        [InlineData(50, 1002)]
        [InlineData(100, 1003)]
        [InlineData(149, 1003)]
        public void SoulItem(short lv, int itemId) {
            Assert.Equal(itemId, Whole_Pet.GetPetUpLvSoulItemID(lv));
        }

        [Fact]
        public void CostsAndRewards() {
            // The gem cost for equipment expansion must rise with the count: 55 costs more than
            // 50.
            Assert.True(Whole_Knapsack.GetExpansionNeedGem(MainType.Equip, 55) > Whole_Knapsack.GetExpansionNeedGem(MainType.Equip, 50));
            // Index 0 has a reward, while index 4 returns null instead of throwing, so callers
            // must check for null.
            Assert.NotNull(Whole_Activity.GetOnlineRewardItem(0));
            Assert.Null(Whole_Activity.GetOnlineRewardItem(4));
        }

        [Fact]
        public void RequestCarriesCommandObjectValueAndEnum() {
            // The payload is keyed by the byte value of each code. AddCommand stores the command
            // under its own key, and GetCommand reads it back from there.
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            CmdTools.AddCommand(data, Command.Login);
            // The trailing true stores the list as a string, as asserted below, and the same flag
            // must be passed to GetParameters to parse it back.
            CmdTools.AddParameters(data, ParameterCode.List, new List<KeyValue> { new KeyValue(7, 3) }, true);
            CmdTools.AddParameters(data, ParameterCode.ID, 42L);
            // An enum is stored as an int, and GetParameters<MainType> converts it back to the
            // enum.
            CmdTools.AddParameters(data, ParameterCode.Type, MainType.Egg);
            // A short stored here is read back as an int with the same value, 5.
            CmdTools.AddParameters(data, ParameterCode.Count, (short)5);

            Assert.IsType<string>(data[(byte)ParameterCode.List]);
            Assert.IsType<int>(data[(byte)ParameterCode.Type]);
            Assert.Equal(Command.Login, CmdTools.GetCommand(data));
            Assert.Equal(3, CmdTools.GetParameters<List<KeyValue>>(data, ParameterCode.List, true)[0].value);
            // The extension-method form reads the same dictionary as CmdTools.GetParameters.
            Assert.Equal(42L, data.GetParameters<long>(ParameterCode.ID));
            Assert.Equal(MainType.Egg, CmdTools.GetParameters<MainType>(data, ParameterCode.Type));
            Assert.Equal(5, CmdTools.GetParameters<int>(data, ParameterCode.Count));
        }

        [Fact]
        public void EventCarriesCodeAndObjects() {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            // Event codes use their own key, read back by GetEventCode.
            CmdTools.AddEventCode(data, EventCode.AddExp);
            DateTime time = new DateTime(2024, 5, 6, 7, 8, 9);
            CmdTools.AddParameters(data, ParameterCode.Time, time);
            // A Pet written as a JSON string is read back below as a Pet object with Race 9, so
            // GetParameters<T> deserializes string values.
            data[(byte)ParameterCode.Base] = Tools.ToJson(new Pet { Race = 9 });

            Assert.Equal(EventCode.AddExp, CmdTools.GetEventCode(data));
            Assert.Equal(time, data.GetParameters<DateTime>(ParameterCode.Time));
            Assert.Equal(9, data.GetParameters<Pet>(ParameterCode.Base).Race);
            // After the DateTime is replaced by its round-trip "o" string, reading it back gives
            // the same value, so both the raw and string forms are accepted.
            data[(byte)ParameterCode.Time] = time.ToString("o");
            Assert.Equal(time, data.GetParameters<DateTime>(ParameterCode.Time));
        }

        [Fact]
        public void JsonRoundTripsEnumAndLongKeys() {
            // Enum keys and long keys must survive a JSON round trip. The long key 10000000000 is
            // outside the int range, so narrowing it would lose the entry.
            var byType = Tools.ToObject<Dictionary<TaskType, int>>(Tools.ToJson(new Dictionary<TaskType, int> { { TaskType.Week, 2 } }));
            var byId = Tools.ToObject<Dictionary<long, string>>(Tools.ToJson(new Dictionary<long, string> { { 10000000000L, "x" } }));
            Assert.Equal(2, byType[TaskType.Week]);
            Assert.Equal("x", byId[10000000000L]);
            // Compress followed by Decompress must give back the non-ASCII text unchanged.
            Assert.Equal("{\"a\":\"中文\"}", Tools.Decompress(Tools.Compress("{\"a\":\"中文\"}")));
        }

        [Fact]
        public void TimeAndNumbers() {
            DateTime now = new DateTime(2024, 1, 2, 0, 30, 0);
            // The two times are only 29 minutes apart but on different calendar days, so the
            // result is 1. A later time on the same day gives 0.
            Assert.Equal(1, Tools.DifferDay(now, new DateTime(2024, 1, 1, 23, 59, 0)));
            Assert.Equal(0, Tools.DifferDay(now, new DateTime(2024, 1, 2, 23, 0, 0)));
            // Arguments go earlier first: one minute apart gives a positive 60.
            Assert.Equal(60, Tools.DifferSecond(now.AddMinutes(-1), now));
            Assert.Equal(new DateTime(2024, 1, 2), Tools.GetTime_YMD(now));
            // 3725 seconds is 1 hour, 2 minutes and 5 seconds, and the HourMinute format drops the
            // seconds.
            Assert.Equal("1小时2分", Tools.SecondToString(3725, (int)Tools.SecondFormat.HourMinute));
            // The ratio is scaled by 100, so 0.255 becomes 25.5.
            Assert.Equal(25.5f, Tools.FloatPercentage(0.255f));
            // The comparison must allow for the rounding error in 0.1 + 0.2.
            Assert.True(Tools.FloatEqual(0.1f + 0.2f, 0.3f));
            // The string holds comma-separated id:value pairs. The expected results fit duplicate
            // ids being summed and then multiplied by the second argument: 0.5 × 2 = 1, and (10 +
            // 5) × 2 = 30.
            var property = Tools.ConvertPropertyString("12:0.5,11:10,11:5", 2);
            Assert.Equal(1f, property[Buff.HpRate]);
            Assert.Equal(30f, property[Buff.Hp]);
        }
    }
}
