using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Speech bubble that shows the score messages during a run.
/// </summary>
public class SpeechDisplay : MonoBehaviour
{
	public static SpeechDisplay Instance;

	public Text TitleText;
	public Text CountText;
	public Animator SpeechAnimator;

	void Start ()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the title and the count in the bubble.
	/// </summary>
	public void ShowText(string title, string count)
	{
		TitleText.text = title;
		CountText.text = count;
		SpeechAnimator.SetTrigger("SHOW");
	}
}
