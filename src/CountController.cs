/*
 * Keeps the session score and shows it, the best score and the coin total in three Text fields.
 * Additions made less than BONUS_TIME apart earn combo multipliers. Start sets Instance and resets
 * the count, so it must run before AddToCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountController : MonoBehaviour
{
	// constants
	const float BONUS_TIME = 1.0f;
	
	// reference
	public static CountController Instance;
	
	// Ui fields
	public Text countText;
	public Text bestText;
	public Text totalText;
	
	private float lastCountAdditionTime;
	
	
	// private
	private int bonusCount;
	private string countString;
	
	
	public int count;
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
		
		count = 0;
		bonusCount = 1;
		countText.text = count.ToString();
		bestText.text = CoreController.Instance.UserDataManager.BestScore.ToString();
		totalText.text = CoreController.Instance.UserDataManager.CoinCount.ToString();
	}
	

	public void AddToCount(int countAddition)
	{
		// Three calls of 10 in quick succession give 10 (smash), then 20 as "+10+20" (smash
		// combo), then 30 as "+10+20+30" (smash combo x 2), totalling 60. lastCountAdditionTime
		// starts at 0, so a call in the first second takes this branch.
		if (Time.time - lastCountAdditionTime < BONUS_TIME) {
			bonusCount++;
			countAddition *= bonusCount;
			countString = countString + "+" + countAddition.ToString();
			
			if (bonusCount == 2) {
				SpeechDisplay.Instance.ShowText("smash combo", countString);
			}
			else {
				SpeechDisplay.Instance.ShowText("smash combo x " + (bonusCount - 1).ToString(), countString);
			}
			
		}
		else
		{
			countString = "+" + countAddition.ToString();
			bonusCount = 1;
			
			SpeechDisplay.Instance.ShowText("smash", countString);
		}
		
		count += countAddition;
		DisplayCount();
		
		lastCountAdditionTime = Time.time;
	}
	
	
	public void AddTimeBonus(int countAddition)
	{
		SpeechDisplay.Instance.ShowText("time bonus", countAddition.ToString());
		
		count += countAddition;
		DisplayCount();
	}
	
	
	public void DisplayCount()
	{
		countText.text = count.ToString();
		
		if (count > CoreController.Instance.UserDataManager.BestScore) {
			bestText.text = count.ToString();
		}
		
		// The total shown adds the session count to stored coins, and the best text changes only
		// while the count beats the stored best.
		totalText.text = (CoreController.Instance.UserDataManager.CoinCount + count).ToString();
	}
}
