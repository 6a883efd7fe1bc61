/*
 * Keeps the client's pets in an id map, together with a running pet count, a capacity sent by the
 * server and the pet book. Each pet in an add event is prepared before it is stored: its battle
 * evaluation is updated through Logic_Pet and its equipment and skill slots are rebuilt through
 * Logic_PetEquip and Logic_PetSkill. A discard event removes only ids that are present. The count
 * is kept by hand next to the map, and ClearGameData resets all of this state.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class GameData_Pet : GameDataBase {
    private static GameData_Pet _instance;

    private Dictionary<long, Pet> petDict = new Dictionary<long, Pet>();

    /// <summary>
    /// Goes up once for each pet stored and down once for each id that is actually removed, so it
    /// matches petDict.Count as long as only these handlers change the map.
    /// </summary>
    private short petCount;

    private short maxPetCount;

    public PetBook PetBook { get; private set; }

    public static GameData_Pet Instance {
        get {
            if (_instance == null) {
                _instance = new GameData_Pet();
            }
            return _instance;
        }
    }

    public GameData_Pet() {
        
    }

    public override void Init() {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.GetPetList, CmdCall_RequestPetList);
        CmdEvent.Add(Command.GetPetBook, CmdCall_GetBook);
        Event.Add(EventCode.AddPetList, EventCall_AddPetList);
        Event.Add(EventCode.DiscardPetList, EventCall_DiscardPetList);
        Event.Add(EventCode.UnlockBook, EventCall_UnlockBook);
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public Pet GetPet(long pet_id) {
        if (petDict.ContainsKey(pet_id)) {
            return petDict[pet_id];
        }
        return null;
    }

    /// <summary>
    /// Builds a new list on each call, in the dictionary's enumeration order; the list is new but
    /// the Pet objects in it are the stored ones.
    /// </summary>
    public List<Pet> GetPetList() {
        List<Pet> list = new List<Pet>();
        foreach (var pet in petDict) {
            list.Add(pet.Value);
        }
        return list;
    }

    /// <summary>
    /// Keeps only pets whose Department is in the given list, so an empty selection gives an empty
    /// result; selectDepList must not be null.
    /// </summary>
    public List<Pet> GetPetList(List<PetDepartment> selectDepList) {
        List<Pet> list = new List<Pet>();
        foreach (var pet in petDict) {
            var tmpPet = pet.Value;
            if (selectDepList.Contains(tmpPet.Department)) {
                list.Add(tmpPet);
            }
        }
        return list;
    }

    public short GetPetCount() {
        return petCount;
    }

    public short GetMaxPetCount() {
        return maxPetCount;
    }

    private void CmdCall_RequestPetList(OperationResponse operationResponse) {
        // The capacity is read without checking the return code.
        maxPetCount = operationResponse.Parameters.GetParameters<short>(ParameterCode.Count);
    }

    private void CmdCall_GetBook(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed) {
            PetBook = operationResponse.Parameters.GetParameters<PetBook>(ParameterCode.Base,true);
            // Init is called on each newly received book before any UnlockBook event adds to it.
            PetBook.Init();
        }
    }

    private void EventCall_AddPetList(EventData eventData) {
        List<Pet> petList = eventData.Parameters.GetParameters<List<Pet>>(ParameterCode.PetList, true);
        // The notice flag travels under ParameterCode.ReturnCode; when it is true, one get-pet
        // message is shown for each pet added.
        bool isNotice = eventData.Parameters.GetParameters<bool>(ParameterCode.ReturnCode);
        for (int i = 0; i < petList.Count; i++) {
            Pet pet = petList[i];
            // The received equipment and skill values are replaced by whatever the creators
            // return, so stored pets carry those objects, not the raw data.
            Logic_Pet.Instance.UpdatePetBattleEvaluate(pet);
            pet.Ring = Logic_PetEquip.Instance.CreatePetEquip(pet.Ring);
            pet.Necklace = Logic_PetEquip.Instance.CreatePetEquip(pet.Necklace);
            pet.Talisman = Logic_PetEquip.Instance.CreatePetEquip(pet.Talisman);
            pet.Earrings = Logic_PetEquip.Instance.CreatePetEquip(pet.Earrings);
            pet.MagicBead = Logic_PetEquip.Instance.CreatePetEquip(pet.MagicBead);
            pet.Alchemy = Logic_PetEquip.Instance.CreatePetEquip(pet.Alchemy);

            pet.Skill_1 = Logic_PetSkill.Instance.CreateSkill(pet.Skill_1);
            pet.Skill_2 = Logic_PetSkill.Instance.CreateSkill(pet.Skill_2);
            pet.Skill_3 = Logic_PetSkill.Instance.CreateSkill(pet.Skill_3);
            pet.Skill_4 = Logic_PetSkill.Instance.CreateSkill(pet.Skill_4);

            // Add throws on an id already held; pets earlier in the same list have by then been
            // stored and counted.
            petDict.Add(pet.Id, pet);
            petCount++;

            if (isNotice) {
                Prompt.Instance.ShowGetPetMessage(pet.Race);
            }
        }
    }

    private void EventCall_DiscardPetList(EventData eventData) {
        List<long> petIdList = eventData.Parameters.GetParameters<List<long>>(ParameterCode.PetList);
        for (int i = 0; i < petIdList.Count; i++) {
            // Ids that are not held are skipped, so petCount is not lowered for them.
            if (petDict.ContainsKey(petIdList[i])) {
                petCount--;
                petDict.Remove(petIdList[i]);
            }
        }
    }

    private void EventCall_UnlockBook(EventData eventData) {
        int petBookId = eventData.Parameters.GetParameters<int>(ParameterCode.PetBookId);
        // PetBook is null until a successful GetPetBook response, so an unlock before that throws.
        PetBook.Add(petBookId);
    }

    protected override void ClearData(object data) {
        petCount = 0;
        maxPetCount = 0;
        petDict.Clear();
        PetBook = null;
    }

}
