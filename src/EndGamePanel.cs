/*
 * End-of-run screen: Show banks the run's count into the saved coin total, updates the best score
 * and the leaderboard, then picks the reward or no-reward panel. Choosing the rewarded video
 * subscribes to AdCompleteEvent, and a finished ad adds a 400-coin bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;



public class EndGamePanel : MonoBehaviour
{
    public Text CountText;
    public Text CountText2;
    public GameObject DisplayPanel;
    public GameObject PanelReward;
    public GameObject PanelNoReward;
    public GameObject ConfirmationPanel;




    public void Show()
    {
        DisplayPanel.SetActive(true);
        // Each call adds the count again, so Show should run once per run; e.g. 500 saved coins
        // and a count of 120 give 620.
        CoreController.Instance.UserDataManager.CoinCount = CoreController.Instance.UserDataManager.CoinCount + CountController.Instance.count;
        CountText.text = "+ " + CountController.Instance.count.ToString() + " Smash Cash!";
        CountText2.text = "+ " + CountController.Instance.count.ToString() + " Smash Cash!";

        // Strictly greater, so a tie leaves BestScore unchanged.
        if (CountController.Instance.count > CoreController.Instance.UserDataManager.BestScore)
        {
            CoreController.Instance.UserDataManager.BestScore = CountController.Instance.count;
        }

        GooglePlayManager.Instance.OnAddScoreToLeaderBorad(CountController.Instance.count);

        ShowRewardButton();
    }




    private void onReportComplete(bool success)
    {

    }




    public void OnPlayClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        LoadSceneCommand loadSceneCommand = new LoadSceneCommand(SceneNames.Play2.ToString());
        loadSceneCommand.Execute();
    }




    public void OnHomeClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);

        LoadSceneCommand loadSceneCommand = new LoadSceneCommand(SceneNames.Splash.ToString());
        loadSceneCommand.Execute();
    }




    public void OnLeaderboardClick()
    {
        GooglePlayManager.Instance.OnShowLeaderBoard();
    }




    private void ShowRewardButton()
    {
        // Purchasers never see the reward offer, even with an ad ready.
        if (AdController.Instance.IsRewardedAdAvailable() && !CoreController.Instance.UserDataManager.IsPurchased)
        {
            PanelReward.SetActive(true);
            PanelNoReward.SetActive(false);
        }
        else
        {
            PanelReward.SetActive(false);
            PanelNoReward.SetActive(true);
        }
    }




    public void OnRewardVideoClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        // Swapping panels first hides the reward button, so the ad cannot be requested twice from
        // this screen.
        PanelReward.SetActive(false);
        PanelNoReward.SetActive(true);
        // Subscribed before the video starts, so a completion raised during ShowRewardedVideo is
        // still caught.
        CoreController.Instance.EventManager.AddListener<AdCompleteEvent>(OnRewardAdComplete, EventDispatcher.Priority.DEFAULT);
        AdController.Instance.ShowRewardedVideo();
    }




    private bool OnRewardAdComplete(AdCompleteEvent adCompleteEvent)
    {
        // Unsubscribes on any outcome, so each subscription handles only the first AdCompleteEvent
        // after it.
        CoreController.Instance.EventManager.RemoveListener<AdCompleteEvent>(OnRewardAdComplete);
        // Skipped or failed ads remove the listener but grant nothing.
        if(adCompleteEvent.result == ShowResult.Finished)
        {
            CoreController.Instance.UserDataManager.CoinCount = CoreController.Instance.UserDataManager.CoinCount + 400;
            // Show has already credited the run, so the total is the saved count alone.
            CountController.Instance.totalText.text = CoreController.Instance.UserDataManager.CoinCount.ToString();
        }

        return false;
    }
}
