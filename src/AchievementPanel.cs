/*
 * Fills one list entry for an achievement: its localized name, formatted description, a locked or
 * unlocked tint, and a progress fill of CurrentProgress over MaxProgress. If the achievement is
 * unlocked, its reward is unclaimed and it pays gold, a reward button appears. Clicking that
 * button grants the gold, may advance the achievement a level and rebuilds the parent
 * ProfileWindow. Clicking the panel itself opens a share dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AchievementPanel : MonoBehaviour,IPointerClickHandler
{

	public Text nameField;
	public Text descriptionField;
	public Color lockedColor;
	public Color unlockedColor;
	public Achievement achievement;
	public Button rewardButton;
	public Image progressImage;

	public void Setup (Achievement ach)
	{
		if (nameField != null) {
			nameField.text = XLocalization.Get (ach.name);
		}
		if(descriptionField != null)
		    descriptionField.text = ach.Description;
		GetComponent<Image> ().color = ach.Unlocked ? unlockedColor : lockedColor;
		achievement = ach;

		if (rewardButton != null) {
			// Only gold decides whether the button appears, since the XP was already granted at
			// unlock by AchievementsManager.AddProgress.
			if (!ach.rewardReceived && ach.Unlocked && ach.RewardedGold > 0) {
				rewardButton.gameObject.SetActive (true);
				rewardButton.GetComponentInChildren<Text> ().text = "+" + ach.RewardedGold;
				rewardButton.onClick.AddListener (() => {
					ach.rewardReceived = true;
					// RewardedGold is read before NextLevel, because for repeated achievements it
					// depends on currentLevel.
					AchievementsManager.AddGold (ach.RewardedGold);
					rewardButton.gameObject.SetActive (false);
				// Если достижение без уровней с вычислением по формуле или имеет уровни и способ вычисления - ручной
				// И текущий уровень не последний
				if ((ach.repeated && ach.calculatingMethod == Achievement.CalculatingMethod.FUNCTION)
					|| (ach.calculatingMethod == Achievement.CalculatingMethod.MANUAL && ach.currentLevel < ach.achLevels.Count - 1)) {
							// Clearing the flag lets the next level's reward be claimed once its
							// target is met; otherwise the flag stays set and the button does not
							// come back.
							ach.rewardReceived = false;
							ach.NextLevel ();
						}
						// Rebuilds every panel so this one shows its new level, target and reward.
						GetComponentInParent<ProfileWindow> ().Setup ();
					});
			} else {
				rewardButton.gameObject.SetActive (false);
			}
		}

		if (progressImage != null) {
			// Image.fillAmount clamps to 0..1, so progress past the target shows a full bar.
			progressImage.fillAmount = (float)ach.CurrentProgress / (float)ach.MaxProgress;
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		SharingUI.Instance.Show ("Share with friends",string.Empty,string.Empty,string.Format("I got the achievement: {0}",achievement.name),null,null);
	}
}
