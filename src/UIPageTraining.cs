/*
 * Keeps a grid of training rows in step with the club's roster, not counting transfer-listed
 * players, with Main cast, Substitute and Reserve headers placed between the groups. Repaint
 * refreshes rows that still exist, destroys rows for players who left and adds rows for new
 * players. The group header buttons and OnSelectAllClick toggle selection, and the training and
 * rest actions pass only the selected rows to TrainigController. The rest boost alert's OK button
 * either spends rest packs or opens the shop tab. FixedUpdate redraws the form recovery countdown
 * on every physics step.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPageTraining : UIClubAndFootballerEventListenerForm
{
    public UIFootballerTraining footballerPref;

    public UIFootballerTrainingGroup footballerGroupPref;

    public UIFootballerTraining selectedFootballer;

    public UIGrid footballersGrid;


    List<UIFootballerTraining> footballersList = new List<UIFootballerTraining>();
    public static UIPageTraining instance;

  

    [SerializeField] private UIRestBoostAlert RestBoostAlertWindow;
    [SerializeField] private UILabel FormRecoveryTimer;
    [SerializeField] private UIProgressBar FormRecoveryProgressBar;

    private TrainingIntensity CurrentIntensity;

    private UIShop ShopPage;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hiding the alert when the page closes means it is not already open the next time the page is
    /// shown.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        RestBoostAlertWindow.gameObject.SetActive(false);
    }

    void Start () {
        ListenToClub = true;
        // Start runs once per object, so this handler is added only once however many times the
        // page is enabled again.
        RestBoostAlertWindow.OnOk += OnAlertWindowRest;
        Repaint();
	}
	
	
	void Update () {
	
	}

    void FixedUpdate()
    {
        RepaintTimer();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Unity calls OnEnable before Start, so the first activation repaints twice; the second
        // pass adds nothing because rows are matched by id.
        Repaint();
    }
    
    public void Repaint()
    {
        // Repaint returns without changes until club data and its roster exist.
        if(DataClub.instance == null || DataClub.instance.FootballersWithoutTransferOnes == null) return;
        List<int> deleteList = new List<int>();
        // The header logic below needs Sub players to come after the main ones and Res players
        // after Sub, so the roster is sorted before rows are built.
        DataClub.instance.FootballersWithoutTransferOnes.Sort(DataFootballer.SortFootballersByCurrentPosition);
        for (int i = 0; i < footballersList.Count; i++) //удаляем тех.кто больше не входит в состав
        {
            // A kept row is given the current entry from DataFootballer.All so that it shows fresh
            // stats.
            if (DataClub.instance.FootballersWithoutTransferOnes.Contains(footballersList[i].data.Id)) //проверяем
            {
                footballersList[i].data = DataFootballer.All[footballersList[i].data.Id]; //текущие данные поставим
                footballersList[i].Repaint();
            }
            else
            {
                Destroy(footballersList[i].gameObject); //иначе уничтожаем
                deleteList.Add(i);
            }
        }
        // Indices are removed from last to first so that earlier removals don't shift later ones;
        // with deleteList {1, 3}, removing index 1 first would make index 3 point at what was
        // index 4.
        for (int i = deleteList.Count - 1; i > -1; i--)
        {
            footballersList.RemoveAt(deleteList[i]);
        }

        // groupsCreated starts at 0 on every call, and headers are made only alongside newly added
        // rows.
        int groupsCreated = 0;
        UIFootballerTrainingGroup header;
        for (int i = 0; i < DataClub.instance.FootballersWithoutTransferOnes.Count; i++) //тех.кто добавился добавляем
        {


            // Players who already have a row are skipped, so repeated calls never duplicate rows.
            if (!footballersList.Any(f => f.data.Id == DataClub.instance.FootballersWithoutTransferOnes[i])) //если id нет  - клонируем
            {
                UIFootballerTraining unit = Instantiate(footballerPref, footballersGrid.transform.position, footballersGrid.transform.rotation); //клонируем
                DataFootballer.All.TryGetValue(DataClub.instance.FootballersWithoutTransferOnes[i], out unit.data); //заносим данные


                if (groupsCreated == 0)
                {
                    header = Instantiate(footballerGroupPref, footballersGrid.transform.position, footballersGrid.transform.rotation);
                    header.groupNameLabel.text = Localization.Get("Main cast");

                    header.selectAllBtn.onClick.Add(new EventDelegate(OnSelectMainClick));
                    // Names join a three-digit roster index with a or b, so by name a header comes
                    // just before the row at the same index; for example, i = 12 gives 012a
                    // header, then 012b footballer.
                    header.name = "000a header";
                    header.transform.parent = footballersGrid.transform; //перемещаем в parent
                    header.transform.localScale = new Vector3(1f, 1f, 1f); //масштабируем до единицы
                    header.gameObject.SetActive(true);
                    groupsCreated++;
                }
                else
                {
                    // The Reserve header needs groupsCreated == 2, so when there are no Sub
                    // players, Res rows get no Reserve header.
                    if (groupsCreated == 1 && unit.data.PositionCurrent == FootballerPositions.Sub)
                    {
                        header = Instantiate(footballerGroupPref, footballersGrid.transform.position, footballersGrid.transform.rotation);
                        header.groupNameLabel.text = Localization.Get("Substitute");

                        header.selectAllBtn.onClick.Add(new EventDelegate(OnSelectSubClick));
                        header.name = i.ToString("D3") + "a header";
                        header.transform.parent = footballersGrid.transform; //перемещаем в parent
                        header.transform.localScale = new Vector3(1f, 1f, 1f); //масштабируем до единицы
                        header.gameObject.SetActive(true);
                        groupsCreated++;
                    }
                    else if (groupsCreated == 2 && unit.data.PositionCurrent == FootballerPositions.Res)
                    {
                        header = Instantiate(footballerGroupPref, footballersGrid.transform.position, footballersGrid.transform.rotation);
                        header.groupNameLabel.text = Localization.Get("Reserve");

                        header.selectAllBtn.onClick.Add(new EventDelegate(OnSelectResClick));
                        header.name = i.ToString("D3") + "a header";
                        header.transform.parent = footballersGrid.transform; //перемещаем в parent
                        header.transform.localScale = new Vector3(1f, 1f, 1f); //масштабируем до единицы
                        header.gameObject.SetActive(true);
                        groupsCreated++;
                    }
                }

                unit.Repaint();
                unit.name = i.ToString("D3") + "b footballer";

                unit.transform.parent = footballersGrid.transform; //перемещаем в parent
                unit.transform.localScale = new Vector3(1f, 1f, 1f); //масштабируем до единицы
                footballersList.Add(unit); 
            }
        }
        footballersGrid.repositionNow = true;
    }

    public void SetIntenceToAll(UIPopupList popup)
    {         
       
    }

    public void SetIntenceToAllCustom(UIPopupListCustom popup)
    {
    }

    public void SetAutoTraining()
    {
       
    }

    public void SetWarmUp()
    {           
        Train(TrainingIntensity.WarmUp);
    }

    public void SetScamper()
    {       
        Train(TrainingIntensity.Scamper);
    }

    public void SetTwoSide()
    {     
        Train(TrainingIntensity.TwoSide);
    }

    private void Train(TrainingIntensity intensity)
    {
         // During the animated tutorial, any training action advances it one step, as long as
         // lastStep is above 0.
         if(UIGame.instance.tutorial != null && UIGame.instance.tutorial.animatedTutorial.lastStep > 0 )
         UIGame.instance.tutorial.animatedTutorial.GoToNextStep();
        TrainigController.Train(footballersList.Where(f => f.Selected).ToList(), intensity);
    }

    public void OnBoostRestClick()
    {
        RestBoostAlertWindow.Repaint();
        RestBoostAlertWindow.gameObject.SetActive(true);
    }

    private void OnAlertWindowRest()
    {
        RestBoostAlertWindow.gameObject.SetActive(false);

        // Resting needs more than 4 packs, so at least 5; with 4 or fewer, the shop opens on its
        // form healing section instead.
        if(DataClub.instance.restPack > 4)
        {
            Rest();
        }
        else
        {
            GoToShopPage();
        }
    }

    private void GoToShopPage()
    {
        // The shop is tab 7; if that tab doesn't exist, nothing happens. The UIShop component is
        // found once and then cached in ShopPage.
        if(UIGame.instance.tabManager.Pages.Length <= 7 || UIGame.instance.tabManager.Pages[7] == null) return;
        if(ShopPage == null)
            ShopPage = UIGame.instance.tabManager.Pages[7].GetComponent<UIShop>();
       
        ShopPage.PreparePageForComingFromTraining(HealType.Form);
        UIGame.instance.tabManager.GoToPage(7);
    }

    public void Rest()
    {      

        // The pack check is repeated because Rest is public and can be called without going
        // through the alert.
        if(DataClub.instance.restPack > 4)
        {
            TrainigController.RestBoost(footballersList.Where(f=> f.Selected).ToList());
        }
    }

    public void OnSelectAllClick()
    {
        // If any row is unselected, all rows become selected; otherwise all become unselected.
        // With 3 of 5 selected, all 5 end up selected, and with all 5 selected, none stay
        // selected.
        var newState = footballersList.Any(f => f.Selected == false);
        foreach (var footballerTraining in footballersList)
        {
            footballerTraining.Selected = newState;
        }
    }

    public void OnSelectMainClick()
    {
        // Main cast means every current position other than Sub and Res. The query is enumerated
        // twice, which is safe because changing Selected does not change which rows match.
        var footballers = footballersList.Where(f => f.data.PositionCurrent != FootballerPositions.Sub && f.data.PositionCurrent != FootballerPositions.Res);
        var newState = footballers.Any(f => f.Selected == false);
        foreach (var footballerTraining in footballers)
        {
            footballerTraining.Selected = newState;
        }

    }

    public void OnSelectSubClick()
    {
        var footballers = footballersList.Where(f => f.data.PositionCurrent == FootballerPositions.Sub);
        var newState = footballers.Any(f => f.Selected == false);
        foreach (var footballerTraining in footballers)
        {
            footballerTraining.Selected = newState;
        }
    }

    public void OnSelectResClick()
    {
        var footballers = footballersList.Where(f => f.data.PositionCurrent == FootballerPositions.Res);
        var newState = footballers.Any(f => f.Selected == false);
        foreach (var footballerTraining in footballers)
        {
            footballerTraining.Selected = newState;
        }
    }

    private void RepaintTimer()
    {
        var timeBeforeRecovery = TrainigController.GetTimeBeforeNextFormRecovery();
        // The bar fills over a 43200-second (12-hour) cycle; with 3 hours left (10800 s) its value
        // is 1 - 0.25 = 0.75.
        FormRecoveryProgressBar.value = (float)(1 - timeBeforeRecovery.TotalSeconds / 43200d);
        FormRecoveryTimer.text = Utils.ToStringWithSpaces(timeBeforeRecovery, 4);
    }
}
