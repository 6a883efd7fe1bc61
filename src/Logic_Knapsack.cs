/*
 * Keeps the client-side knapsack in step with server events, where one event adds items and
 * another removes or reduces them. Awake hooks both event codes to handlers that unpack the event
 * parameters and then update the lists and slot counts held by GameData_Knapsack. Adding stacks
 * plain items onto an existing entry with the same ItemId, while equipment and eggs always take a
 * new entry. Each new entry raises the matching knapsack count and each removed entry lowers it.
 */
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class Logic_Knapsack : LogicBase
{
    private static Logic_Knapsack _instance;

    public Logic_Knapsack()
    {
    }

    public static Logic_Knapsack Instance
    {
        get
        {
            if (_instance == null)
            {
                // Requires an object at Logic/Logic_Knapsack carrying this component.
                _instance = GameObject.Find("Logic/Logic_Knapsack").GetComponent<Logic_Knapsack>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // Hooks the two event codes to their handlers below.
        Event.Add(EventCode.AddItemList, AddItemList_EventCall);
        Event.Add(EventCode.DiscardItemList, DiscardItemList_EventCall);
    }

    private void AddItemList(List<Item> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Types other than ITEM, EQUIP and EGG match no case and are not stored.
            switch (list[i].Type)
            {
                case MainType.ITEM:
                    {
                        // Plain items stack by ItemId, so only an ItemId not yet held adds an
                        // entry and uses a slot.
                        Item itemByItemId = GameData_Knapsack.Instance.GetItemByItemId(list[i].Type, list[i].ItemId);
                        if (itemByItemId != null)
                        {
                            itemByItemId.Count += list[i].Count;
                        }
                        else
                        {
                            GameData_Knapsack.Instance.GetItemList(false).Add(list[i]);
                            GameData_Knapsack.Instance.GetItemKnapsack().Count++;
                        }
                        break;
                    }
                case MainType.EQUIP:
                    {
                        // Equipment and eggs never stack: each one takes its own entry and slot.
                        GameData_Knapsack.Instance.GetEquipList(false).Add(list[i]);
                        GameData_Knapsack.Instance.GetEquipKnapsack().Count++;
                        break;
                    }
                case MainType.EGG:
                    {
                        GameData_Knapsack.Instance.GetEggList(false).Add(list[i]);
                        GameData_Knapsack.Instance.GetEggKnapsack().Count++;
                        break;
                    }
            }
        }
    }

    private void DiscardItem(MainType type, long id, int count)
    {
        Item itemById = GameData_Knapsack.Instance.GetItemById(type, id);
        // The item must already be present; its count is reduced first and the entry is removed
        // only at zero or below, so discarding 3 from a stack of 5 leaves 2 in place.
        itemById.Count -= count;
        if (itemById.Count <= 0)
        {
            switch (type)
            {
                case MainType.ITEM:
                    {
                        GameData_Knapsack.Instance.GetItemList(false).Remove(itemById);
                        GameData_Knapsack.Instance.GetItemKnapsack().Count--;
                        break;
                    }
                case MainType.EQUIP:
                    {
                        GameData_Knapsack.Instance.GetEquipList(false).Remove(itemById);
                        GameData_Knapsack.Instance.GetEquipKnapsack().Count--;
                        break;
                    }
                case MainType.EGG:
                    {
                        GameData_Knapsack.Instance.GetEggList(false).Remove(itemById);
                        GameData_Knapsack.Instance.GetEggKnapsack().Count--;
                        break;
                    }
            }
        }
    }

    private void AddItemList_EventCall(EventData eventData)
    {
        // Items arrive in their simple form and are expanded with ToItemList before being rebuilt
        // from the static templates.
        List<Simple_Item> simpleItemList = CmdTools.GetParameters<List<Simple_Item>>(eventData.Parameters, ParameterCode.ITEM_LIST, true);
        bool isShowEffect = CmdTools.GetParameters<bool>(eventData.Parameters, ParameterCode.SHOW_EFFECT, false);
        List<Item> itemList = Simple_Item.ToItemList(simpleItemList);
        List<Item> list = new List<Item>();
        for (int i = 0; i < itemList.Count; i++)
        {
            // Each item is rebuilt from its static template merged with the received data.
            Item item = Logic_Item.Instance.CreateItem(itemList[i]);
            list.Add(item);
        }
        AddItemList(list);
        // The prompt shows only when the event asks for it and at least one item came in.
        if (isShowEffect && list.Count > 0)
        {
            Prompt.Instance.ShowGetItemMessage(list);
        }
    }

    private void DiscardItemList_EventCall(EventData eventData)
    {
        List<KeyValue> discardList = CmdTools.GetParameters<List<KeyValue>>(eventData.Parameters, ParameterCode.ITEM_LIST, false);
        // One event discards items of a single MainType; each KeyValue pairs an item id with the
        // amount to remove.
        MainType type = (MainType)CmdTools.GetParameters<int>(eventData.Parameters, ParameterCode.TYPE, false);
        for (int i = 0; i < discardList.Count; i++)
        {
            DiscardItem(type, discardList[i].key, discardList[i].value);
        }
    }
}
