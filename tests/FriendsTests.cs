/*
 * Covers friends and chat through the friends and chat windows, with Other clients playing the
 * remote players by sending raw commands through Ask or messages through Say. Befriend and
 * OpenChat chain the request-and-accept flow and the list-to-dialogue flow that several tests
 * start from. Row, Asker and Dialogue find live slots by their shown name. Server Account lists
 * such as FriendIds, ApplyIds, BlacklistIds and Dialogues are sometimes edited directly to set up
 * a case before the UI acts, and are read afterwards to check the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Module_Lib;
using Module_Lib.Define;
using Xunit;

namespace Tests {
    // Friends and chat: the list, looking up, asking, accepting, refusing, the blacklist, removing, private, world and system chat.
    public class FriendsTests {
        /// <summary>
        /// Class-wide counter for the hand-built offline accounts, giving each a new id and name;
        /// it is never reset.
        /// </summary>
        static int offline;
        /// <summary>
        /// Said ends with a text label prefix, so a shown message is matched as Said followed by
        /// its text.
        /// </summary>
        const string Window = "Canvas/friendsWindow", Add = Window + "/addFriendsFrame", Chat = "Canvas/chatWindow/friendsChatFrame",
            Said = Chat + "/friendsChatSlotContainer/friendsChatSlotPrefab(Clone)/text_content: ";

        /// <summary>
        /// All prompts joined by bars, used as assert messages.
        /// </summary>
        static string Prompts { get { return string.Join(" | ", Host.Program.prompts); } }

        static void Open(Game g) { g.Do("click Canvas/gameMainPanel OnFriendsButton"); }

        static Account Enter(Game g) { return g.Server.Accounts[g.EnterGame()]; }

        /// <summary>
        /// Each lookup takes the first slot whose shown name matches exactly; First throws when
        /// none is on screen.
        /// </summary>
        static FriendsSlot Row(string name) { return UnityEngine.Object.FindObjectsOfType<FriendsSlot>().First(s => s.text_name.text == name); }
        static FriendsApplySlot Asker(string name) { return UnityEngine.Object.FindObjectsOfType<FriendsApplySlot>().First(s => s.text_name.text == name); }
        static FriendsDialogueSlot Dialogue(string name) { return UnityEngine.Object.FindObjectsOfType<FriendsDialogueSlot>().First(s => s.text_name.text == name); }

        static bool Active(RedPoint p) { return p.gameObject.activeSelf; }

        // The other player asks, this one accepts in the request list.
        static void Befriend(Game g, Account a, Other o) {
            Assert.Equal(ReturnCode.Success, o.Ask(Command.Friends_Apply, a.Player.Id));
            // Waits for the request to reach the client list before opening that list.
            Assert.True(g.Until(() => GameData_Friends.Instance.GetFriendsApplyList().Count > 0));
            g.Do("click " + Window + " OnApplyButton");
            Assert.True(g.Until(() => g.Shows(o.Name)), g.Screen);
            Asker(o.Name).OnAcceptButton();
            Assert.True(g.Until(() => g.Prompted("添加好友 <color=#ff0>" + o.Name)));
            // The apply frame is closed so the friends list is in front afterwards.
            g.Do("click " + Window + "/applyFrame OnCloseButton");
        }

        // From the friends list to a dialogue with the friend.
        static void OpenChat(Game g, Other o) {
            Open(g);
            Assert.True(g.Until(() => g.Shows(o.Name)), g.Screen);
            Row(o.Name).OnButton();
            g.Do("click Canvas/modal_FriendsOperate OnChatButton");
            // Waits until both the chat window and the dialogue list are on screen.
            Assert.True(g.Until(() => UIMgr.Instance.chatWindow.gameObject.activeSelf && g.Shows(Chat + "/friendsDialogueSlotContainer")), g.Screen);
        }

        // A friend who comes online then leaves (the list and notices) and one who has been away two hours.
        [Fact]
        public void ListShowsOnlineAndOfflineFriends() {
            using Game g = new Game();
            Account a = Enter(g);
            using Other on = new Other(g);
            // An account that never connects, added to Accounts with its id at 990000 plus the
            // counter and OfflineTime 2.5 hours back; its row later shows 2 hours, with the part
            // hour dropped.
            Account off = new Account { Username = Game.NewName(), Player = new Player { Id = 990000 + offline++, Name = "远行者" + offline },
                Friends = new FriendsContainer { MaxCount = 50 }, OfflineTime = DateTime.Now.AddHours(-2.5) };
            g.Server.Accounts[off.Username] = off;
            // Friendship is written on both accounts directly, skipping the request flow.
            foreach (Account f in new[] { on.Account, off }) {
                a.FriendIds.Add(f.Player.Id);
                f.FriendIds.Add(a.Player.Id);
            }
            Open(g);
            Assert.True(g.Until(() => g.Shows(on.Name) && g.Shows(off.Player.Name)), g.Screen);
            // The online client asks for its friend list, after which the came-online prompt for
            // it is awaited.
            on.Ask(Command.Friends_GetFriendsList);
            Assert.True(g.Until(() => g.Prompted("你的好友 <color=#0f0>" + on.Name + "</color> 上线了")));
            Assert.Equal("<color=#0f0>在线</color>", Row(on.Name).text_OfflineTime.text);
            Assert.Equal("<color=#d2d2d2>2小时前</color>", Row(off.Player.Name).text_OfflineTime.text);
            // Disposing the other client disconnects it; its row then shows an age in seconds.
            on.Dispose();
            Assert.True(g.Until(() => g.Prompted("你的好友 <color=#0f0>" + on.Name + "</color> 下线了")));
            Assert.EndsWith("秒前</color>", Row(on.Name).text_OfflineTime.text);
        }

        // Two requests: the red points; one withdrawn at the server cannot be accepted, the other is refused.
        [Fact]
        public void RequestsShowRedPointsThenWithdrawnAndRefused() {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g), gone = new Other(g);
            Assert.Equal(ReturnCode.Success, o.Ask(Command.Friends_Apply, a.Player.Id));
            Assert.Equal(ReturnCode.Success, gone.Ask(Command.Friends_Apply, a.Player.Id));
            Assert.True(g.Until(() => Active(UIMgr.Instance.gameMainPanel.redPoint_Friends)));
            Open(g);
            Assert.True(g.Until(() => Active(UIMgr.Instance.friendsWindow.redPoint_Apply)));
            g.Do("click " + Window + " OnApplyButton");
            Assert.True(g.Until(() => g.Shows(o.Name) && g.Shows(gone.Name)), g.Screen);
            // The request is withdrawn on the server only, so the client still shows its row, and
            // accepting it gets the no-such-request prompt.
            a.ApplyIds.Remove(gone.Id);
            Asker(gone.Name).OnAcceptButton();
            Assert.True(g.Until(() => g.Prompted("不存在该好友申请")));
            Asker(o.Name).OnRefuseButton();
            // Refusing removes the row; both the apply and the friend id lists end empty.
            Assert.True(g.Until(() => !g.Shows(o.Name)), g.Screen);
            Assert.Empty(a.ApplyIds);
            Assert.Empty(a.FriendIds);
        }

        [Fact]
        public void RefusingTheLastRequestPutsOutTheMainRedPoint() {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g);
            Assert.Equal(ReturnCode.Success, o.Ask(Command.Friends_Apply, a.Player.Id));
            Assert.True(g.Until(() => Active(UIMgr.Instance.gameMainPanel.redPoint_Friends)));
            Open(g);
            g.Do("click " + Window + " OnApplyButton");
            Assert.True(g.Until(() => g.Shows(o.Name)), g.Screen);
            Asker(o.Name).OnRefuseButton();
            // Closing the window after refusing the only request lets the main red point go out.
            g.Do("click " + Window + " OnCloseButton");
            Assert.True(g.Until(() => !Active(UIMgr.Instance.gameMainPanel.redPoint_Friends)));
        }

        [Theory]
        [InlineData("", "输入要查找的玩家ID")]
        [InlineData("self", "不能输入自己的ID")]
        [InlineData("99999999", "没有找到角色信息")]
        public void LookUpChecksTheId(string id, string message) {
            using Game g = new Game();
            Account a = Enter(g);
            Open(g);
            g.Do("click " + Window + " OnAddButton");
            // The "self" row is replaced by the player's own id before it is typed.
            g.Do("type " + Add + "/input_id " + (id == "self" ? a.Player.Id.ToString() : id));
            g.Do("click " + Add + " OnQueryButton");
            Assert.True(g.Until(() => g.Prompted(message)), Prompts);
        }

        // Looks the other player up and asks; the server's answer shows as its message.
        [Theory]
        [InlineData("", "成功向对方申请好友请求")]
        [InlineData("asked", "你已经在对方的申请列表中了")]
        [InlineData("mine", "对方在你的黑名单中，不能添加为好友")]
        [InlineData("theirs", "对方拒绝添加你为好友")]
        [InlineData("friends", "对方已经在你的好友列表中了")]
        public void AskToBeFriends(string before, string message) {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g);
            if (before == "asked") o.Account.ApplyIds.Add(a.Player.Id);
            if (before == "mine") a.BlacklistIds.Add(o.Id);
            if (before == "theirs") o.Account.BlacklistIds.Add(a.Player.Id);
            if (before == "friends") a.FriendIds.Add(o.Id);
            Open(g);
            g.Do("click " + Window + " OnAddButton");
            g.Do("type " + Add + "/input_id " + o.Id);
            g.Do("click " + Add + " OnQueryButton");
            // The lookup shows the other player's name and level 1 before the add button is
            // pressed.
            Assert.True(g.Until(() => g.Shows(Add + "/text_name: " + o.Name) && g.Shows(Add + "/text_lv: 1级")), g.Screen);
            g.Do("click " + Add + " OnAddFriendsButton");
            Assert.True(g.Until(() => g.Prompted(message)), Prompts);
            Assert.True(g.Until(() => !UIMgr.Instance.friendsWindow.addFriendsFrame.gameObject.activeSelf));
            // The other's apply list holds this player once after a fresh request or a repeated
            // one, so a repeat adds no duplicate; the refused cases leave none.
            Assert.Equal(before == "" || before == "asked" ? 1 : 0, o.Account.ApplyIds.Count(id => id == a.Player.Id));
        }

        [Fact]
        public void BlacklistAddThenRemove() {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g);
            Open(g);
            // The first pass adds the player to the blacklist; the second is refused as already
            // listed.
            for (int i = 0; i < 2; i++) {
                g.Do("click " + Window + " OnAddButton");
                g.Do("type " + Add + "/input_id " + o.Id);
                g.Do("click " + Add + " OnQueryButton");
                // The info panel holding the button opens on the reply; the name text may be the last look-up's.
                Assert.True(g.Until(() => g.Shows(o.Name) && UIMgr.Instance.friendsWindow.addFriendsFrame.infoFrame.activeSelf), g.Screen);
                g.Do("click " + Add + " OnAddBlacklistButton");
                Assert.True(g.Until(() => g.Prompted(i == 0 ? "添加成功" : "已经在你的黑名单中了")), Prompts);
            }
            // The blacklist holds the other id exactly once.
            Assert.Equal(new[] { o.Id }, a.BlacklistIds);
            g.Do("click " + Window + "/addFriendsFrame OnCloseButton");
            g.Do("click " + Window + " OnBlacklistButton");
            // The blacklist header counts against a cap of 30.
            Assert.True(g.Until(() => g.Shows("黑名单列表 <color=#0f0>(1/30)") && g.Shows(o.Name)), g.Screen);
            UnityEngine.Object.FindObjectsOfType<FriendsBlacklistSlot>().First(s => s.text_name.text == o.Name).OnRemoveButton();
            Assert.True(g.Until(() => g.Prompted("移除成功") && g.Shows("黑名单列表 <color=#0f0>(0/30)")), g.Screen);
            Assert.Empty(a.BlacklistIds);
        }

        // A friend's row: blacklist, then remove; the friend hears of the removal.
        [Fact]
        public void BlacklistAndRemoveAFriend() {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g);
            Open(g);
            Befriend(g, a, o);
            // The friend list counts against a cap of 50.
            Assert.True(g.Until(() => g.Shows("好友列表 <color=#0f0>(1/50)")), g.Screen);
            Row(o.Name).OnButton();
            g.Do("click Canvas/modal_FriendsOperate OnBlacklistButton");
            // Blacklisting from a row first asks for confirmation by name.
            Assert.True(g.Shows("是否要将 <color=#ff0>" + o.Name + "</color> 加入黑名单？"), g.Screen);
            g.Do("click Canvas/modal_FriendsOperate/addBlacklistConfirmFrame OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("添加成功")));
            Assert.Contains(o.Id, a.BlacklistIds);
            // The operate modal must close before the row is clicked again.
            Assert.True(g.Until(() => !UIMgr.Instance.modal_FriendsOperate.gameObject.activeSelf));
            Row(o.Name).OnButton();
            g.Do("click Canvas/modal_FriendsOperate OnRemoveButton");
            g.Do("click Canvas/modal_FriendsOperate/removeConfirmFrame OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("删除好友 <color=#ff0>" + o.Name) && g.Shows("好友列表 <color=#0f0>(0/50)")), g.Screen);
            Assert.Empty(a.FriendIds);
            // Removal clears the id on both accounts.
            Assert.Empty(o.Account.FriendIds);
        }

        // A dialogue: start it and send; an answer while reading; another friend's first message (a new, unread dialogue); close one.
        [Fact]
        public void PrivateChat() {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g), o2 = new Other(g);
            Open(g);
            Befriend(g, a, o);
            OpenChat(g, o);
            // Opening the chat adds a dialogue on the server account, keyed by the friend's id.
            Assert.True(a.Dialogues.ContainsKey(o.Id));
            g.Do("type " + Chat + "/input_content 你好");
            g.Do("click " + Chat + " OnSendButton");
            Assert.True(g.Until(() => g.Shows(Said + "你好")), g.Screen);
            // The sent line counts as one unread on the friend's side.
            Assert.Equal(1, o.Account.Dialogues[a.Player.Id].Unread);

            Assert.Equal(ReturnCode.Success, o.Say(a, "收到"));
            // A reply while this dialogue is open shows at once and is counted read; it also shows
            // on the main banner under the friend label.
            Assert.True(g.Until(() => g.Shows(Said + "收到") && a.Dialogues[o.Id].Unread == 0), g.Screen);
            Assert.True(g.Until(() => g.Shows("simpleChatFrame/text_content: <color=#ff0>[好友]" + o.Name + "：</color>收到")), g.Screen);

            // Friendship with the second player is set on both accounts directly.
            a.FriendIds.Add(o2.Id);
            o2.Account.FriendIds.Add(a.Player.Id);
            Assert.Equal(ReturnCode.Success, o2.Say(a, "在吗"));
            // A message from a friend with no open dialogue lights the chat red point and adds a
            // dialogue row with its own red point, but the text is not shown until that row is
            // selected.
            Assert.True(g.Until(() => Active(UIMgr.Instance.gameMainPanel.redPoint_Chat) && g.Shows(o2.Name)), g.Screen);
            FriendsDialogueSlot slot = Dialogue(o2.Name);
            Assert.True(Active(slot.redPoint));
            Assert.False(g.Shows(Said + "在吗"));
            slot.OnToggle(true);
            // Selecting the dialogue marks it read, puts out both red points and shows the
            // message.
            Assert.True(g.Until(() => a.Dialogues[o2.Id].Unread == 0 && !Active(UIMgr.Instance.gameMainPanel.redPoint_Chat)
                && g.Shows(Said + "在吗")), g.Screen);
            Assert.False(Active(Dialogue(o2.Name).redPoint));

            Dialogue(o.Name).OnCloseButton();
            // Closing a dialogue removes it from this account only; the friend keeps theirs.
            Assert.True(g.Until(() => !a.Dialogues.ContainsKey(o.Id) && !g.Shows("text_name: " + o.Name)), g.Screen);
            Assert.True(o.Account.Dialogues.ContainsKey(a.Player.Id));
        }

        // The chat rule and a dialogue with someone who is no longer a friend.
        [Theory]
        [InlineData("", "消息长度需要在1~30个字符间")]
        [InlineData("31", "消息长度需要在1~30个字符间")]
        [InlineData("a<b", "消息内容含有特殊字符")]
        [InlineData("removed", "不是你的好友，请先加对方为好友")]
        public void PrivateChatChecksText(string text, string message) {
            using Game g = new Game();
            Account a = Enter(g);
            using Other o = new Other(g);
            Open(g);
            Befriend(g, a, o);
            OpenChat(g, o);
            // The other player removes this one first, and the test waits for the client list to
            // drop them, so the send fails on the friendship check, not on the text rule.
            if (text == "removed") {
                Assert.Equal(ReturnCode.Success, o.Ask(Command.Friends_RemoveFriends, a.Player.Id));
                Assert.True(g.Until(() => GameData_Friends.Instance.GetFriends(o.Id) == null));
            }
            // "31" becomes 31 characters, one past the 30 limit; "a<b" trips the special-character
            // check.
            g.Do("type " + Chat + "/input_content " + (text == "removed" ? "你好" : text == "31" ? new string('字', 31) : text));
            g.Do("click " + Chat + " OnSendButton");
            Assert.True(g.Until(() => g.Prompted(message)), Prompts);
            // A rejected message is not stored in the dialogue.
            Assert.Empty(a.Dialogues[o.Id].FriendsChatList);
        }

        // World chat (a player's) and system chat (the server's) both show on the main screen's banner.
        [Theory]
        [InlineData(false, "大家好")]
        [InlineData(true, "服务器将在十分钟后维护")]
        public void WorldAndSystemChatBanner(bool system, string text) {
            using Game g = new Game();
            Account a = Enter(g);
            // System chat is sent by the server, world chat by this client through Cmd_World.
            if (system) g.Server.SystemChat(text);
            else Cmd_World.WorldChat(text);
            // System lines show under the system sender name, world lines under the player's name.
            string from = system ? "系统" : a.Player.Name;
            Assert.True(g.Until(() => g.Shows("simpleChatFrame/text_content: <color=#0f0>[世界]" + from + "：</color>" + text)), g.Screen);
            // The banner hides again within the 5-second wait.
            Assert.True(g.Until(() => !UIMgr.Instance.simpleChatFrame.gameObject.activeSelf, 5));
            Assert.Contains(GameData_World.Instance.GetWorldChatList(), c => c.Content == text);
        }

        // A second line 2.6 s after the first comes during the banner's fade-out and still shows.
        [Fact]
        public void BannerShowsALineThatComesDuringTheFadeOut() {
            using Game g = new Game();
            Enter(g);
            string banner = "simpleChatFrame/text_content: <color=#0f0>[世界]系统：</color>";
            g.Server.SystemChat("第一条");
            Assert.True(g.Until(() => g.Shows(banner + "第一条")), g.Screen);
            // A condition that is never true makes Until simply wait 2.6 seconds; its result is
            // ignored.
            g.Until(() => false, 2.6f);
            g.Server.SystemChat("第二条");
            Assert.True(g.Until(() => g.Shows(banner + "第二条")), g.Screen);
        }
    }
}
