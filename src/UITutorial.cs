/*
 * Opens the animated tutorial tours and keeps their completion flags in PlayerPrefs. Each
 * isComplete property reads or writes one key, and a missing key counts as not completed. These
 * are the same keys that UIAnimatedTutorial.FinishTutorial sets. OpenTutorial checks the flag for
 * the requested tour and starts it at step 1.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour
{
    public UIAnimatedTutorial animatedTutorial;

    public bool isComplete
    {
        set { PlayerPrefs.SetInt("tutorial", (value ? 1 : 0)); }
        get { return PlayerPrefs.GetInt("tutorial", 0) != 0; }
    }

    public bool isCompletePersonal
    {
        set { PlayerPrefs.SetInt("tutorialPersonal", (value ? 1 : 0)); }
        get { return PlayerPrefs.GetInt("tutorialPersonal", 0) != 0; }
    }

    public bool isCompleteFinance
    {
        set { PlayerPrefs.SetInt("tutorialFinance", (value ? 1 : 0)); }
        get { return PlayerPrefs.GetInt("tutorialFinance", 0) != 0; }
    }

    public bool isCompleteInfrastructure
    {
        set { PlayerPrefs.SetInt("tutorialInfrastructure", (value ? 1 : 0)); }
        get { return PlayerPrefs.GetInt("tutorialInfrastructure", 0) != 0; }
    }

    /// <summary>
    /// The tour opens when it is not yet completed or when force is true; otherwise nothing
    /// changes.
    /// </summary>
    public void OpenTutorial(bool force = false, UIAnimatedTutorial.TutorialType type = UIAnimatedTutorial.TutorialType.Main)
    {
        bool completed = false;
        switch (type)
        {
            case UIAnimatedTutorial.TutorialType.Personal:
                {
                    completed = isCompletePersonal;
                    break;
                }
            case UIAnimatedTutorial.TutorialType.Finance:
                {
                    completed = isCompleteFinance;
                    break;
                }
            case UIAnimatedTutorial.TutorialType.Infrastructure:
                {
                    completed = isCompleteInfrastructure;
                    break;
                }
            default:
                {
                    completed = isComplete;
                    break;
                }
        }
        if (!completed || force)
        {
            gameObject.SetActive(true);
            animatedTutorial.gameObject.SetActive(true);
            GoToStepOne(type);
        }
    }

    /// <summary>
    /// Starting at step 1 makes GoToStep place the window at step 0's anchor first, since switching
    /// tour resets lastStep to 0.
    /// </summary>
    public void GoToStepOne(UIAnimatedTutorial.TutorialType type)
    {
        animatedTutorial.GoToStep(1, type);
    }

    /// <summary>
    /// Whatever tour is running, this marks only the main tutorial as complete.
    /// </summary>
    public void CancelTutorial(GameObject go)
    {
        go.SetActive(false);
        isComplete = true;
    }
}
