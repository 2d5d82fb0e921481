/*
 * Dialog for choosing how many packs to spend on a footballer's health, morale or form.
 * SetHealType records the footballer and kind, resets the count to 1, and shows either a day
 * counter (health) or a progress bar (morale, form). Increase and Decrease change the count and
 * rerun the matching Check method, which recomputes the preview and enables the buttons. Increase
 * and Decrease do not check the count themselves; the button states are the only limit.
 */
using System;
using UnityEngine;

public class UIHealAlert : UIRestBoostAlert
{
    [SerializeField]
    private Transform HealBlock;
    [SerializeField]
    private Transform PackBlock;

    [SerializeField]
    public UIButton IncreaseBtn;
    [SerializeField]
    public UIButton DecreaseBtn;

    [SerializeField]
    public UIProgressBar Progress;
    [SerializeField]
    public UILocalize DayCountLoc, PacksCountLocalize, ProgressBarLocalize;
    [SerializeField]
    public UILabel DayCountLabel, PacksCountLabel, ProgressBarLabel;

    private DataFootballer Data
    {
        get { return DataFootballer.All[footballerId]; }
    }

    private long footballerId;
    private HealType healType;

    [SerializeField]
    private string TimeLabelKey = "Days till recovery";

    private string HealKitName = "treatments";
    private string FormKitName = "rest";
    private string MoraleKitName = "morale";

    private int HealthRecoveryDays;
    public int MedKitsCount = 1;

    private bool updateCounterText;
    private string counterText;

    void Start()
    {
        counterText = Localization.Get(PacksCountLocalize.key);
        // Makes Update write the pack count on the first frame after Start.
        updateCounterText = true;
    }

    void Update()
    {
        if (updateCounterText)
        {
            updateCounterText = false;
            PacksCountLabel.text = MedKitsCount.ToString();
        }
    }

    /// <summary>
    /// Also tints the bar and sets its localize key for Form or Morale; for Health, the other
    /// overload hides the bar again.
    /// </summary>
    public void SetHealType(HealType inHealType, long inFootballerId, Color barColor)
    {
        Progress.gameObject.SetActive(true);
        Progress.foregroundWidget.color = barColor;
        if(inHealType == HealType.Form)
        {
            ProgressBarLocalize.key = "Form state";
        }
        else if(inHealType == HealType.Morale)
        {
            ProgressBarLocalize.key = "Morale state";
        }
        SetHealType(inHealType, inFootballerId);
    }

    public void SetHealType(HealType inHealType, long inFootballerId)
    {
        healType = inHealType;
        footballerId = inFootballerId;

        UISprite packSprite = PackBlock.GetComponentInChildren<UISprite>();
        UILabel packText = PackBlock.GetComponentInChildren<UILabel>();

        bool isHealth = healType == HealType.Health;
        Progress.gameObject.SetActive(!isHealth);
        DayCountLoc.gameObject.SetActive(isHealth);

        // Every new footballer or kind starts from one pack.
        MedKitsCount = 1;

        switch (healType)
        {
            case HealType.Health:

                // Whole days between the injury and its end; a 5-day injury gives 5.
                HealthRecoveryDays = (Data.InjureEnds - Data.InjuredTime).Days;
                packSprite.spriteName = HealKitName;
                CheckHealth();
                break;

            case HealType.Morale:
                packSprite.spriteName = MoraleKitName;
                CheckMorale();
                break;

            case HealType.Form:
                packSprite.spriteName = FormKitName;
                CheckForm();
                break;
        }

        PacksCountLabel.text = MedKitsCount.ToString();
    }

    public void Increase()
    {
        MedKitsCount++;

        switch (healType)
        {
            case HealType.Health:
                IncreaseHealth();
                break;

            case HealType.Morale:
                IncreaseMorale();
                break;

            case HealType.Form:
                IncreaseForm();
                break;
        }

        PacksCountLabel.text = MedKitsCount.ToString();
    }

    public void Decrease()
    {
        MedKitsCount--;

        switch (healType)
        {
            case HealType.Health:
                DecreaseHealth();
                break;

            case HealType.Morale:
                DecreaseMorale();
                break;

            case HealType.Form:
                DecreaseForm();
                break;
        }

        PacksCountLabel.text = MedKitsCount.ToString();
    }

    private void IncreaseForm()
    {
        CheckForm();
    }

    private void DecreaseForm()
    {
        CheckForm();
    }

    private void IncreaseMorale()
    {
        CheckMorale();
    }

    private void DecreaseMorale()
    {
        CheckMorale();
    }

    private void IncreaseHealth()
    {
        CheckHealth();
    }

    private void DecreaseHealth()
    {
        CheckHealth();
    }

    void CheckForm()
    {
        // Each pack previews +25 condition. Condition 40 with 1 pack gives 65 and a bar of 0.65;
        // with 3 packs it gives 115, so Increase is disabled once the preview reaches 100.
        // Decrease stays enabled while more than one pack is chosen.
        int resultCondition = DataFootballer.All[footballerId].condition + 25 * MedKitsCount;

        IncreaseBtn.isEnabled = resultCondition < 100;
        DecreaseBtn.isEnabled = MedKitsCount > 1;

        Progress.value = resultCondition / 100f;
    }

    void CheckMorale()
    {       
        // Same rule as CheckForm, applied to Morale.
        int resultMorale = DataFootballer.All[footballerId].Morale + 25 * MedKitsCount;

        IncreaseBtn.isEnabled = resultMorale < 100;
        DecreaseBtn.isEnabled = MedKitsCount > 1;

        Progress.value = resultMorale / 100f;
    }

    void CheckHealth()
    {
        // Each pack removes one day: 5 days with 1 pack leaves 4, and at 5 packs 0 days remain, so
        // Increase is disabled.
        int restDays = HealthRecoveryDays - MedKitsCount;

        IncreaseBtn.isEnabled = restDays > 0;
        DecreaseBtn.isEnabled = MedKitsCount > 1;

        // The localized prefix is followed directly by the remaining-day count, and the same
        // string goes to both the label and the localize key.
        DayCountLabel.text = DayCountLoc.key = Localization.Get("Days till recovery") + restDays.ToString();
    }
}
