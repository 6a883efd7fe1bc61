// Stand-in for the game server: the PVE head (explore, battles, the pub, the world boss).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddPveHandlers() {
        }
    }
}
