/*
 * Puts a Button on cooldown: each click disables it for cdTime seconds, and Update counts that
 * down and re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCDCtl : MonoBehaviour
{
    public float cdTime = 1f;

    private float time;
    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButton);
    }

    private void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = 0;
                button.interactable = true;
            }
        }
    }

    private void OnButton()
    {
        time = cdTime;
        // With cdTime at 0 or below the button is never disabled.
        if (time > 0)
        {
            button.interactable = false;
        }
    }







}
