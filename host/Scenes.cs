// The start: builds the two scenes the scripts look up, as the Unity scene files would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host {
    public static class Scenes {
        // The game server stand-in's web address ("127.0.0.1:port"); no run uses the addresses written in the code.
        public static string httpAddress;

        // Where the tables are read and the player's preferences kept.
        public static void Setup(string prefsPath) {
            Resources.rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            PlayerPrefs.filePath = prefsPath;
            SceneManager.sceneBuilder = Build;
            PlayerLoop.designed = Designed;
        }

        // What the scene files hold beyond the fields: numbers that roll from the text they show start at 0, a slot's
        // toggle calls the OnToggle of the script beside it, a countdown shows on its own object, a sign-in day's mask
        // starts hidden, the pub has three wanted slots, the house, chat, family, player, settings, ranking and pet info
        // windows open on their first tab, the task window's toggle shows the daily tasks, the character panel has a slot
        // (with its index) and a head for each of the eight characters (LocalData_Player), the explore map has a page of
        // seven stages, the pet lists' department toggles start on and redraw their list, a battle result's win and
        // fail frames start hidden, a script's input field calls its OnInputChange, and the settings window's title
        // label, in Chinese in the scene, has its English word for the language switch.
        static void Designed(MonoBehaviour mb) {
            if (mb is CountDownCtl countDown) countDown.text_ui = countDown.gameObject.AddComponent<Text>();
            if (mb is SignSlot sign) sign.activeMask.gameObject.SetActive(false);
            if (mb is PubHouseWindow pub) Keep(pub.slotList, 3);
            if (mb is PetHouseWindow petHouse) petHouse.petReductionFrame.Show();
            if (mb is EquipHouseWindow equipHouse) equipHouse.strengthenFrame.Show();
            if (mb is ChatWindow chat) chat.friendsChatFrame.Show();
            if (mb is FamilyWindow family) family.familyFrame.Show();
            if (mb is TaskWindow task) task.toggle.onValueChanged.AddListener(task.OnDayToggle);
            if (mb is PlayerWindow player) player.playerFrame.Show();
            if (mb is RankingWindow ranking) ranking.playerLvFrame.Show();
            if (mb is PetInfoWindow petInfo) petInfo.baseFrame.Show();
            if (mb is CreatePlayerPanel create) {
                Keep(create.playerSlotList, 8);
                Keep(create.maxHeadList, 8);
                for (int i = 0; i < 8; i++) create.playerSlotList[i].index = i;
            }
            if (mb is ExploreWindow explore) Keep(explore.exploreIconSlot, 7);
            if (mb is PetWindow pets) Departments(pets.OnToggle, pets.toggle_Ocean, pets.toggle_Land, pets.toggle_Forest, pets.toggle_Light, pets.toggle_Dark);
            if (mb is Modal_SelectPet select) Departments(select.OnToggle, select.toggle_Ocean, select.toggle_Land, select.toggle_Forest, select.toggle_Light, select.toggle_Dark);
            if (mb is Modal_BattleResult battleResult) foreach (GameObject frame in new[] { battleResult.rect_winFrame, battleResult.rect_failFrame }) frame.SetActive(false);
            if (mb is SetWindow set) {
                set.gameFrame.Show();
                Text title = Child(set.gameObject, "text_title").AddComponent<Text>();
                title.text = "设置";
                title.gameObject.AddComponent<TextLanguage>().english = "Settings";
            }
            // The pet's skill list and its level-up frame are siblings that know each other.
            if (mb is PIW_SkillFrame skills) {
                skills.skillUpFrame.transform.SetParent(skills.transform.parent);
                skills.skillUpFrame.skillFrame = skills;
                foreach (PIW_PetSkillFrame row in skills.petSkillFrameList) {
                    row.skillFrame = skills;
                    row.skillUpFrame = skills.skillUpFrame;
                }
            }
            if (mb is GoldFrame gold) gold.text_jin.text = gold.text_yin.text = gold.text_tong.text = "0";
            if (mb is Prompt_Gem gem) gem.text_gem.text = "0";
            if (mb is PIW_BaseFrame pet) foreach (Text t in new[] { pet.text_HP, pet.text_Speed, pet.text_Atk, pet.text_BAtk, pet.text_Def, pet.text_BDef, pet.text_soul }) t.text = "0";
            if (mb is PIW_PetRefiningFrame refining) foreach (Text t in refining.leftFrameTextList) t.text = "0";
            MethodInfo onToggle = mb.GetType().GetMethod("OnToggle", new[] { typeof(bool) });
            if (onToggle != null) mb.GetComponent<Toggle>().onValueChanged.AddListener(isOn => onToggle.Invoke(mb, new object[] { isOn }));
            MethodInfo onInput = mb.GetType().GetMethod("OnInputChange", new[] { typeof(string) });
            if (onInput != null) mb.GetType().GetFields().Select(f => f.GetValue(mb)).OfType<InputField>().Single().onValueChanged.AddListener(text => onInput.Invoke(mb, new object[] { text }));
        }

        // A list of the scene that holds fewer than the stand-in makes: the rest are not there.
        static void Keep<T>(List<T> list, int count) where T : Component {
            foreach (T extra in list.Skip(count)) UnityEngine.Object.Destroy(extra.gameObject);
            list.RemoveRange(count, list.Count - count);
        }

        // A department toggle that starts on and redraws its list when turned.
        static void Departments(Action redraw, params Toggle[] toggles) {
            foreach (Toggle toggle in toggles) {
                toggle.isOn = true;
                toggle.onValueChanged.AddListener(isOn => redraw());
            }
        }

        public static void Build(string name) {
            if (name == "Open") {
                GameObject canvas = new GameObject("Canvas");
                canvas.AddComponent<OpenScreenPanel>();
                return;
            }
            // Main: every object is made under inactive roots, then woken in scene order.
            GameObject mgrs = Root("Mgrs"), logic = Root("Logic"), ui = Root("Canvas");
            Child(mgrs, "GameMgr").AddComponent<GameMgr>();
            Child(mgrs, "PhotonEngine").AddComponent<PhotonEngine>();
            Child(mgrs, "AudioMgr").AddComponent<AudioMgr>();
            Child(mgrs, "EffectMgr").AddComponent<EffectMgr>();
            Child(mgrs, "TDMgr").AddComponent<TDMgr>();
            Child(mgrs, "AdsMgr").AddComponent<AdsMgr>();
            Child(logic, "Logic_Item").AddComponent<Logic_Item>();
            Child(logic, "Logic_Knapsack").AddComponent<Logic_Knapsack>();
            Child(logic, "Logic_Pet").AddComponent<Logic_Pet>();
            Child(logic, "Logic_PetEquip").AddComponent<Logic_PetEquip>();
            Child(logic, "Logic_PetSkill").AddComponent<Logic_PetSkill>();
            Child(logic, "Logic_Player").AddComponent<Logic_Player>();
            Child(logic, "Logic_Whole").AddComponent<Logic_Whole>();
            UIMgr uiMgr = ui.AddComponent<UIMgr>();
            // The houses stand on the main screen, each named after its script.
            foreach (Type house in typeof(HouseBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(HouseBase))))
                Child(uiMgr.gameMainPanel.gameObject, house.Name).AddComponent(house);
            Child(ui, "Prompt").AddComponent<Prompt>();
            Child(ui, "GuideMgr").AddComponent<GuideMgr>();
            uiMgr.titlePanel.isLocalServer = true;
            uiMgr.titlePanel.localHttpServerAddress = httpAddress;
            mgrs.SetActive(true);
            logic.SetActive(true);
            ui.SetActive(true);
            uiMgr.titlePanel.Show(false);
            uiMgr.titlePanel.loadFrame.Show();
        }

        static GameObject Root(string name) {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static GameObject Child(GameObject parent, string name) {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }
    }
}
