/*
 * Drives the client through its start-up path: boot, server selection, connection, registration,
 * login, character creation and entering the game. Each test creates a Game in a using block,
 * boots or connects it, then sends text commands through Do, such as "click <path> <method>
 * [arg]", "type <path> <text>" or "toggle <path> on". Until polls a condition, with an optional
 * bound as its second argument, while Shows and Prompted check on-screen text and prompts. Tests
 * reach the server through g.Server to read accounts, seed them or change the version, and a
 * changed version is put back in a finally block.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Module_Lib.Define;
using Xunit;

namespace Tests {
    // The way in: boot, server list, connect, register, log in, create a character, enter the game.
    public class StartTests {
        /// <summary>
        /// Binding to port 0 lets the operating system pick a free port. Stopping the listener at
        /// once leaves an address where nothing is listening, so any connection to it fails.
        /// </summary>
        static string DeadAddress() {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "127.0.0.1:" + port;
        }

        [Fact]
        public void BootLoadsTablesServerListNoticeAndLinkAndShowsTheNoticeOnce() {
            // Both Game instances share these prefs, so the second boot sees what the first one
            // saved and does not show the notice again.
            string prefs = Game.NewPrefs();
            using (Game g = new Game(prefs: prefs)) {
                g.Boot();
                Assert.Equal(2, GameData_Whole.Instance.GetServerInfoList().Count);
                Assert.NotEmpty(GameData_Whole.Instance.GetDownloadURL_Android());
                Assert.True(LocalData_Player.Instance.GetPlayerUpLvExp(1) > 0);
                Assert.True(UIMgr.Instance.modal_Notice.gameObject.activeSelf);
                // The first line of the notice text must be on screen.
                Assert.True(g.Shows(GameData_Whole.Instance.GetNotice().Split('\n')[0]));
            }
            using (Game g = new Game(prefs: prefs)) {
                g.Boot();
                Assert.False(UIMgr.Instance.modal_Notice.gameObject.activeSelf);
            }
        }

        [Fact]
        public void BootWithoutTheWebServerSaysSo() {
            using Game g = new Game(http: DeadAddress());
            Assert.True(g.Until(() => UIMgr.Instance.modal_Disconnect.gameObject.activeSelf));
            Assert.True(g.Shows("请检查网络是否已经连接。"));
        }

        [Fact]
        public void PickingAServerUnderMaintenanceIsRefused() {
            using Game g = new Game();
            g.Boot();
            Assert.True(g.Shows("本地一区"));
            // Clicking the current server slot opens the selection frame.
            g.Do("click Canvas/titlePanel/operationFrame/curSelectServerSlot OnButton");
            Assert.True(g.Until(() => UIMgr.Instance.titlePanel.selectServerFrame.gameObject.activeSelf));
            Assert.True(UIMgr.Instance.titlePanel.selectServerFrame.toggleList[1].gameObject.activeSelf); // the first area's toggle
            // The area toggle is passed "true" as its argument.
            g.Do("click Canvas/titlePanel/selectServerFrame OnArea1Toggle true");
            // Clicking the cloned slot picks that server and closes the frame. That server is
            // under maintenance, so pressing the Into button must give the maintenance prompt
            // instead of connecting.
            g.Do("click Canvas/titlePanel/selectServerFrame/container/slotPrefab(Clone) OnButton");
            Assert.True(g.Until(() => !UIMgr.Instance.titlePanel.selectServerFrame.gameObject.activeSelf));
            Assert.Equal(ServerStateType.Maintenanced, UIMgr.Instance.titlePanel.operationFrame.curSelectServerSlot.serverInfo.StateType);
            g.Do("click Canvas/titlePanel/operationFrame OnIntoButton");
            Assert.True(g.Until(() => g.Prompted("当前服务器处于维护状态，请稍后再进入")));
        }

        [Fact]
        public void ConnectingChecksTheVersionAndTellsAnUnreachableServer() {
            using (Game g = new Game()) {
                // Connect takes the client through boot and connection, and success shows the
                // connected prompt.
                g.Connect();
                Assert.True(g.Prompted("连接服务器成功"));
            }
            using (Game g = new Game()) {
                // A mismatched server version must open the download frame. The failure prompt
                // must not appear within the short bound of 1.
                g.Server.Version = "9.9.9";
                try {
                    g.Boot();
                    g.Do("click Canvas/titlePanel/operationFrame OnIntoButton");
                    Assert.True(g.Until(() => UIMgr.Instance.titlePanel.downloadFrame.gameObject.activeSelf));
                    Assert.False(g.Until(() => g.Prompted("连接服务器失败！"), 1));
                } finally {
                    // The version is put back even if an assertion throws, so the server ends the
                    // test in its usual state.
                    g.Server.Version = "1.2.9";
                }
            }
            using (Game g = new Game()) {
                g.Boot();
                // Pointing the selected server at the dead address makes the connection attempt
                // fail and show the failure prompt.
                UIMgr.Instance.titlePanel.operationFrame.curSelectServerSlot.serverInfo.Address = DeadAddress();
                g.Do("click Canvas/titlePanel/operationFrame OnIntoButton");
                Assert.True(g.Until(() => g.Prompted("连接服务器失败！")));
            }
        }

        [Fact]
        public void RegisteringChecksEachRuleAndATakenName() {
            using Game g = new Game();
            g.Connect();
            g.Do("click Canvas/loginPanel OnRegisterButton");
            (string user, string pass, string confirm, string message)[] cases = {
                ("abc", "pass1234", "pass1234", "输入的账号长度需要在4~16个字符间"),
                ("ab_cd", "pass1234", "pass1234", "账号不能包含除字母数字外的其他字符"),
                ("abcd", "abc", "abc", "输入的密码长度需要在4~16个字符间"),
                ("abcd", "pass1234", "pass9999", "两次输入的密码不一致！"),
                ("seeduser", "pass1234", "pass1234", "该用户名已被占用了"),
            };
            // Each case reuses the same register form and waits for its own message. The last case
            // uses the existing "seeduser" account, so it hits the taken-name check.
            foreach (var c in cases) {
                g.Do("type Canvas/loginPanel/input_Register_Username " + c.user);
                g.Do("type Canvas/loginPanel/input_Register_Password " + c.pass);
                g.Do("type Canvas/loginPanel/input_Register_ConfirmPassword " + c.confirm);
                g.Do("click Canvas/loginPanel OnConfirmRegisterButton");
                Assert.True(g.Until(() => g.Prompted(c.message)), c.message);
            }
            // Every case was rejected, so "abcd" must never have become an account.
            Assert.False(g.Server.Accounts.ContainsKey("abcd"));
        }

        [Fact]
        public void LoggingInTellsAWrongPasswordAndGoesIntoTheGameWithACharacter() {
            using Game g = new Game();
            g.Connect();
            // The wrong password is refused first. The right one then opens the main panel, and
            // the level and gem figures come from the seeded account.
            g.Login("seeduser", "wrong123");
            Assert.True(g.Until(() => g.Prompted("用户名或密码不正确")));
            g.Login("seeduser", "seed1234");
            Assert.True(g.Until(() => UIMgr.Instance.gameMainPanel.gameObject.activeSelf));
            Assert.True(g.Prompted("进入游戏"));
            Assert.True(g.Shows("Lv.12"));
            Assert.True(g.Shows("880"));
            Assert.Equal("阿星", GameData_Player.Instance.Player.Name);
        }

        [Fact]
        public void CreatingACharacterChecksTheNameRuleAndATakenName() {
            using Game g = new Game();
            g.Connect();
            // NewName gives an unused username, so registration succeeds and the new account has
            // no character yet.
            string user = Game.NewName();
            g.Do("click Canvas/loginPanel OnRegisterButton");
            g.Do("type Canvas/loginPanel/input_Register_Username " + user);
            g.Do("type Canvas/loginPanel/input_Register_Password pass1234");
            g.Do("type Canvas/loginPanel/input_Register_ConfirmPassword pass1234");
            g.Do("click Canvas/loginPanel OnConfirmRegisterButton");
            Assert.True(g.Until(() => g.Prompted("注册成功")));
            g.Login(user, "pass1234");
            Assert.True(g.Until(() => UIMgr.Instance.createPlayerPanel.gameObject.activeSelf));
            Assert.True(g.Prompted("创建角色"));
            g.Do("click Canvas/createPlayerPanel/playerSlotList0 OnToggle true");
            g.Do("click Canvas/createPlayerPanel OnSelectButton");
            // A one-character name breaks the 2 to 6 rule.
            g.Do("type Canvas/modal_Input/input 阿");
            g.Do("click Canvas/modal_Input OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("输入的角色名长度需要在2~6个字符之间")));
            // The bounded wait with a condition that is never true lets the UI settle before
            // checking that the input modal is still open after the rejection.
            g.Until(() => false, 1);
            Assert.True(UIMgr.Instance.modal_Input.gameObject.activeSelf);
            // This name is already taken by the seeded character, so no character may be created
            // for the account.
            g.Do("type Canvas/modal_Input/input 阿星");
            g.Do("click Canvas/modal_Input OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("该角色名已被占用了！")));
            Assert.Null(g.Server.Accounts[user].Player);
        }

        [Fact]
        public void TheSixthSlotCreatesTheSixthCharacter() {
            using Game g = new Game();
            string user = Game.NewName();
            // The account is written into the server's accounts directly, so registration is
            // skipped.
            g.Server.Accounts[user] = new GameServerStandIn.Account { Username = user, Password = "pass1234" };
            g.Connect();
            g.Login(user, "pass1234");
            Assert.True(g.Until(() => UIMgr.Instance.createPlayerPanel.gameObject.activeSelf));
            g.Do("toggle Canvas/createPlayerPanel/playerSlotList5 on");
            // If the slot's name never appears, the screen text is used as the failure message.
            Assert.True(g.Until(() => g.Shows("伊卡西斯")), g.Screen);
            g.Do("click Canvas/createPlayerPanel OnSelectButton");
            g.Do("type Canvas/modal_Input/input 伊卡西斯");
            g.Do("click Canvas/modal_Input OnConfirmButton");
            // The sixth slot is index 5, and the created character's Skin is expected to equal
            // that index.
            Assert.True(g.Until(() => g.Server.Accounts[user].Player?.Skin == 5));
        }

        [Fact]
        public void EnteringTheGameBringsTheBaseDataToTheMainScreen() {
            using Game g = new Game();
            // EnterGame returns the username of the new account, so its server-side data can be
            // compared with what the client shows.
            string user = g.EnterGame();
            Assert.Equal(1, GameData_Player.Instance.Player.Lv);
            Assert.Equal(g.Server.Accounts[user].Player.Name, GameData_Player.Instance.Player.Name);
            Assert.True(g.Shows("Lv.1"));
            Assert.True(g.Shows(g.Server.Accounts[user].Player.Gem.ToString()));
            Assert.NotNull(GameData_Activity.Instance.ActivityPlayerWholeData);
        }
    }
}
