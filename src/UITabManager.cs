/*
 * Switches between pages by tab: the tab at index i opens the page at index i, and one page is
 * open at a time. Awake registers tab clicks, hooks page tween finishes and opens page Current.
 * UpdateStates hides the previous page, shows the new one and moves the pressed look to its tab.
 * GoToPage can also follow a queue of indices down nested tab managers.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITabManager : MonoBehaviour
{
    public UIEventListener[] Tabs;
    public GameObject[] Pages;
    public int Current = 0;
    public bool transitionsEnabled = false; 

    private UIButton _lastPresedButton;
    private GameObject _lastOpenedPage;
    private readonly Dictionary<GameObject, GameObject> _tabsAndPages = new Dictionary<GameObject, GameObject>();


    void Awake()
    {
        // Tabs and pages pair by index up to the shorter array. A null tab gets no click handler
        // and no lookup entry, but its page can still be opened through GoToPage.
        for (int i = 0; i < Tabs.Length && i < Pages.Length; i++)
        {
            var tab = Tabs[i];
            var page = Pages[i];
            if (page != null)
            {
                UITweener tweener = page.GetComponent<UITweener>();
                if (tweener != null)
                {
                    tweener.onFinished.Add(new EventDelegate(OnFinishedTween));
                }
            }
            GameObject go;
            if (tab != null)
            {
                tab.onClick += OnClick;
                go = tab.gameObject;
                _tabsAndPages.Add(go, page);
            }
            else
            {
                go = null;
            }
            if (Current == i)
            {
                UpdateStates(go, page);
            }
        }        
    }

    void OnClick(GameObject tab)
    {
        GameObject page;
        if (!_tabsAndPages.TryGetValue(tab, out page))
        {
            return;
		}
        UpdateStates(tab, page);        
    }

    /// <summary>
    /// With transitions on and a tweener present, the old page plays its tween in reverse from its
    /// end state, and OnFinishedTween deactivates it; otherwise it is deactivated at once. The new
    /// page is activated, and its tween replays forward from the start when transitions are on.
    /// </summary>
    private void UpdateStates(GameObject tab, GameObject page)
    {
        //выключаем текущую страницу
        if (_lastOpenedPage != null)
        {
            UITweener lastPageTween = _lastOpenedPage.GetComponent<UITweener>();
            if (lastPageTween != null && transitionsEnabled)
            {
                lastPageTween.Sample(1f, false);
                lastPageTween.Play(false);
            }
            else
            {
                _lastOpenedPage.SetActive(false);
            }
        }

        _lastOpenedPage = page;

        //включаем новую
        if (_lastOpenedPage != null)
        {
            UITweener lastPageTween = _lastOpenedPage.GetComponent<UITweener>();
            if (lastPageTween != null && transitionsEnabled)
            {
                lastPageTween.enabled = true;
                lastPageTween.ResetToBeginning();
                lastPageTween.Sample(0f, false);
                lastPageTween.Play(true);
            }
            _lastOpenedPage.SetActive(true);
        }

        if (_lastPresedButton != null)
        {
            _lastPresedButton.SetState(UIButtonColor.State.Normal,false);
        }      
        if(tab!=null)
        {
            _lastPresedButton = tab.GetComponent<UIButton>();
            if (_lastPresedButton != null)
            {
                _lastPresedButton.SetState(UIButtonColor.State.Pressed, false);
            }
        }
        else
        {
            _lastPresedButton = null;
        }              
    }

    void Start()
    {
    }
	
	void Update () 
    {
        // Pressed is set again every frame, so the open tab's button shows Pressed whatever state
        // it was put into in between.
        if (_lastPresedButton!=null)
        {
            _lastPresedButton.SetState(UIButtonColor.State.Pressed, false);
        }
	}

    public void GoToPage(int i)
    {
        FootballManager.CloseAllCommonWindows();
        if (Tabs.Length <= i || Pages.Length <= i)
        {
            return;
        }
        UpdateStates(Tabs[i]==null?null:Tabs[i].gameObject, Pages[i]);
    }

    /// <summary>
    /// Opens the page for the first queued index, then passes the rest of the queue to a
    /// UITabManager on that page, if there is one. For example, a queue of 2 then 0 opens page 2
    /// here and page 0 of the manager inside it.
    /// </summary>
    public void GoToPage(Queue<int> q)
    {
        FootballManager.CloseAllCommonWindows();
        if (q.Count == 0)
        {
            return;
        }
        int i = q.Dequeue();
        if (Tabs.Length <= i || Pages.Length <= i)
        {
            return;
        }
        var page = Pages[i];
        UpdateStates(Tabs[i] == null ? null : Tabs[i].gameObject, page);
        UITabManager ltm = page.GetComponent<UITabManager>();
        if (ltm != null)
        {
            ltm.GoToPage(q);
        } 
    }

    private static void OnFinishedTween()
    {
        // Only reverse plays deactivate the page, so the forward tween that shows a page leaves it
        // active.
        if (UITweener.current.direction == AnimationOrTween.Direction.Reverse)
        {
            UITweener.current.gameObject.SetActive(false);
        }
    }
}
