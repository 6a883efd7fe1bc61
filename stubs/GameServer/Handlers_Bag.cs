// Stand-in for the game server: the Knapsack and Shop heads (bag and market).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddBagHandlers() {
        }
    }
}
