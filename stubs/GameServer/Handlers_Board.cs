// Stand-in for the game server: the Rank, Task, Mail and Adviser heads (rankings, tasks, mail, the guide).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddBoardHandlers() {
        }
    }
}
