// Stand-in for the game server: the Friends and World heads (friends and chat).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddFriendsHandlers() {
        }
    }
}
