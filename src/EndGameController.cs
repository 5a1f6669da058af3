/*
 * Runs the countdown shown in CountdownText. Passing a finish line banks any remaining seconds as
 * a bonus, advances the spawn settings, resets the count to 60, restarts the countdown, retints
 * the world and plays a sound. Each tick waits CharacterSpawnController.TimePerSecond seconds,
 * beeps from 10 down to 1 and, at zero, stops the countdown and hits the player.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EndGameController : MonoBehaviour {

	public static EndGameController Instance;

	public Text CountdownText;
	private int STARTING_TIME = 60;

	private int currentTime;
	private bool isCountdownActive;

	public EndGameController()
	{
	}

	public void Start () {
		Instance = this;
		CountdownText.text = Utils.IntToSecond(STARTING_TIME);
	}

	public void OnFinishLineCreated () {

	}

	public void OnFinishLinePassed () {
		// Add remaining time as bonus
		if(isCountdownActive) {
			CountController.Instance.AddTimeBonus(currentTime);
		}

		CharacterSpawnController.Instance.NextPedestrianSpawnSettings();

		// Reset
		currentTime = STARTING_TIME;
		CountdownText.text = Utils.IntToSecond(currentTime);

		
		// Stopping first keeps only one countdown ticking after repeated passes.
		StopAllCoroutines();
		StartCoroutine(CountdownRoutine());

		WorldTintController.Instance.ChangeTintScheme();

		AudioManager.Instance.PlayOneShot(AudioManager.Instance.TimerFinish);
	}

	public void StopCountDown () {
		StopAllCoroutines();
	}

	private IEnumerator CountdownRoutine () {
		while(true) {
			isCountdownActive = true;
			yield return new WaitForSeconds(CharacterSpawnController.Instance.TimePerSecond);
			currentTime--;
			CountdownText.text = Utils.IntToSecond(currentTime);
			if(currentTime <= 10 && currentTime > 0)
			{
				AudioManager.Instance.PlayOneShot(AudioManager.Instance.TimerBeep);
			}
			if(currentTime == 0) {
				// The current step still finishes the hit and the buzzer; the routine then ends at
				// its next yield.
				StopAllCoroutines();
				PlayerController.Instance.Hit(Vector3.zero);

				AudioManager.Instance.PlayOneShot(AudioManager.Instance.TimerBuzz);
			}
		}
	}
}
