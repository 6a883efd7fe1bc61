/*
 * Shows the reward items for one world boss difficulty, grouped into a container for the kill
 * reward and one per rank band. The first Show for a difficulty builds item slots from that
 * difficulty's reward lists in local data and caches them by type. Later Shows only reactivate the
 * cached slots. All difficulties share the same eight containers, so OnDisable hides every cached
 * slot and each Show sets the container widths for the difficulty being shown.
 */
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class WBW_RewardModal : ModalPanelBase {
    public GameObject itemSlotPrefab;
    public RectTransform container_kill;
    public RectTransform container_1;
    public RectTransform container_2_3;
    public RectTransform container_4_10;
    public RectTransform container_11_30;
    public RectTransform container_31_50;
    public RectTransform container_51_100;
    public RectTransform container_Other;

    /// <summary>
    /// Slots built per difficulty. Show adds the entry before creating slots, and CreateSlot
    /// appends to that entry.
    /// </summary>
    private Dictionary<WorldBossType, List<ItemSlot>> slotDict = new Dictionary<WorldBossType, List<ItemSlot>>();

    private void OnDisable()
    {
        // Hides the slots of every difficulty, so the next Show displays only the requested
        // difficulty's slots in the shared containers.
        foreach (var kv in slotDict)
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                kv.Value[i].gameObject.SetActive(false);
            }
        }
    }

    public void Show(WorldBossType type)
    {
        Show();

        // Cached branch: the slots already sit in their containers, and only the widths are
        // recomputed, because another difficulty may have set them last.
        if (slotDict.ContainsKey(type))
        {
            List<ItemSlot> itemSlotList = slotDict[type];
            for (int i = 0; i < itemSlotList.Count; i++)
            {
                itemSlotList[i].gameObject.SetActive(true);
            }

            WorldBossProperty worldBossProperty = LocalData_PVE.Instance.GetWorldBossProperty(type);
            SetContainerSize(container_kill, KeyValue.ToList(worldBossProperty.Win_Item).Count);
            SetContainerSize(container_1, KeyValue.ToList(worldBossProperty.Win_1).Count);
            SetContainerSize(container_2_3, KeyValue.ToList(worldBossProperty.Win_3).Count);
            SetContainerSize(container_4_10, KeyValue.ToList(worldBossProperty.Win_10).Count);
            SetContainerSize(container_11_30, KeyValue.ToList(worldBossProperty.Win_30).Count);
            SetContainerSize(container_31_50, KeyValue.ToList(worldBossProperty.Win_50).Count);
            SetContainerSize(container_51_100, KeyValue.ToList(worldBossProperty.Win_100).Count);
            SetContainerSize(container_Other, KeyValue.ToList(worldBossProperty.Win_Other).Count);
        }
        else
        {
            slotDict.Add(type, new List<ItemSlot>());

            WorldBossProperty worldBossProperty = LocalData_PVE.Instance.GetWorldBossProperty(type);
            // Each reward list goes to its matching container; the list order here fixes which
            // container each set of slots lands in.
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_Item), container_kill);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_1), container_1);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_3), container_2_3);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_10), container_4_10);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_30), container_11_30);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_50), container_31_50);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_100), container_51_100);
            CreateSlot(type, KeyValue.ToList(worldBossProperty.Win_Other), container_Other);
        }
    }

    private void CreateSlot(WorldBossType type, List<KeyValue> kvList, RectTransform container)
    {
        List<ItemSlot> slotList = slotDict[type];

        for (int n = 0; n < kvList.Count; n++)
        {
            // Count is set on the result of Clone rather than on the item GetItem returns, and
            // that count is shown as the reward amount.
            Item item = LocalData_Item.Instance.GetItem(kvList[n].key).Clone();
            item.Count = kvList[n].value;

            ItemSlot slot = Instantiate(itemSlotPrefab, container).GetComponent<ItemSlot>();
            slot.Init(item, SelectSlotCall);
            slotList.Add(slot);
        }

        SetContainerSize(container, kvList.Count);
    }

    private void SetContainerSize(RectTransform container, int count)
    {
        // The width is 72 per item plus 8, so 3 items give 224 and an empty list gives 8. A y of 0
        // in sizeDelta makes the height equal the anchors' span.
        container.sizeDelta = new Vector2(count * 72 + 8, 0);
    }

    private void SelectSlotCall(ItemSlot slot)
    {
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
}
