using UnityEngine;

public class AlertWindowWithNoFunctions : MonoBehaviour
{
    private GameObject go;

    // Use this for initialization
    void Start()
    {
        go = gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Hide()
    {
        go.SetActive(false);
    }

    /// <summary>
    /// Show may run before Start has cached go, so the cache is filled here too.
    /// </summary>
    public void Show()
    {
        if (go == null) go = gameObject;
        go.SetActive(true);
        // Lets child components such as UIRestBoostAlert refresh the manager's name and flag each
        // time the window opens.
        BroadcastMessage("RepaintManager");

    }

    public void GoToMain()
    {
        FootballManager.Instance.WndIngame.GetComponent<UITabManager>().GoToPage(1);
    }


    /// <summary>
    /// Only opens the match when both the last match and its entry in DataMatch.All exist.
    /// </summary>
    public void GoToShowMatch()
    {
        // DataMatch.All - если игра была запущена с главного меню, переходить на матч нельзя, тк All пустой, список матчей сформируется позже
        if (DataClub.instance.lastMatch != null)
        {
            int lastMatchId = DataClub.instance.lastMatch.Id;
            if (DataMatch.All.ContainsKey(lastMatchId))
            {
                FootballManager.Instance.curMatch = DataMatch.All[lastMatchId];
                FootballManager.Instance.ShowMatch();
            }
        }
        gameObject.SetActive(false);
    }

}
