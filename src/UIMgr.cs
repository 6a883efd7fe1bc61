/*
 * Central UI hub on the Canvas object. It holds inspector references to every panel, window and
 * modal, moves between panels, runs the screen fade mask, shows the disconnect notice, and offers
 * static DOTween helpers for rolling numbers and typewriter text. Panel moves and fades run as
 * coroutines on this component, so they stop if its GameObject is deactivated.
 */
using UnityEngine;
using System.Collections;
using Module_Lib;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIMgr : MonoBehaviour {
    static UIMgr _instance;
    public static UIMgr Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.Find("Canvas").GetComponent<UIMgr>();
            }
            return _instance;
        }
    }

    //界面
    public TitlePanel titlePanel;
    public LoginPanel loginPanel;
    public CreatePlayerPanel createPlayerPanel;
    public GameMainPanel gameMainPanel;
    public BattlePanel battlePanel;
    //窗口
    public PlayerWindow playerWindow;
    public KnapsackWindow knapsackWindow;
    public PetWindow petWindow;
    public ChatWindow chatWindow;
    public PetInfoWindow petInfoWindow;
    public ExploreWindow exploreWindow;
    public WishWindow wishWindow;
    public MarketWindow marketWindow;
    public TaskWindow taskWindow;
    public FriendsWindow friendsWindow;
    public RankingWindow rankingWindow;
    public FamilyWindow familyWindow;
    public FamilyRecommendWindow familyRecommendWindow;
    public RechargeWindow rechargeWindow;
    public MailWindow mailWindow;
    public SetWindow setWindow;
    public SignWindow signWindow;
    public EquipHouseWindow equipHouseWindow;
    public PetBookWindow petBookWindow;
    public MagicArrayWindow magicArrayWindow;
    public PetHouseWindow petHouseWindow;
    public PubHouseWindow pubHouseWindow;
    public MagicBeadFragmentSynthesisWindow magicBeadFragmentSynthesisWindow;
    public WorldBossWindow worldBossWindow;
    //模态框
    public Modal_Connect modal_Connect;
    public Modal_Disconnect modal_Disconnect;
    public Modal_Prompt modal_Prompt;
    public Modal_Input modal_Input;
    public Modal_ItemOperation modal_ItemOperation;
    public Modal_ItemTips modal_ItemTips;
    public Modal_SelectPet modal_SelectPet;
    public Modal_Request modal_Request;
    public Modal_BattleResult modal_BattleResult;
    public Modal_PetSkillTips modal_PetSkillTips;
    public Modal_SelectItem modal_SelectItem;
    public Modal_PetRefining modal_PetRefining;
    public Modal_ShopBuy modal_ShopBuy;
    public Modal_FriendsOperate modal_FriendsOperate;
    public Modal_Notice modal_Notice;
    public Modal_Yes modal_Yes;
    public Modal_GotoWar modal_GotoWar;
    //其他
    public Transform mainScreen;
    public GMP_SimpleChatFrame simpleChatFrame;

    void Awake() {
        // Subscribed once in Awake; this class never removes the subscription.
        GameEvent.Add(GameEventCode.Disconnect, DisconnectCall);
    }

    //Panel之间跳转
    //ThisPanel 隐藏自己的Panel
    //TargetPanel 显示目标Panel
    public void ToPanel(PanelBase thisPanel, PanelBase targetPanel, bool isAnimation = true) {
        if (isAnimation) {
            StartCoroutine(IToPanel(thisPanel, targetPanel));
        } else {
            // Without animation, both panels switch within the same frame.
            thisPanel.Hide(false);
            targetPanel.Show(false);
        }
    }

    IEnumerator IToPanel(PanelBase thisPanel, PanelBase targetPanel) {
        // Hide(true) returns how long to wait, so the target panel appears only after the old one
        // has finished hiding.
        yield return new WaitForSeconds(thisPanel.Hide(true));
        targetPanel.Show(true);
    }

    //遮罩方法
    public void Fade(Action e_start = null, Action e_in = null, Action e_end = null, float t_wait = 0.2f, float t_in = 0.5f, float t_out = 0.2f) {
        StartCoroutine(IEFade(e_start, e_in, e_end, t_wait, t_in, t_out));
    }

    public CanvasGroup mask;

    /// <summary>
    /// Timeline with the defaults: e_start runs at 0s, the mask fades in by 0.5s, e_in runs at
    /// 0.7s, the mask fades out by 0.9s, then e_end runs and the mask is switched off.
    /// </summary>
    IEnumerator IEFade(Action e_start, Action e_in, Action e_end, float t_wait, float t_in, float t_out) {
        if (e_start != null) {
            e_start();
        }
        mask.gameObject.SetActive(true);
        mask.alpha = 0;
        mask.DOFade(1, t_in).SetEase(Ease.Linear);
        // This wait matches the tween's length while the tween plays alongside; t_wait then holds
        // the mask fully opaque.
        yield return new WaitForSeconds(t_in);
        yield return new WaitForSeconds(t_wait);
        if (e_in != null) {
            e_in();
        }
        mask.DOFade(0, t_out).SetEase(Ease.Linear);
        yield return new WaitForSeconds(t_out);
        if (e_end != null) {
            e_end();
        }
        // Resetting alpha ensures the next fade starts from transparent.
        mask.alpha = 0;
        mask.gameObject.SetActive(false);
    }

    //异常断开连接
    void DisconnectCall(object data) {

        // PhotonEngine.Disconnect(true) sets this flag for a deliberate disconnect, which
        // suppresses the notice.
        if (!PhotonEngine.Instance.silenceDisconnect) {
            modal_Disconnect.Show("与服务器断开连接，请检查网络是否已经连接。");
        }
    }

    //数字滚动
    public static Tweener NumRoll(Text ui, long begin, long end, float time = 0.3f, string suffix = "") {
        return DOTween.To((x) => {
            // Each step is cut down to a whole number, so from 0 to 100 a value of 49.7 shows
            // "49". Values pass through float, so OnComplete writes the exact end value.
            long result = (long)x;
            ui.text = result + suffix;
        }, begin, end, time).SetEase(Ease.Linear).OnComplete(() => {
            ui.text = end + suffix;
        });
    }

    //数字滚动，转化成string
    public static Tweener NumRoll(Text ui, float begin, float end, float time = 0.3f, string toString = null) {
        if (Tools.FloatEqual(begin, end)) {
            // When begin and end count as equal by Tools.FloatEqual, the text is left unchanged
            // and null is returned, so callers must handle a null tween.
            return null;
        }

        return DOTween.To((x) => {
            // Steps show one decimal by default, while the final text below uses plain ToString,
            // so an end of 1.25 finishes as "1.25".
            ui.text = toString != null ? x.ToString(toString) : x.ToString("0.0");
        }, begin, end, time).SetEase(Ease.Linear).OnComplete(() => {
            ui.text = toString != null ? end.ToString(toString) : end.ToString();
        });
    }

    public static Tweener NumRoll_Division(Text ui, long end, float time = 0.3f) {
        // The start value is read back from the label's current text through DeconvertGold, and
        // each step is formatted with ConverGem.
        long begin = Logic_Item.Instance.DeconvertGold(ui.text);
        return DOTween.To((x) => {
            long result = (long)x;
            ui.text = Logic_Item.Instance.ConverGem(result);
        }, begin, end, time).SetEase(Ease.Linear).OnComplete(() => {
            ui.text = Logic_Item.Instance.ConverGem(end);
        });
    }

    //UI文字逐个显示
    public static Tweener DoText(Text ui, string content, UnityEvent unityEvent = null) {
        AudioMgr.Instance.OpenKeyAudio();
        // Runs at 40 characters per second, so an 80-character line takes 2s. The key sound opened
        // above is closed only in OnComplete.
        Tweener t = ui.DOText(content, content.Length / 40f).SetEase(Ease.Linear).OnComplete(() => {
            if (unityEvent != null) {
                unityEvent.Invoke();
            }
            AudioMgr.Instance.CloseKeyAudio();
        });
        return t;
    }

    //主界面移动方法
    public void MoveMainScreen(Transform house, Transform endPos, float time = 1f) {
        // v is how far house is from endPos. Subtracting it from mainScreen's x and y (z
        // unchanged) moves the screen the opposite way, so a house that is a child of mainScreen
        // lands on endPos. For example, house (300,100) and endPos (0,0) shift mainScreen by
        // (-300,-100).
        Vector3 v = house.position - endPos.position;
        Vector3 endpos = mainScreen.position;
        endpos.x -= v.x;
        endpos.y -= v.y;
        mainScreen.DOMove(endpos, time);
    }
}
