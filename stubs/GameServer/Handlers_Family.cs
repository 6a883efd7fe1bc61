// Stand-in for the game server: the Family head (families).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddFamilyHandlers() {
        }
    }
}
