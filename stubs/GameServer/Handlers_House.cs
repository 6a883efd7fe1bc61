// Stand-in for the game server: the Item, MagicHouse and Wish heads (the houses).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddHouseHandlers() {
        }
    }
}
