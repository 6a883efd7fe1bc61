/*
 * Spawns visual-effect prefabs from Resources under a shared container. Numbered effects cache
 * each loaded prefab by type, so each type is loaded from disk once. Text effects are loaded by
 * enum name on every call, play a DOTween pop, rise and fade, and then destroy themselves.
 */
using UnityEngine;
using DG.Tweening;
using Module_Lib;
using System.Collections.Generic;

public class EffectMgr : MonoBehaviour {

    static EffectMgr _instance = null;
    public static EffectMgr Instance {
        get {
            if (_instance == null) {
                // GameObject.Find sees only active objects, so this lookup needs an active
                // "Mgrs/EffectMgr" object; the result is kept until that object is destroyed.
                _instance = GameObject.Find("Mgrs/EffectMgr").GetComponent<EffectMgr>();
            }
            return _instance;
        }
    }

    public Transform effectContainer;
    /// <summary>
    /// Holds the loaded prefab for each effect type, filled on first use by CreateEffect.
    /// </summary>
    Dictionary<EffectType, GameObject> effectDict = new Dictionary<EffectType, GameObject>();

    //创造出效果。
    public EffectCtl CreateEffect(EffectType type, Vector3 pos, Transform container = null) {
        GameObject ef = null;
        if (effectDict.ContainsKey(type)) {
            ef = effectDict[type];
        } else {
            // The path uses the enum's number: a type whose value is 3 loads
            // "Prefab/Effect/Effect_3". If nothing is found, null is cached as well, so later
            // calls for that type fail at Instantiate without trying the load again.
            ef = Resources.Load<GameObject>("Prefab/Effect/Effect_" + (int)type);

            effectDict.Add(type, ef);
        }

        // Passing no container puts the effect under effectContainer.
        GameObject effect = GameObject.Instantiate(ef, container ?? effectContainer);
        effect.transform.position = pos;
        return effect.GetComponent<EffectCtl>();
    }

    public EffectCtl CreateEffect(int id, Vector3 pos, Transform container) {
        return CreateEffect((EffectType)id, pos, container);
    }

    public void CreateTextEffect(TextEffectType type, Vector3 pos) {
        AudioMgr.Instance.PlaySE(SE.Up);
        // Unlike CreateEffect, this builds the path from the enum name rather than its number and
        // caches nothing.
        Transform effect = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Effect/Effect_" + type.ToString()), effectContainer).transform;
        effect.position = pos;

        // The text prefab must carry a CanvasGroup; it starts invisible and at zero scale so the
        // tweens below bring it in.
        CanvasGroup cg = effect.GetComponent<CanvasGroup>();
        effect.localScale = Vector3.zero;
        cg.alpha = 0;
        cg.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
        cg.transform.DOMoveY(cg.transform.position.y + 150, 2);
        // The 0.5s fade-in plus 1.5s fade-out ends at 2s, the same moment the 150-unit rise ends,
        // and only then is the object destroyed.
        cg.DOFade(1, 0.5f).OnComplete(() => {
            cg.DOFade(0, 1.5f).OnComplete(() => {
                GameObject.Destroy(cg.gameObject);
            });
        });
    }
}
