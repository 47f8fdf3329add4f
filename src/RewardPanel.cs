/*
 * Grants one chest reward each time the panel is enabled. It plays the chest sound, sets the
 * reward weights and rolls for a reward. It applies the reward to GameInfo, refreshes the team and
 * weapon screens, shows the result and checks achievement progress. The weight, image, name and
 * count arrays are indexed by the Reward enum, so they must follow its order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RewardPanel : MonoBehaviour
{
    public enum Reward { exp, gold, steroids, weapon, worm }

    public string[] rewardNames;
    public Sprite[] rewardImages;
    public float weaponProbabilityMultiplier, wormProbabilityMultiplier;
    public float[] probabilities;
    public int[] rewardCounts;
    public int rewardEpsilon;

    [HideInInspector]
    public int rewardCount;
    public Image rewardImage;
    public Text rewardText;
    public Text rewardCountText;
    [HideInInspector]
    public Reward reward;

    void Awake()
    {
        // The worm picture follows the chosen theme.
        rewardImages[(int)Reward.worm] = GameInfo.Instance.wormSprites[(int)GameInfo.wormTheme];
    }

    void Update()
    {

    }

    void OnEnable()
    {
        MenuManager.Instance.PlayOneShot(MenuManager.Instance.chestOpened);
        InitiallizeProbabilities();
        ChooseReward();
        UpdateRewardTextsAndImages();
        CheckAchievements();
    }

    /// <summary>
    /// Runs on every opening, so progress is added again each time a condition still holds; the
    /// last one needs at least three worms, five weapons and every worm and weapon level at 10 or
    /// more.
    /// </summary>
    void CheckAchievements()
    {
        if(GameInfo.wormExp.Count >= 3)
            AchievementsManager.AddProgress("3", 1);
        if (GameInfo.weaponExp.Count >= 5)
            AchievementsManager.AddProgress("4", 1);
        if(GameInfo.wormExp.Count >= 3 && GameInfo.weaponExp.Count >= 5)
        {
            bool isGood = true;
            foreach(var wLvl in GameInfo.weaponLevels.Values)
            {
                if (wLvl < 10) isGood = false;
            }
            foreach (var wLvl in GameInfo.wormLevels)
            {
                if (wLvl < 10) isGood = false;
            }
            if (isGood)
                AchievementsManager.AddProgress("5", 1);
        }
    }

    /// <summary>
    /// Worm and weapon weights grow with how many are still missing. Two missing worms at
    /// multiplier 5 and two missing weapons at multiplier 10 give 10 and 20, and exp, gold and
    /// steroids share the remaining 70, about 23.33 each.
    /// </summary>
    void InitiallizeProbabilities()
    {
        probabilities[(int)Reward.worm] = (GameInfo.Instance.maxWormsCount - GameInfo.wormLevels.Count) * wormProbabilityMultiplier;
        probabilities[(int)Reward.weapon] = (GameInfo.Instance.weaponSprites.Length - GameInfo.weaponLevels.Count) * weaponProbabilityMultiplier;
        for (int i = 0; i < 3; i++)
        {
            probabilities[i] = (100 - probabilities[(int)Reward.worm] - probabilities[(int)Reward.weapon]) / 3;
        }
    }

    void ChooseReward()
    {
        // Walks the weights as a cumulative scale: a roll of 50 passes exp and gold at 23.33 each,
        // leaving 3.33, which falls in steroids. If the roll outlasts every weight, reward keeps
        // its previous value.
        float rand = UnityEngine.Random.Range(0f, 100f);
        int length = rewardNames.Length;
        for (int i = 0; i < length; i++)
        {
            if (rand > probabilities[i])
            {
                rand -= probabilities[i];
            }
            else
            {
                reward = (Reward)i;
                break;
            }
        }
        switch (reward)
        {
            case Reward.exp:
                ChooseRewardCount();
                AchievementsManager.AddXP(rewardCount);
                break;
            case Reward.gold:
                ChooseRewardCount();
                AchievementsManager.AddGold(rewardCount);
                break;
            case Reward.steroids:
                ChooseRewardCount();
                RewardBySteroids(rewardCount);
                break;
            case Reward.weapon:
                AddNewWeapon();
                break;
            case Reward.worm:
                AddNewWorm();
                break;
        }
    }

    /// <summary>
    /// Adds the amount as experience to every worm and every owned weapon, then refreshes both
    /// screens and saves both sets.
    /// </summary>
    public static void RewardBySteroids(int steroidsCount)
    {
        int length = GameInfo.wormExp.Count;
        for (int i = 0; i < length; i++)
        {
            GameInfo.wormExp[i] += steroidsCount;
        }
        // Enumerating a copy lets the loop write into GameInfo.weaponExp without changing the
        // dictionary being enumerated.
        Dictionary<int, int> _weaponExp = new Dictionary<int, int>(GameInfo.weaponExp);
        foreach (KeyValuePair<int, int> kvp in _weaponExp)
        {
            GameInfo.weaponExp[kvp.Key] += steroidsCount;
        }
        TeamPanel.Instance.UpdateExp();
        WeaponManager.Instance.UpdateExp();
        GameInfo.SaveWorms();
        GameInfo.SaveWeapon();
    }

    void ChooseRewardCount()
    {
        // Integer Random.Range excludes the maximum, so a base of 100 with epsilon 10 yields 90 to
        // 109.
        rewardCount = UnityEngine.Random.Range(rewardCounts[(int)reward] - rewardEpsilon, rewardCounts[(int)reward] + rewardEpsilon);
    }

    /// <summary>
    /// Picks uniformly among weapon indices not yet in weaponLevels and adds the chosen one at
    /// level 1 with no experience. Its sprite goes into the weapon image slot, so the result shows
    /// that weapon.
    /// </summary>
    void AddNewWeapon()
    {
        List<int> weaponInds = new List<int>();
        for (int i = 0, length = GameInfo.Instance.weaponSprites.Length; i < length; i++)
        {
            weaponInds.Add(i);
        }
        foreach (int key in GameInfo.weaponLevels.Keys)
        {
            weaponInds.Remove(key);
        }
        rewardCount = rewardCounts[(int)Reward.weapon];
        int randInd = UnityEngine.Random.Range(0, weaponInds.Count);
        GameInfo.weaponLevels.Add(weaponInds[randInd], 1);
        GameInfo.weaponExp.Add(weaponInds[randInd], 0);
        rewardImages[(int)reward] = GameInfo.Instance.weaponSprites[weaponInds[randInd]];
        GameInfo.SaveWeapon();
        TeamPanel.Instance.InitiallizeAvailableWeapon();
        WeaponManager.Instance.UpdateWeapons();
    }

    void AddNewWorm()
    {
        // A worm is added only below the maximum, but the count, the save and the team panel
        // refresh happen either way.
        if (GameInfo.wormLevels.Count < GameInfo.Instance.maxWormsCount)
        {
            GameInfo.wormLevels.Add(1);
            GameInfo.wormExp.Add(0);
        }
        rewardCount = rewardCounts[(int)Reward.worm];
        GameInfo.SaveWorms();
        TeamPanel.Instance.UpdateWorms();
        TeamPanel.Instance.LoadChosenWeapons();
        TeamPanel.Instance.InitiallizeAvailableWeapon();
        TeamPanel.Instance.SaveChosenWeapons();
        TeamPanel.Instance.UpdateWeaponImages();
    }

    void UpdateRewardTextsAndImages()
    {
        rewardText.text = string.Format(XLocalization.Get("You gain") + " {0} " + XLocalization.Get(rewardNames[(int)reward]) + ".", rewardCount);
        rewardImage.sprite = rewardImages[(int)reward];
        rewardCountText.text = string.Format("x{0}", rewardCount);
    }

    /// <summary>
    /// Hiding the panel means the next enable runs OnEnable again and grants a new reward.
    /// </summary>
    public void BackButton()
    {
        gameObject.SetActive(false);
    }
}
