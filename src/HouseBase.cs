/*
 * Base class for building buttons that unlock at a player level each subclass sets. Awake writes
 * the unlock label once. OnEnable subscribes to level-up events and refreshes the lock, and
 * OnDisable unsubscribes, so overrides must call base.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Module_Lib;

public abstract class HouseBase : MonoBehaviour
{
    public GameObject go_lock;
    public Button button;
    public Text text_unlockLv;

    /// <summary>
    /// A value of -1 means the building never opens, and its label shows the not-open text instead
    /// of a level.
    /// </summary>
    protected abstract short UnlockLv { get; }

    private void Awake()
    {
        if (UnlockLv != -1)
        {
            text_unlockLv.text = UnlockLv + "级解锁";
        }
        else
        {
            text_unlockLv.text = "未开放";
        }
    }

    protected virtual void OnEnable()
    {
        Event.Add(EventCode.UpLv, EventCall_UpLv);

        UpdateLockState();
    }

    protected virtual void OnDisable()
    {
        Event.Remove(EventCode.UpLv, EventCall_UpLv);
    }

    private void EventCall_UpLv(EventData evnetData)
    {
        UpdateLockState();
    }

    private void UpdateLockState()
    {
        var lv = GameData_Player.Instance.Player.Lv;
        // For example, UnlockLv 10 stays locked at level 9 and unlocks at level 10; -1 stays
        // locked at every level.
        if (UnlockLv == -1 || lv < UnlockLv)
        {
            button.interactable = false;
            go_lock.SetActive(true);
        }
        else
        {
            button.interactable = true;
            go_lock.SetActive(false);
        }
    }
}
