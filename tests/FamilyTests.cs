/*
 * Exercises families end to end. The local player acts through the family panels with click and
 * type commands, while Other clients send raw commands through Ask to play the remaining members.
 * Names and tags come from a class-wide counter, so tests in this class do not reuse each other's
 * pairs. Create runs the whole panel flow and returns the server-side Family. Says waits for a
 * prompt and, on failure, reports every prompt seen. Assertions compare client GameData_Family
 * data with the server Account and Family.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Module_Lib;
using Module_Lib.Define;
using Xunit;

namespace Tests {
    // Families: browse, apply, create, the family page, notice, name and tag, dissolving, leaving, members, applications, recruiting.
    public class FamilyTests {
        /// <summary>
        /// Panel paths, joined with method names to form click and type commands.
        /// </summary>
        const string Window = "Canvas/familyWindow", Page = Window + "/familyFrame", Members = Window + "/memberFrame",
            Operate = Window + "/memberOperateModal", New = "Canvas/familyRecommendWindow/createFrame";
        static GameData_Family Data { get { return GameData_Family.Instance; } }
        static FamilyWindow W { get { return UIMgr.Instance.familyWindow; } }
        /// <summary>
        /// Shared by all tests in the class and never reset, so each NewFamily call moves to the
        /// next letter.
        /// </summary>
        static int families;

        /// <summary>
        /// Yields a name and a one-letter tag from the counter. For example, with families at 0 it
        /// returns ("FamA", "A") and leaves the counter at 1.
        /// </summary>
        static (string, string) NewFamily() { char c = (char)('A' + families++); return ("Fam" + c, c.ToString()); }

        /// <summary>
        /// Returns the first live component of type T that matches; First throws when none matches,
        /// which fails the test.
        /// </summary>
        static T Slot<T>(Func<T, bool> match) where T : UnityEngine.MonoBehaviour { return UnityEngine.Object.FindObjectsOfType<T>().First(match); }

        // A new player on the main screen, with this level and these gems (client and server).
        static Account Enter(Game g, short lv = 25, long gem = 500) {
            Account a = g.Server.Accounts[g.EnterGame()];
            // Level and gems are set on both the server account and the client copy, so the
            // panel's own checks and the server's work from the same figures.
            a.Player.Lv = GameData_Player.Instance.Player.Lv = lv;
            a.Player.Gem = GameData_Player.Instance.Player.Gem = gem;
            return a;
        }

        /// <summary>
        /// On timeout, the assert message lists all prompts seen so far, joined by bars.
        /// </summary>
        static void Says(Game g, string text) { Assert.True(g.Until(() => g.Prompted(text)), text + ": " + string.Join(" | ", Host.Program.prompts)); }

        /// <summary>
        /// Submits a create request through the recommend window without waiting, so each caller
        /// checks the outcome itself.
        /// </summary>
        static void TryCreate(Game g, string name, string tag) {
            g.Do("click Canvas/gameMainPanel OnFamilyButton");
            g.Do("click Canvas/familyRecommendWindow OnCreateButton");
            g.Do("type " + New + "/input_name " + name);
            g.Do("type " + New + "/input_tag " + tag);
            g.Do("click " + New + " OnCreateButton");
        }

        // A new player who has created a family through the panels, with the family page open.
        static Family Create(Game g, Account a) {
            (string name, string tag) = NewFamily();
            TryCreate(g, name, tag);
            Says(g, "成功创建家族");
            // The family toggle opens the page; its title shows the tag in brackets before the
            // name.
            g.Do("click " + Window + " OnFamilyToggle true");
            Assert.True(g.Until(() => g.Shows("[" + tag + "]</color> " + name)), g.Screen);
            // Returns the family from the server account once the client has shown it.
            return a.Family;
        }

        [Fact]
        public void BrowseApplyIsAcceptedThenLeaves() {
            using Game g = new Game();
            using Other chief = new Other(g);
            (string name, string tag) = NewFamily();
            // The chief creates a family straight through the server, giving the player one to
            // apply to.
            Assert.Equal(ReturnCode.Success, chief.Ask(Command.Family_Create, (ParameterCode.Param07_String, name, false), (ParameterCode.Param08_String, tag, false)));
            Account a = Enter(g);
            g.Do("click Canvas/gameMainPanel OnFamilyButton");
            Assert.True(g.Until(() => g.Shows(name) && g.Shows("星辰")), g.Screen);
            // The slot is kept so the second apply uses the same row; the button text is read from
            // a fresh lookup.
            FamilySlot slot = Slot<FamilySlot>(s => s.text_name.text == name);
            slot.OnApplyButton();
            Says(g, "申请成功");
            // The applied family's id is stored on the applicant's server account.
            Assert.Contains(chief.Account.Family.Id, a.FamilyApplies);
            Assert.Equal("已申请", Slot<FamilySlot>(s => s.text_name.text == name).text_btn_apply.text);
            // A second apply is refused because the player is already in the family's list.
            slot.OnApplyButton();
            Says(g, "已经在对方的申请列表中了");

            // The chief accepts by player id; the client then gets the welcome prompt and the
            // recommend window closes.
            Assert.Equal(ReturnCode.Success, chief.Ask(Command.Family_Accept_Apply, (ParameterCode.Param04_Long, a.Player.Id, false)));
            Says(g, "欢迎你加入 <color=#0f0>" + name);
            Assert.True(g.Until(() => !UIMgr.Instance.familyRecommendWindow.gameObject.activeSelf));
            // The client's family data now counts the chief and the player.
            Assert.Equal(2, Data.GetFamily().MemberCount);

            // A plain member: no applications, no expelling, no promoting; the page offers to quit.
            g.Do("click Canvas/gameMainPanel OnFamilyButton");
            g.Do("click " + Window + " OnMemberToggle true");
            Assert.True(g.Until(() => g.Shows(chief.Name)), g.Screen);
            g.Do("click " + Members + " OnApplyListButton");
            Slot<FamilyMemberSlot>(s => s.text_Name.text == chief.Name).OnButton();
            g.Do("click " + Operate + " OnExpelButton");
            g.Do("click " + Operate + " OnUpPositionButton");
            // A single wait covers all three refusals: the apply list, expelling and promoting.
            Assert.True(g.Until(() => g.Prompted("没有权限") && g.Prompted("只有管理员以上的职位才能逐出成员") && g.Prompted("只有族长才有权限进行职位更改")));
            g.Do("click " + Operate + " OnCloseButton");
            g.Do("click " + Window + " OnFamilyToggle true");
            g.Do("click " + Page + " OnQuitButton");
            g.Do("click " + Window + "/leaveFamilyModal OnYesButton");
            Says(g, "成功退出家族");
            Assert.Null(Data.GetFamily());
            Assert.Equal(0, a.Player.FamilyId);
            // After the player leaves, only the chief's account still carries this family id.
            Assert.Single(g.Server.Accounts.Values, m => m.Player?.FamilyId == chief.Account.Family.Id);
        }

        /// <summary>
        /// Each row sets level and gems, then tries a name and tag that break one rule. For
        /// example, 19 is below the level-20 limit, and 499 is one gem short of the 500 cost.
        /// </summary>
        [Theory]
        [InlineData(19, 500, "龙族", "龙", "创建家族需要玩家等级达到<color=#0f0>20</color>级")]
        [InlineData(25, 500, "龙", "龙", "名字需要在2~6个字符之间")]
        [InlineData(25, 500, "龙族!", "龙", "名字中含有特殊字符")]
        [InlineData(25, 500, "龙族", "", "简称需要为1个字符")]
        [InlineData(25, 500, "龙族", "!", "简称中含有特殊字符")]
        [InlineData(25, 499, "龙族", "龙", "你的钻石不足")]
        [InlineData(25, 500, "星辰", "龙", "家族名字已经被占用了")]
        [InlineData(25, 500, "龙族", "星", "家族简称已经被占用了")]
        public void CreateChecksLevelNameTagGemsAndTakenNames(short lv, long gem, string name, string tag, string message) {
            using Game g = new Game();
            Account a = Enter(g, lv, gem);
            TryCreate(g, name, tag);
            Says(g, message);
            // A refused create leaves the account without a family and its gems unchanged.
            Assert.Null(a.Family);
            Assert.Equal(gem, a.Player.Gem);
        }

        [Fact]
        public void CreateSignNoticeRenameAndRetag() {
            using Game g = new Game();
            // 1100 gems cover 500 for creating and 300 each for one rename and one retag, which
            // leaves 0, so a third change is refused.
            Account a = Enter(g, gem: 1100);
            Family f = Create(g, a);
            // 1100 - 500 for creating leaves 600 on the client.
            Assert.True(g.Until(() => GameData_Player.Instance.Player.Gem == 600));
            g.Do("click Canvas/gameMainPanel OnPlayerButton");
            g.Do("click Canvas/playerWindow OnPlayerToggle true");
            // The player window now shows the new family name.
            Assert.True(g.Until(() => g.Shows("playerFrame/text_family: " + f.Name)), g.Screen);
            g.Do("click Canvas/playerWindow OnCloseButton");
            Assert.True(g.Shows("成员 <color=#0f0>1/20</color>") && g.Shows("0/1000") && g.Shows(a.Player.Name));

            g.Do("click " + Page + " OnSignButton");
            Says(g, "签到成功");
            // Signing stamps today on the account's family data and disables the sign button.
            Assert.Equal(DateTime.Today, a.FamilyData.LastSignTime.Date);
            Assert.False(W.familyFrame.button_sign.interactable);

            g.Do("click " + Page + " OnSetNoticeButton");
            g.Do("type " + Window + "/setNoticeModal/input_content 每晚八点集合");
            g.Do("click " + Window + "/setNoticeModal OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("设置公告成功") && g.Shows("每晚八点集合")));
            Assert.Equal("每晚八点集合", f.Notice);

            string set = Page + "/setFrame";
            g.Do("click " + Page + " OnSetButton");
            Assert.True(g.Shows(set + "/label1: 修改家族名字消耗 <color=#0f0>300</color> 钻石") && g.Shows(set + "/label2: 修改家族简称消耗 <color=#0f0>300</color> 钻石"), g.Screen);
            // The current name is refused as unchanged and a taken name as already existing;
            // neither refusal is charged, as the final total of 0 shows.
            g.Do("type " + set + "/input_name " + f.Name);
            g.Do("click " + set + " OnSetNameButton");
            g.Do("type " + set + "/input_name 星辰");
            g.Do("click " + set + " OnSetNameButton");
            Assert.True(g.Until(() => g.Prompted("没有改变") && g.Prompted("该名字已经存在了")));
            g.Do("type " + set + "/input_name 飞龙" + f.Tag);
            g.Do("click " + set + " OnSetNameButton");
            // The setting frame closes once a change succeeds.
            Assert.True(g.Until(() => g.Prompted("家族名字更改为 <color=#0f0>飞龙" + f.Tag) && !W.familyFrame.setFrame.gameObject.activeSelf));
            Assert.Equal("飞龙" + f.Tag, a.Player.FamilyName);
            g.Do("click " + Page + " OnSetButton");
            g.Do("type " + set + "/input_tag 晨");
            g.Do("click " + set + " OnSetTagButton");
            Says(g, "该简称已经存在了");
            // The lower-case form of the current tag is accepted as a change and takes the second
            // 300 gems.
            g.Do("type " + set + "/input_tag " + f.Tag.ToLower());
            g.Do("click " + set + " OnSetTagButton");
            Assert.True(g.Until(() => g.Prompted("家族简称更改为 <color=#0f0>" + f.Tag) && !W.familyFrame.setFrame.gameObject.activeSelf));
            // Both the client and the server gem totals reach 0.
            Assert.True(g.Until(() => GameData_Player.Instance.Player.Gem == 0 && a.Player.Gem == 0));
            g.Do("click " + Page + " OnSetButton");
            g.Do("type " + set + "/input_name 再改");
            g.Do("click " + set + " OnSetNameButton");
            // With 0 gems, a further rename is refused.
            Says(g, "你的钻石不足");
        }

        [Fact]
        public void DissolveCancelAndConfirmOnceTheCountdownHasPassed() {
            using Game g = new Game();
            Account a = Enter(g);
            Family f = Create(g, a);
            g.Do("click " + Page + " OnDissolutionButton");
            g.Do("click " + Window + "/dissolutionModal OnYesButton");
            // Starting dissolution sets a countdown time in the future, which the page shows as
            // time_dissolution.
            Assert.True(g.Until(() => g.Shows("time_dissolution: 00:0")), g.Screen);
            Assert.True(f.DissolutionTime > DateTime.Now);
            g.Do("click " + Page + " OnCancelDissolutionButton");
            g.Do("click " + Window + "/cancelDissolutionModal OnYesButton");
            // Cancelling resets the time to DateTime.MinValue on both client and server.
            Assert.True(g.Until(() => Data.GetFamily().DissolutionTime == DateTime.MinValue));
            Assert.Equal(DateTime.MinValue, f.DissolutionTime);

            g.Do("click " + Page + " OnDissolutionButton");
            g.Do("click " + Window + "/dissolutionModal OnYesButton");
            Assert.True(g.Until(() => Data.GetFamily().DissolutionTime > DateTime.MinValue));
            g.Do("click " + Page + " OnConfirmDissolution");
            g.Do("click " + Window + "/confirmDissolutionModal OnYesButton");
            // Confirming before the countdown ends is refused with the no-authority prompt key.
            Says(g, "FamilyOperateNoAuthority");
            g.Do("click " + Window + "/confirmDissolutionModal OnCloseButton");

            // Once the countdown has passed, the page offers the confirm button.
            f.DissolutionTime = DateTime.Now.AddSeconds(-1);
            Data.GetFamily().DissolutionTime = TimeMgr.Instance.ServerTime;
            // Switching tabs away and back makes the page reread the time and show the confirm
            // button.
            g.Do("click " + Window + " OnMemberToggle true");
            g.Do("click " + Window + " OnFamilyToggle true");
            Assert.True(W.familyFrame.button_confirmDissolution.activeSelf);
            g.Do("click " + Page + " OnConfirmDissolution");
            g.Do("click " + Window + "/confirmDissolutionModal OnYesButton");
            Says(g, "你的家族已经解散了");
            // The window closes and the account is left without a family.
            Assert.True(g.Until(() => !W.gameObject.activeSelf));
            Assert.Null(a.Family);
            Assert.Equal(0, a.Player.FamilyId);
        }

        [Fact]
        public void ChiefAcceptsRefusesPromotesDemotesRecruitsAndExpels() {
            using Game g = new Game();
            Account a = Enter(g);
            Family f = Create(g, a);
            using Other x = new Other(g), y = new Other(g);
            // Two others apply through the server, and the client waits until both applications
            // are in its list.
            Assert.Equal(ReturnCode.Success, x.Ask(Command.Family_Apply, (ParameterCode.Param04_Long, f.Id, false)));
            Assert.Equal(ReturnCode.Success, y.Ask(Command.Family_Apply, (ParameterCode.Param04_Long, f.Id, false)));
            Assert.True(g.Until(() => Data.GetFamilyApplyDict().Count == 2));

            g.Do("click " + Window + " OnMemberToggle true");
            g.Do("click " + Members + " OnApplyListButton");
            Assert.True(g.Until(() => g.Shows(x.Name) && g.Shows(y.Name)), g.Screen);
            // The accepted player takes the family's id, and the refused player's apply list is
            // emptied.
            Slot<FamilyApplySlot>(s => s.text_name.text == x.Name).OnAcceptButton();
            Says(g, x.Name + "</color> 加入了家族");
            Slot<FamilyApplySlot>(s => s.text_name.text == y.Name).OnRefuseButton();
            Says(g, "拒绝了该申请请求");
            Assert.Equal(f.Id, x.Account.Player.FamilyId);
            Assert.Empty(y.Account.FamilyApplies);
            g.Do("click " + Members + "/familyApplyFrame OnCloseButton");
            Assert.True(g.Until(() => g.Shows(x.Name)));

            // Pairs each operation with its expected prompt: a promotion to deputy, a refused
            // second promotion at the top, a demotion back to member, and a refused second
            // demotion at the bottom.
            string[] steps = { "OnUpPositionButton", "OnUpPositionButton", "OnDownPositionButton", "OnDownPositionButton" };
            string[] said = { "职位提升到 <color=#0f0>副族长", "已经达到可提升的最高职位了", "职位降低到 <color=#0f0>普通成员", "已经不能再降低职位了" };
            for (int i = 0; i < steps.Length; i++) {
                // The slot is clicked on every pass because the operate modal closes after each
                // action, which the wait below checks.
                Slot<FamilyMemberSlot>(s => s.text_Name.text == x.Name).OnButton();
                g.Do("click " + Operate + " " + steps[i]);
                Assert.True(g.Until(() => g.Prompted(said[i]) && !W.memberOperateModal.gameObject.activeSelf), said[i]);
            }
            Assert.Equal(FamilyPosition.Member, x.Account.FamilyMember.Position);

            // A member's chat reaches the chief's family chat list.
            Assert.Equal(ReturnCode.Success, x.Ask(Command.Family_Chat_Family, (ParameterCode.Param08_String, "大家好", false)));
            Assert.True(g.Until(() => Data.GetFamilyChatList().Any(c => c.SendName == x.Name && c.Content == "大家好")));

            g.Do("click " + Members + " OnRecruitButton");
            // 31 characters is one over the 30 limit.
            g.Do("type " + Members + "/recruitFrame/input_content " + new string('招', 31));
            g.Do("click " + Members + "/recruitFrame OnConfirmButton");
            Says(g, "输出的内容不得超过30个字符");
            // Empty content is accepted, and world chat gets a default welcome line naming the
            // family.
            g.Do("type " + Members + "/recruitFrame/input_content ");
            g.Do("click " + Members + "/recruitFrame OnConfirmButton");
            Says(g, "已发起家族成员招募");
            // Recruiting sets RecruitTime in the future, marking when the cooldown ends.
            Assert.True(f.RecruitTime > DateTime.Now);
            Assert.Contains(GameData_World.Instance.GetWorldChatList(), c => c.Content == "欢迎加入 " + f.Name + " 家族");
            g.Do("click " + Members + " OnRecruitButton");
            // During the cooldown the confirm button is not interactable, and a click is still
            // answered with the cooldown prompt.
            Assert.False(W.memberFrame.recruitFrame.btn_confirm.interactable);
            g.Do("click " + Members + "/recruitFrame OnConfirmButton");
            Says(g, "招募功能正在冷却中...");

            Slot<FamilyMemberSlot>(s => s.text_Name.text == x.Name).OnButton();
            g.Do("click " + Operate + " OnExpelButton");
            // Expelling clears the member's family id and leaves the chief as the only member.
            Says(g, "将 <color=#0f0>" + x.Name + "</color> 逐出了家族");
            Assert.Equal(0, x.Account.Player.FamilyId);
            Assert.Equal(1, Data.GetFamily().MemberCount);
        }
    }
}
