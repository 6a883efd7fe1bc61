// Stand-in for the game server: the Pet head (pets, equipment, skills, the pet book).
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    public partial class GameServer {
        void AddPetHandlers() {
        }
    }
}
