using DG.Tweening;
using Module_Lib;
using Module_Lib.Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide prompt host: text messages stack immediately, reward prompts queue and start 0.3
/// seconds apart.
/// </summary>
public class Prompt : MonoBehaviour
{
	private static Prompt _instance;

	/// <summary>
	/// 提示訊息預製物
	/// </summary>
	public GameObject messageInfoPrefab;

	/// <summary>
	/// 道具提示預製物
	/// </summary>
	public GameObject prefab_prompt_item;

	/// <summary>
	/// 經驗提示預製物
	/// </summary>
	public GameObject prefab_prompt_exp;

	/// <summary>
	/// 金幣提示預製物
	/// </summary>
	public GameObject prefab_prompt_gold;

	/// <summary>
	/// 鑽石提示預製物
	/// </summary>
	public GameObject prefab_prompt_gem;

	/// <summary>
	/// 金幣跟經驗提示預製物
	/// </summary>
	public GameObject prefab_prompt_goldExp;

	/// <summary>
	/// 宠物提示预制物
	/// </summary>
	public GameObject prefab_prompt_pet;

	/// <summary>
	/// 是否正在播放
	/// </summary>
	private bool isPlay = false;

	/// <summary>
	/// 訊息列表
	/// </summary>
	private List<GameObject> messageList = new List<GameObject>();

	/// <summary>
	/// 獲得提示物件
	/// </summary>
	private List<PromptBase> promptList = new List<PromptBase>();

	/// <summary>
	/// Slide-up tweens of the messages, started by the last ShowMessage
	/// </summary>
	private List<Tweener> slideList = new List<Tweener>();

	public static Prompt Instance
	{
		get
		{
			if (_instance == null)
			{
				// Looked up lazily under "Canvas/Prompt"; throws if that hierarchy is absent.
				_instance = GameObject.Find("Canvas").transform.Find("Prompt").GetComponent<Prompt>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// 显示讯息
	/// </summary>
	/// <param name="info">文字讯息</param>
	public void ShowMessage(string info)
	{
		// Existing messages slide up 50 so the new one appears beneath them. Slides still running
		// finish first, so each one starts from where the last one ends.
		for (int i = 0; i < slideList.Count; i++)
			slideList[i].Kill(true);
		slideList.Clear();
		for (int i = 0; i < messageList.Count; i++)
		{
			RectTransform rect = messageList[i].GetComponent<RectTransform>();
			slideList.Add(rect.DOAnchorPosY(rect.anchoredPosition.y + 50, 0.2f, false));
		}

		GameObject go = Instantiate(messageInfoPrefab, transform);
		// Tracked until PromptInfo calls Remove after its animation finishes.
		messageList.Add(go);

		go.GetComponent<PromptInfo>().Init(info);
	}

	/// <summary>
	/// 顯示獲得經驗的訊息
	/// </summary>
	/// <param name="addExp">增加的經驗</param>
	public void ShowGetExpMessage(long addExp)
	{
		Prompt_Exp pe = Instantiate(prefab_prompt_exp, transform).GetComponent<Prompt_Exp>();
		pe.Init(addExp);
		promptList.Add(pe);

		// Starts the queue runner only when idle; a running one picks up this entry itself.
		if (!isPlay)
			StartCoroutine(PlayGetMessage());
	}

	/// <summary>
	/// 跳出获得金币的讯息
	/// </summary>
	/// <param name="addGold">获得金币</param>
	public void ShowGetGoldMessage(long addGold)
	{
		Prompt_Gold pg = Instantiate(prefab_prompt_gold, transform).GetComponent<Prompt_Gold>();
		pg.Init(addGold);
		promptList.Add(pg);

		if (!isPlay)
			StartCoroutine(PlayGetMessage());
	}

	/// <summary>
	/// 顯示金幣和經驗訊息
	/// </summary>
	/// <param name="addGold">增加的金幣</param>
	/// <param name="addExp">增加的經驗值</param>
	public void ShowGetGoldExpMessage(long addGold, long addExp)
	{
		Prompt_GoldExp pge = Instantiate(prefab_prompt_goldExp, transform).GetComponent<Prompt_GoldExp>();
		pge.Init(addGold, addExp);
		promptList.Add(pge);

		if (!isPlay)
			StartCoroutine(PlayGetMessage());
	}

	/// <summary>
	/// 跳出获得钻石的讯息
	/// </summary>
	/// <param name="gem">获得钻石</param>
	public void ShowGetGemMessage(long gem)
	{
		Prompt_Gem pd = Instantiate(prefab_prompt_gem, transform).GetComponent<Prompt_Gem>();
		pd.Init(gem);
		promptList.Add(pd);

		if (!isPlay)
			StartCoroutine(PlayGetMessage());
	}

	/// <summary>
	/// 顯示道具獲得信息
	/// </summary>
	/// <param name="list">道具清單</param>
	public void ShowGetItemMessage(List<ItemBase> list)
	{
		Prompt_Item pi = Instantiate(prefab_prompt_item, transform).GetComponent<Prompt_Item>();

		// Converts items to id and count pairs for Prompt_Item.
		List<KeyValue> kvList = new List<KeyValue>();
		for(int i = 0; i < list.Count; i++)
        {
			KeyValue kv = new KeyValue 
			{
				key = list[i].ItemId,
				value = list[i].Count
			};
			kvList.Add(kv);
		}
		pi.Init(kvList);
		promptList.Add(pi);

		if (!isPlay)
			StartCoroutine(PlayGetMessage());
	}

	/// <summary>
	/// 專門用於可升級丹藥顯示效果
	/// </summary>
	/// <param name="list"></param>
	public void ShowGetItemMessage(List<Item> list)
    {
		List<ItemBase> itemBaseList = new List<ItemBase>();
		for (int i = 0; i < list.Count; i++)
			itemBaseList.Add(list[i]);
		ShowGetItemMessage(itemBaseList);
	}

	/// <summary>
	/// 顯示進化訊息
	/// </summary>
	/// <param name="race"></param>
	public void ShowGetPetMessage(int race)
	{
		Prompt_Pet pp = Instantiate(prefab_prompt_pet, transform).GetComponent<Prompt_Pet>();
		pp.Init(race);
		promptList.Add(pp);

		if (!isPlay)
			StartCoroutine(PlayGetMessage());
	}

	/// <summary>
	/// 播放獲得道具資訊
	/// </summary>
	/// <returns></returns>
	private IEnumerator PlayGetMessage()
	{
		// isPlay stays true across the 0.3 second wait, so new prompts append rather than start a
		// second runner.
		while (true)
		{
			isPlay = true;

			if (promptList.Count > 0)
			{
				// Each prompt plays on its own coroutine, so later ones overlap earlier ones
				// rather than waiting for them to end.
				StartCoroutine(promptList[0].Play());
				yield return new WaitForSeconds(0.3f);
				// Removed only after the wait, so the head stays in the list while it starts.
				promptList.RemoveAt(0);
			}
			else
			{
				isPlay = false;
				break;
			}
		}
	}

	/// <summary>
	/// 移除預製物
	/// </summary>
	/// <param name="go">移除物件</param>
	public void Remove(GameObject go)
	{
		messageList.Remove(go);
		Destroy(go);
	}

	/// <summary>
	/// 顯示錯誤碼
	/// </summary>
	/// <param name="returnCode">錯誤碼</param>
	public void ShowReturnCode(ReturnCode returnCode)
	{
		// Shown in red through rich text in the normal message stack.
		ShowMessage("<color=red>错误码: " + returnCode + "</color>");
	}
}
