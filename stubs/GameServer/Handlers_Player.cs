// Stand-in for the game server: the Player, Activity, Vip and Recharge heads (player window, settings, sign-in, rewards, ads, VIP).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddPlayerHandlers() {
        }
    }
}
