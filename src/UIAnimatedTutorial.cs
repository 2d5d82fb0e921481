/*
 * Drives an animated, step-by-step tutorial overlay with four separate tours, each an array of
 * UITutorialStepInfo. GoToStep moves a single window from the previous step's anchor to the new
 * step's anchor. It sets up the transform and height tweens, swaps arrows and shadows, and fades
 * the Next button; a coroutine then starts the tweens on the following frame. The fields lastStep
 * and lastType hold the tutorial's position and are shared by every step method. The GoTo* methods
 * serve as step actions that switch game pages, and FinishTutorial writes the PlayerPrefs flags
 * that UITutorial reads.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIAnimatedTutorial : MonoBehaviour
{
    /// <summary>
    /// One array of step definitions per tour; getInfo picks the array that matches a TutorialType.
    /// </summary>
    public UITutorialStepInfo[] targetInfo;
    public UITutorialStepInfo[] personalTargetInfo;
    public UITutorialStepInfo[] financeTargetInfo;
    public UITutorialStepInfo[] infraTargetInfo;
    public UIAnimatedTutorialWindow window;
    public UILabel windowText;
    public GameObject nextBtn;
    public UILabel btnText;
    private TweenTransform windowTweener;
    private TweenHeight heightTweener;
    private UIAlphaFade buttonFader;
    /// <summary>
    /// Index of the step on screen, within the array for lastType; GoToStep reads it as the tween's
    /// starting point.
    /// </summary>
    public int lastStep;
    public TutorialType lastType;
    public UIPageOffice tabOffice;
    public UIPageTournament tabTournament;
    public UIPageTeam tabTeam;
    public UIPageTransfers tabTransfers;
    public UITabManager tabGame;

    public enum TutorialType
    {
        Main, Personal, Infrastructure, Finance
    }

    /// <summary>
    /// Page references left unset in the inspector are looked up at runtime, so the step actions
    /// below can use them.
    /// </summary>
    private void Start()
    {
        if (!tabOffice)
            tabOffice = GameObjectExtensions.HardFindClass(typeof(UIPageOffice)) as UIPageOffice;
        if (!tabTournament)
            tabTournament = GameObjectExtensions.HardFindClass(typeof(UIPageTournament)) as UIPageTournament;
        if (!tabTeam)
            tabTeam = GameObjectExtensions.HardFindClass(typeof(UIPageTeam)) as UIPageTeam;
        if (!tabTransfers)
            tabTransfers = GameObjectExtensions.HardFindClass(typeof(UIPageTransfers)) as UIPageTransfers;
    }

    public void GoToSponsors()
    {
        tabOffice.GoToSponsors();
    }

    public void GoToOffice()
    {
        tabGame.GoToPage(1);    // "Office"
        tabOffice.GoToMain();
    }

    public void GoToPersonal()
    {
        tabOffice.GoToPersonal();
    }

    public void GoToInfrastruecture()
    {
        tabGame.GoToPage(5);    // "Infra"
    }

    public void GoToBank()
    {
        tabGame.GoToPage(7);    // "Bank"
    }

    /// <summary>
    /// Simulates a click on the shop item button. UIButton.current is set during the onClick
    /// delegates so that handlers which read it see this button, and it is cleared afterwards.
    /// </summary>
    public void ExpandShop()
    {
        var shopItemButton = GameObject.Find("1 ItemShop").GetComponent<UIButton>();
        if (shopItemButton)
        {
            UIButton.current = shopItemButton;
            EventDelegate.Execute(shopItemButton.onClick);
            UIButton.current = null;
        }
    }

    public void GoToTournament()
    {
        tabGame.GoToPage(3);    // "Tournament"
    }

    public void GoToLigue()
    {
        tabGame.GoToPage(3);    // "Tournament"
        tabTournament.GoToLeague();
    }

    public void GoToCalendar()
    {
        tabTournament.GoToCalendar();
    }

    public void GoToTeam()
    {
        tabGame.GoToPage(2);    // "My team"
    }

    public void GoToLineUp()
    {
        tabTeam.GoToLineUp();
    }

    public void GoToTransfers()
    {
        tabGame.GoToPage(4);    // "Transfer"
        tabTransfers.GoToTransfers();
    }

    public void GoToTactics()
    {
        tabTeam.GoToTactics();
    }

    public void GoToTraining()
    {
        tabTeam.GoToTraining();
    }

    public void GoToMatch()
    {
        tabTournament.StartQuickMatch();
    }

    /// <summary>
    /// Writes the same PlayerPrefs keys that UITutorial's isComplete properties read. Main and any
    /// other type fall through to the plain "tutorial" key.
    /// </summary>
    public void FinishTutorial()
    {
        switch (lastType)
        {
            case TutorialType.Personal:
                {
                    PlayerPrefs.SetInt("tutorialPersonal", 1);
                    break;
                }
            case TutorialType.Finance:
                {
                    PlayerPrefs.SetInt("tutorialFinance", 1);
                    break;
                }
            case TutorialType.Infrastructure:
                {
                    PlayerPrefs.SetInt("tutorialInfrastructure", 1);
                    break;
                }
            default:
                {
                    PlayerPrefs.SetInt("tutorial", 1);
                    break;
                }
        }
	    nextBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Main and any unlisted type fall back to targetInfo.
    /// </summary>
    private UITutorialStepInfo[] getInfo(TutorialType type) 
    {
        UITutorialStepInfo[] info;
        switch (type)
        {
            case TutorialType.Personal:
                {
                    info = personalTargetInfo;
                    break;
                }
            case TutorialType.Finance:
                {
                    info = financeTargetInfo;
                    break;
                }
            case TutorialType.Infrastructure:
                {
                    info = infraTargetInfo;
                    break;
                }
            default:
                {
                    info = targetInfo;
                    break;
                }
        }
        return info;
    }

    [ContextMenu("First Step")]
    public void MenuFirstStep()
    {
        GoToStep(0, lastType);
    }

    [ContextMenu("Current Step")]
    public void MenuCurrentStep()
    {
        GoToStep(lastStep, lastType);
    }

    /// <summary>
    /// Runs the current step's actions before advancing. An exception is only logged, so the tour
    /// still moves on. The modulo wraps to the start: with 5 steps and lastStep 4, the next step is
    /// (4 + 1) % 5 = 0.
    /// </summary>
    [ContextMenu("Next Step")]
    public void GoToNextStep()
    {
        UITutorialStepInfo[] info = getInfo(lastType);
        try
        {
            EventDelegate.Execute(info[lastStep].actions);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex, this);
        }
        GoToStep((lastStep + 1) % info.Length, lastType);
    }

    /// <summary>
    /// Editor helper that jumps straight to the final step of the given tour.
    /// </summary>
    [ContextMenu("Last Step")]
    public void MenuLastStep(TutorialType type = TutorialType.Main)
    {
        UITutorialStepInfo[] info = getInfo(type);
        GoToStep(info.Length - 1, type);
    }

    /// <summary>
    /// Indexes the chosen type's array with lastStep, which is only valid when that type matches
    /// lastType.
    /// </summary>
    public void setBtnVisibility(TutorialType type = TutorialType.Main)
    {
        UITutorialStepInfo[] info = getInfo(type);
        nextBtn.SetActive(info[lastStep].nextBtnVisible);
    }

    /// <summary>
    /// Intended for a tweener callback; UITweener.current is the tweener that is firing.
    /// </summary>
    public void disableCurrentGameObject()
    {
        UITweener.current.gameObject.SetActive(false);
    }

    /// <summary>
    /// Animates from the previous step (lastStep) to the new one, so lastStep must hold the old
    /// step until the end of this method. Another tour starts from its own step 0.
    /// </summary>
    public void GoToStep(int step, TutorialType type = TutorialType.Main)
    {
        // Moving to another tour resets lastStep to 0, so the "from" values come from the new
        // tour's step 0 and not from an index into the old array.
        UITutorialStepInfo[] info = getInfo(type);
        if (type != lastType)
            lastStep = 0;
        lastType = type;
        try
        {
            // A failing initialization is logged and the step is still shown.
            EventDelegate.Execute(info[step].initializations);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex, this);
        }
        // A step without custom text uses the "NEXT" localization key.
        btnText.text = Localization.Get(info[step].customNextBtnText == string.Empty ? "NEXT" : info[step].customNextBtnText);

        // Components are cached on first use, so this method also works when it is called from the
        // editor context menu before Start.
        if (!windowTweener)
        {
            windowTweener = window.GetComponent<TweenTransform>();
        }
        if (!heightTweener)
        {
            heightTweener = window.GetComponent<TweenHeight>();
        }
        if (!buttonFader)
        {
            buttonFader = nextBtn.GetComponent<UIAlphaFade>();
            if (buttonFader)
            {
                // Clearing tweenTarget stops UIButtonColor from tinting the button while
                // UIAlphaFade controls its alpha.
                nextBtn.GetComponent<UIButtonColor>().tweenTarget = null;
            }
        }

        // On step 1 the window jumps to the previous step's anchor (step 0 when a tour has just
        // started), so the tween starts from there.
        if (step == 1)
        {
            window.transform.position = info[lastStep].transform.position;
        }

        // In play mode only the tween endpoints are set here and the coroutine plays them; outside
        // play mode the window is placed directly.
        if (Application.isPlaying)
        {
            windowTweener.from = info[lastStep].transform;
            windowTweener.to = info[step].transform;
            heightTweener.from = info[lastStep].height;
            heightTweener.to = info[step].height;
        }
        else
        {
            window.transform.position = info[step].transform.position;
            window.GetComponent<UIWidget>().height = info[step].height;
        }
        windowText.text = info[step].text;

        // The button only fades when its visibility actually changes. It is activated first so
        // that the fader can run even when hiding.
        if (buttonFader && Application.isPlaying)
        {
            if (info[lastStep].nextBtnVisible != info[step].nextBtnVisible)
            {
                nextBtn.SetActive(true);
                if (info[step].nextBtnVisible)
                {
                    buttonFader.Show();
                }
                else
                {
                    buttonFader.Hide();
                }
            }
        }
        else
        {
            nextBtn.SetActive(info[step].nextBtnVisible);
        }

        // The previous step's shadow and arrow are faded out when they have a fader in play mode,
        // and deactivated otherwise.
        GameObject shadowGo = info[lastStep].shadow;
        UIAlphaFade fade = shadowGo.GetComponent<UIAlphaFade>();
        if (fade && Application.isPlaying)
        {
            fade.Hide();
        }
        else
        {
            shadowGo.SetActive(false);
        }
        GameObject arrowGo = info[lastStep].arrow;
        fade = arrowGo.GetComponent<UIAlphaFade>();
        if (fade && Application.isPlaying)
        {
            fade.Hide();
        }
        else
        {
            arrowGo.SetActive(false);
        }
        // The new arrow is activated before Show so that the fade is visible.
        arrowGo = info[step].arrow;
        fade = arrowGo.GetComponent<UIAlphaFade>();
        arrowGo.SetActive(true);
        if (fade && Application.isPlaying)
        {
            fade.Show();
        }

        // Updated only after every read of the previous step, because the tween "from" values
        // depend on the old index.
        lastStep = step;

        if (Application.isPlaying)
        {
            // The coroutine is started by name, passing type as its single argument.
            StartCoroutine("PlayOnNextFrame", type);
        }
        else
        {
            GameObject shadow = info[lastStep].shadow;
            shadow.SetActive(true);
        }
    }

    /// <summary>
    /// Waits one frame, then resets both tweens and samples them at 0 so the window is drawn at the
    /// "from" state before it becomes active and plays. After 0.25 seconds it shows the shadow of
    /// lastStep, which by then is the new step.
    /// </summary>
    private IEnumerator PlayOnNextFrame(TutorialType type = TutorialType.Main)
    {
        UITutorialStepInfo[] info = getInfo(type);
        yield return 0;
        heightTweener.enabled = windowTweener.enabled = true;
        windowTweener.ResetToBeginning();
        heightTweener.ResetToBeginning();
        windowTweener.Sample(0, false);
        heightTweener.Sample(0, false);
        window.gameObject.SetActive(true);
        windowTweener.Play();
        heightTweener.Play();
        yield return new WaitForSeconds(0.25f);
        GameObject shadow = info[lastStep].shadow;
        shadow.SetActive(true);
        UIAlphaFade fade = shadow.GetComponent<UIAlphaFade>();
        if (fade)
        {
            fade.Show();
        }
    }
}
