/*
 * Runs a daily login bonus with a four-day preview. PlayerPrefs hold the streak start time, the
 * current day number and the last claimed day. On each enable, the whole days elapsed since the
 * start are compared with the last claimed day. This decides whether today's bonus is open,
 * already taken, or whether the streak lapsed and restarts at day 1. GetItButtonPressed pays the
 * current day's cash and records it as claimed, while Update counts down to the next three days.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyBonusManager : MonoBehaviour
{

    public GameObject getItButtonA;
    public Text rewardTextA;
    public Text rewardTextB;
    public Text rewardTextC;
    public Text rewardTextD;
    public Text dayNumberA;
    public Text dayNumberB;
    public Text dayNumberC;
    public Text dayNumberD;
    public Text timerTextB;
    public Text timerTextC;
    public Text timerTextD;

    DateTime launchDateAndTimePlus24;
    DateTime launchDateAndTimePlus48;
    DateTime launchDateAndTimePlus72;
    /// <summary>
    /// Indexed by day number minus 1. With 13 entries, and the preview reading up to index dayNum +
    /// 2, dayNum must stay at most 10.
    /// </summary>
    int[] cashAmounts = new int[] { 1000, 1250, 1500, 1750, 2000, 2250, 2500, 2750, 3000, 3250, 3500, 3750, 4000 };
    string[] cashAmountStrings = new string[] { "1,000", "1,250", "1,500", "1,750", "2,000", "2,250", "2,500", "2,750", "3,000", "3,250", "3,500", "3,750", "4,000" };
    // Use this for initialization
    void Awake()
    {
        if (!PlayerPrefs.HasKey("LaunchDateAndTime"))
        {
            // Invariant culture is used here and in OnEnable's parse, so the round trip does not
            // depend on the device locale.
            PlayerPrefs.SetString("LaunchDateAndTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // OnEnable runs after Awake and recomputes the button, so its checks override this
            // activation.
            getItButtonA.SetActive(true);
            PlayerPrefs.SetInt("DAY_NUM", 1);
        }
        if (!PlayerPrefs.HasKey("IS_DAILY_BONUS_LIMIT_OVER"))
        {
            PlayerPrefs.SetInt("IS_DAILY_BONUS_LIMIT_OVER", 0);
        }
    }
    void OnEnable()
    {
        getItButtonA.SetActive(false);
        DateTime currentDateAndTime = System.DateTime.Now;
        DateTime launchDateAndTime = System.Convert.ToDateTime(PlayerPrefs.GetString("LaunchDateAndTime"), System.Globalization.CultureInfo.InvariantCulture);

        TimeSpan difference = currentDateAndTime - launchDateAndTime;

        // Days truncates: 47 hours gives 1. Below the last claimed day, today's bonus is already
        // taken and the button stays hidden.
        if (difference.Days < PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0))
        {

        }
        else if (difference.Days == PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0))
        {
            // Equal to the last claimed day means the next day is due. For example, with day 1
            // claimed, 24 to 47 hours after the start gives Days 1 and offers day 2.
            getItButtonA.SetActive(true);
            PlayerPrefs.SetInt("DAY_NUM", difference.Days + 1);
        }
        else if (difference.Days > PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0))
        {
            // More than one day past the last claim restarts the streak from now at day 1.
            PlayerPrefs.SetString("LaunchDateAndTime", currentDateAndTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            launchDateAndTime = currentDateAndTime;
            PlayerPrefs.SetInt("DAY_NUM", 1);
            PlayerPrefs.SetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0);
            getItButtonA.SetActive(true);
        }
        // Hides the button whenever the current day is already recorded as claimed.
        if (PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0) == PlayerPrefs.GetInt("DAY_NUM", 0))
        {
            getItButtonA.SetActive(false);
        }
        int dayNum = PlayerPrefs.GetInt("DAY_NUM", 1);
        Debug.LogError("launchDateAndTime:" + launchDateAndTime + ":" + dayNum);
        // Unlock times of the next three days: day dayNum + k opens (dayNum - 1 + k) * 24 hours
        // after the start. For example, dayNum 2 gives 48, 72 and 96 hours.
        launchDateAndTimePlus24 = launchDateAndTime.AddHours(((dayNum - 1) * 24) + 24);
        launchDateAndTimePlus48 = launchDateAndTime.AddHours(((dayNum - 1) * 24) + 48);
        launchDateAndTimePlus72 = launchDateAndTime.AddHours(((dayNum - 1) * 24) + 72);

        dayNumberA.text = "Day " + dayNum;
        dayNumberB.text = "Day " + (dayNum + 1);
        dayNumberC.text = "Day " + (dayNum + 2);
        dayNumberD.text = "Day " + (dayNum + 3);
        rewardTextA.text = cashAmountStrings[dayNum - 1];
        rewardTextB.text = cashAmountStrings[(dayNum + 1) - 1];
        rewardTextC.text = cashAmountStrings[(dayNum + 2) - 1];
        rewardTextD.text = cashAmountStrings[(dayNum + 3) - 1];
        // Raised once the computed day passes 7; this class does not lower it.
        if (dayNum > 7)
        {
            PlayerPrefs.SetInt("IS_DAILY_BONUS_LIMIT_OVER", 1);
        }
    }
    public void GetItButtonPressed()
    {
        // Pays the amount for DAY_NUM (day 3 pays 1,500), then stores DAY_NUM as the last claimed
        // day, so later enables on the same day take the already-claimed branch.
        int cashReward = cashAmounts[PlayerPrefs.GetInt("DAY_NUM", 1) - 1];
        GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + cashReward);
        GameManager.instance.ShowGenericNotification(cashAmountStrings[PlayerPrefs.GetInt("DAY_NUM", 1) - 1] + " cash added", 1);
        getItButtonA.SetActive(false);
        PlayerPrefs.SetInt("LAST_BONUS_REWARDED_DAY_NUMBER", PlayerPrefs.GetInt("DAY_NUM", 0));
        GoogleAnalyticsV4.instance.LogEvent("DailyBonusRewarded", PlayerPrefs.GetInt("DAY_NUM", 1).ToString(), "", 1);
    }
    public void RemoveDailyBonusScreen()
    {
        Debug.Log("RemoveDailyBonusScreen");
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Shown as total hours:minutes:seconds without zero padding: 1 day 2 h 5 min 7 s reads
        // 26:5:7.
        TimeSpan countDownForDay1 = launchDateAndTimePlus24 - System.DateTime.Now;
        timerTextB.text = (countDownForDay1.Days * 24 + countDownForDay1.Hours).ToString() + ":" + countDownForDay1.Minutes + ":" + countDownForDay1.Seconds;


        TimeSpan countDownForDay2 = launchDateAndTimePlus48 - System.DateTime.Now;
        timerTextC.text = (countDownForDay2.Days * 24 + countDownForDay2.Hours).ToString() + ":" + countDownForDay2.Minutes + ":" + countDownForDay2.Seconds;

        TimeSpan countDownForDay3 = launchDateAndTimePlus72 - System.DateTime.Now;
        timerTextD.text = (countDownForDay3.Days * 24 + countDownForDay3.Hours).ToString() + ":" + countDownForDay3.Minutes + ":" + countDownForDay3.Seconds;

    }
}
