/*
 * One server entry: Init shows it with the server's name and a colour for its state and stores a
 * click callback, Clear empties and hides it, and OnButton passes the stored ServerInfo to that
 * callback.
 */
using Module_Lib.Define;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ServerSlot : MonoBehaviour
{
    public Text text_name;

    public Image image_state;

    public ServerInfo serverInfo;

    private Action<ServerInfo> e;

    public void Init(ServerInfo serverInfo, Action<ServerInfo> e)
    {
        gameObject.SetActive(true);

        this.e = e;

        this.serverInfo = serverInfo;

        text_name.text = serverInfo.Name;

        // Maintenance is grey, smooth green, busy yellow and full red; any other state keeps the
        // colour the slot already had.
        switch (serverInfo.StateType)
        {
            case ServerStateType.Maintenanced:// 维护
                image_state.color = new Color(0.4f, 0.4f, 0.4f);
                break;
            case ServerStateType.Smooth:// 流畅
                image_state.color = new Color(0, 1, 0);
                break;
            case ServerStateType.Busy:// 繁忙
                image_state.color = new Color(1, 1, 0);
                break;
            case ServerStateType.Full:// 爆满
                image_state.color = new Color(1, 0, 0);
                break;
        }
    }

    public void Clear()
    {
        serverInfo = null;
        text_name.text = string.Empty;
        image_state.color = Color.white;
        gameObject.SetActive(false);
        e = null;
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // A cleared slot has no callback, so a click on it only plays the sound.
        if (e != null)
            e(serverInfo);
    }
}
