/*
 * Runs a capsule-machine lottery panel where the first draw each day is free, later draws cost 5
 * diamonds, and a rewarded ad grants an extra draw. The date of the last free draw is kept in
 * PlayerPrefs as Year/Month/Day; UpdateInfo compares it with today and sets the LotteryFrequency
 * flag that LotteryByDiaClick reads. LotteryEvent spins the machine, reveals a random capsule
 * colour after 2.5 seconds, then after 0.7 more seconds picks a weighted prize with randRate,
 * applies it to the shared game data and shows getPanel. Both draw buttons are locked for 5
 * seconds after a draw starts.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using Timers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using lygame;

public class StackBall_LotteryPanel : MonoBehaviour
{
	public Button closeBtn;

	public Button lotteryByDiaBtn;

	public Button lotteryByAdsBtn;

	public GameObject getPrize;

	public GameObject getPanel;

	public GameObject twist;

	public GameObject balls;

	public Image capsuleUpImg;

	public Image capsuleBelowImg;

	private List<string> capsuleColor = new List<string>
	{
		"Purple",
		"Blue",
		"Red",
		"Green",
		"Orange",
	};

	private StackBall_GameData data;

	/// <summary>
	/// Listeners are added here rather than in OnEnable, so reopening the panel does not stack
	/// duplicate handlers.
	/// </summary>
	private void Awake()
	{
		closeBtn.onClick.AddListener(ClosePanelClick);
		lotteryByDiaBtn.onClick.AddListener(LotteryByDiaClick);
		lotteryByAdsBtn.onClick.AddListener(LotteryByAdsClick);
	}

	private void OnEnable()
	{
		// Game data is re-read on every enable, and getPanel is hidden so a prize from the
		// previous visit is not shown again.
		data = Singleton<StackBall_DataManager>.Instance.data;
		getPanel.SetActive(false);
		UpdateInfo();
	}

	private void UpdateInfo()
	{
		// LotteryFrequency becomes 0 only when the stored year, month and day all equal today. A
		// missing key or any mismatch sets it to 1, shows child 1 instead of child 0, and so
		// offers a free draw.
		if (PlayerPrefs.HasKey("Year"))
		{
			if (PlayerPrefs.GetInt("Year") == DateTime.Now.Year)
			{
				if (PlayerPrefs.GetInt("Month") == DateTime.Now.Month)
				{
					if (PlayerPrefs.GetInt("Day") == DateTime.Now.Day)
					{
						lotteryByDiaBtn.transform.GetChild(0).gameObject.SetActive(true);
						lotteryByDiaBtn.transform.GetChild(1).gameObject.SetActive(false);
						PlayerPrefs.SetInt("LotteryFrequency", 0);
					}
					else
					{
						lotteryByDiaBtn.transform.GetChild(0).gameObject.SetActive(false);
						lotteryByDiaBtn.transform.GetChild(1).gameObject.SetActive(true);
						PlayerPrefs.SetInt("LotteryFrequency", 1);
					}
				}
				else
				{
					lotteryByDiaBtn.transform.GetChild(0).gameObject.SetActive(false);
					lotteryByDiaBtn.transform.GetChild(1).gameObject.SetActive(true);
					PlayerPrefs.SetInt("LotteryFrequency", 1);
				}
			}
			else
			{
				lotteryByDiaBtn.transform.GetChild(0).gameObject.SetActive(false);
				lotteryByDiaBtn.transform.GetChild(1).gameObject.SetActive(true);
				PlayerPrefs.SetInt("LotteryFrequency", 1);
			}
		}
		else
		{
			lotteryByDiaBtn.transform.GetChild(0).gameObject.SetActive(false);
			lotteryByDiaBtn.transform.GetChild(1).gameObject.SetActive(true);
			PlayerPrefs.SetInt("LotteryFrequency", 1);
		}
		// The ad button is shown only while ad slot 8 reports an ad ready.
		if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[8]))
		{
			lotteryByAdsBtn.gameObject.SetActive(true);
		}
		else
		{
			lotteryByAdsBtn.gameObject.SetActive(false);
		}
	}

	public void LotteryByDiaClick()
	{
		AudioManager.Instance.PlaySound(21, 1f);
		// A free draw stamps today's date, so the next UpdateInfo call switches to the paid state
		// until the day changes.
		if (PlayerPrefs.GetInt("LotteryFrequency") == 1)
		{
			ZanShiYinCangBtn();
			PlayerPrefs.SetInt("LotteryFrequency", 0);
			PlayerPrefs.SetInt("Year", DateTime.Now.Year);
			PlayerPrefs.SetInt("Month", DateTime.Now.Month);
			PlayerPrefs.SetInt("Day", DateTime.Now.Day);
			LotteryEvent();
		}
		else if (data.diamondCount >= 5)
		{
			ZanShiYinCangBtn();
			data.diamondCount -= 5;
			LotteryEvent();
		}
		else
		{
			// Neither a free draw nor 5 diamonds: only a tip is spawned. Saving and UpdateInfo
			// below still run.
			PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(1);
		}
		Singleton<StackBall_DataManager>.Instance.SaveByJson();
		UpdateInfo();
	}

	private void ZanShiYinCangBtn()
	{
		lotteryByDiaBtn.interactable = false;
		lotteryByAdsBtn.interactable = false;
		// Invoke finds the method by its name string, so renaming XianShiBtn silently stops the
		// buttons from being re-enabled.
		Invoke("XianShiBtn", 5f);
	}

	private void XianShiBtn()
	{
		lotteryByDiaBtn.interactable = true;
		lotteryByAdsBtn.interactable = true;
	}

	public void LotteryByAdsClick()
	{
		AudioManager.Instance.PlaySound(21, 1f);
		ZanShiYinCangBtn();
		// The music volume before the ad, given back when the ad closes.
		float musicVolume = PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs);
		// On a failed open, a toast is shown. On success, music is muted until the close callback
		// restores the saved volume.
		OpenAdResultCallback mAdResultCallback = delegate (bool isSucces)
		{
			if (!isSucces)
			{
				LyGames.showToast("暂无视频广告，请稍后再试");
			}
			else
			{
				AudioManager.Instance.ChangeMusicVolume(0);
			}
		};
		// The prize is granted only when the ad reports a reward. Music muted when the ad opened
		// comes back either way.
		OnAdCloseCallback mOnAdCloseCallback = delegate (bool isReward)
		{
			AudioManager.Instance.ChangeMusicVolume(musicVolume);
			if (isReward)
			{
				LotteryEvent();
				UpdateInfo();
				Singleton<StackBall_DataManager>.Instance.SaveByJson();
			}
		};
		LyAds.openAd(Singleton<Const>.Instance.AdList[8], mAdResultCallback, mOnAdCloseCallback);
	}

	public void LotteryEvent()
	{
		// The twist is turned -90 degrees for the spin and set back to 0 once the second timer
		// fires.
		twist.transform.localRotation = Quaternion.Euler(0, 0, -90);
		balls.GetComponent<Animator>().SetBool("isStart", true);
		TimersManager.Instance.SetTimer(this, 2.5f, delegate
		{
			getPanel.SetActive(false);
			getPrize.SetActive(true);
			// Range excludes its upper bound, so every colour of the list can be drawn. The sprite
			// pair is loaded as "<colour>1" for the top half and "<colour>2" for the bottom half.
			string capsuleColor = this.capsuleColor[UnityEngine.Random.Range(0, this.capsuleColor.Count)];
			capsuleUpImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadSprits("store/" + capsuleColor + "1");
			capsuleBelowImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadSprits("store/" + capsuleColor + "2");
			// This runs 3.2 seconds after the draw starts, still inside the 5-second button lock.
			TimersManager.Instance.SetTimer(this, 0.7f, delegate
			{
				balls.GetComponent<Animator>().SetBool("isStart", false);
				twist.transform.localRotation = Quaternion.Euler(0, 0, 0);
				
				// The weights give 15/90 for a lower ball, 30/90 for 2 diamonds, 20/90 for 5, 5/90
				// for 50, and 20/90 for a ball three levels down.
				int index = randRate(new int[] { 15, 30, 20, 5, 20 }, 90);

				print(index+"扭蛋 得结果");
				switch (index)
				{
					case 0:
						// For example, level 8 gives ball 3, while level 3 is clamped up to ball
						// 1.
						int ballID = Mathf.Max(data.currentPlayerLV - 5, 1);
						//可以得到比现在等级低5 的 球 
						MonoSingleton<StackBall_MainPanel>.Instance.BuyBallByDiamond(ballID, 0, isAds: false, isLottery: true);

						getPanel.GetComponent<StackBall_GetPrizePanel>().ballID = ballID;
						Debug.Log(getPanel.GetComponent<StackBall_GetPrizePanel>().ballID);
						getPanel.GetComponent<StackBall_GetPrizePanel>().typeID = 0;
						break;
					case 1:
						data.diamondCount += 2;
						getPanel.GetComponent<StackBall_GetPrizePanel>().typeID = 1;
						Debug.Log(getPanel.GetComponent<StackBall_GetPrizePanel>().typeID);
						break;
					case 2:
						data.diamondCount += 5;
						getPanel.GetComponent<StackBall_GetPrizePanel>().typeID = 2;
						Debug.Log(getPanel.GetComponent<StackBall_GetPrizePanel>().typeID);
						break;
					case 3:
						data.diamondCount += 50;
						getPanel.GetComponent<StackBall_GetPrizePanel>().typeID = 3;
						Debug.Log(getPanel.GetComponent<StackBall_GetPrizePanel>().typeID);
						Debug.Log(3);
						break;
					case 4:
						// For example, level 10 gives ball 7, and levels up to 4 give ball 1.
						int ballID1 = Mathf.Max(data.currentPlayerLV - 3, 1);
						//可以得到比现在等级低3的球
						MonoSingleton<StackBall_MainPanel>.Instance.BuyBallByDiamond(ballID1, 0, isAds: false, isLottery: true);
						getPanel.GetComponent<StackBall_GetPrizePanel>().ballID = ballID1;
						Debug.Log(getPanel.GetComponent<StackBall_GetPrizePanel>().ballID);
						getPanel.GetComponent<StackBall_GetPrizePanel>().typeID = 4;
						break;
					default:
						print("默认");
						break;
				}
				// ballID and typeID are set on the prize panel before it is activated.
				getPanel.SetActive(true);
			});
		});
	}

	/// <summary>
	/// Returns the slot in which the running subtraction first reaches zero or below.
	/// </summary>
	public static int randRate(int[] rate, int total)
	{
		// Range(1, total + 1) yields 1..total, so each slot gets exactly its weight, e.g. weights
		// {15,30,20,5,20} over 90 values give slot 0 a chance of 15/90.
		int rand = UnityEngine.Random.Range(1, total + 1);//伪随机数
		for (int i = 0; i < rate.Length; ++i)
		{
			// For example, rand 50 becomes 35, then 5, then -15, so slot 2 is returned.
			rand -= rate[i];	
			if (rand <= 0)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Closing only deactivates the panel. On the next open, OnEnable resets getPanel and refreshes
	/// the buttons.
	/// </summary>
	private void ClosePanelClick()
	{
		AudioManager.Instance.PlaySound(21, 1f);
		gameObject.SetActive(false);
	}
}
