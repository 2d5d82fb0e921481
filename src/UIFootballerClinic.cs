/*
 * Shows one footballer as a clinic row. Setting Data rebuilds the Diseases map of problems to
 * treat and redraws the position grid. Diseases holds at most one entry per HealType, each an int
 * from DataDisease.GetRandomDisease. RepaintDisease fills the row for one chosen type and hides
 * the row when that problem no longer applies. Clicks are passed on through OnClickEvent with this
 * row as the argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIFootballerClinic : MonoBehaviour
{
  private DataFootballer _data;
  public DataFootballer Data
  {
    get { return _data; }
    // Assigning the same reference does nothing; any other value regenerates the diseases before
    // repainting.
    set {
      if (value == _data)
        return;
      _data = value;

      GenerateDiseases();
      Repaint();

    }
  }

  public UISprite flag;
  public UILabel nameLabel;
  public UILabel diseaseLabel;
  [SerializeField]
  private UILocalize DiseaseLocalize;
  public UILabel numberLabel;
  public UILabel buttonText;
  public UIGrid GridPositions;
  public UIAtlas Atlas;
  public Font Font;
  [UnityEngine.SerializeField]
  private UISprite bg;
  [SerializeField]
  private UIProgressBar Status;
  private UILabel StatusLabel;
  [SerializeField]
  private UILabel DaysLabel;


  /// <summary>
  /// Separate from Diseases; DiseaseType reads its type from DataDisease.Diseases by this id.
  /// </summary>
  public int DiseaseId;
  public HealType DiseaseType
  {
    get
    {
      return DataDisease.Diseases[DiseaseId].Type;
    }
  }

  public event Action<UIFootballerClinic> OnClickEvent;
 
  public Vector2 PositionsSize = new Vector2(100, 80);
  public float PositionFontSize = 44;
  
  /// <summary>
  /// Start reads Data without a null check, so Data must be assigned before the row starts; the
  /// diseases are generated again here.
  /// </summary>
  private void Start()
  {
    flag.spriteName = ((int)Data.Country).ToString(Utils.CultureInvariant);
    nameLabel.text = Data.NameFirst + " " + Data.NameLast;
    numberLabel.text = string.Empty+Data.Number;
    numberLabel.text = this.Data.Number.ToString();
    GenerateDiseases();
  }


  /// <summary>
  /// The map is cleared first so the Add calls never meet an existing key. An injury adds only
  /// Health and skips the morale check; morale or condition below 75 adds Morale or Form. For
  /// example, no injury, Morale 60 and condition 80 give only Morale.
  /// </summary>
  private void GenerateDiseases()
  {
    Diseases.Clear();

    int level = 75;
    if (Data.Injure != InjureTypes.None)
    {
      Diseases.Add(HealType.Health, DataDisease.GetRandomDisease(HealType.Health));
    }
    else
    {
      if (Data.Morale < level)
      {
        Diseases.Add(HealType.Morale, DataDisease.GetRandomDisease(HealType.Morale));
      }
    }
    if (Data.condition < level)
    {
      Diseases.Add(HealType.Form, DataDisease.GetRandomDisease(HealType.Form));
    }
  }

  /// <summary>
  /// At 0.5 and below, the bar color shifts from green toward red. A value of 0.25 gives red 0.5
  /// and green 0.45; any value above 0.5 gives red 0.1 and green 0.8.
  /// </summary>
  private void SetStatusColor()
  {
    float green = Status.value > 0.5f ? 0.8f : 0.8f - Status.value * 1.4f;
    float red = Status.value > 0.5f ? 0.1f : 0.1f + (0.5f - Status.value) * 1.6f;
    Status.foregroundWidget.color = new Color(red, green, 0);
  }

  private void Update()
  {
  }

  public Dictionary<HealType, int> Diseases = new Dictionary<HealType, int>();

  public void OnEnable()
  {
  }

  /// <summary>
  /// Hands this row to every handler subscribed to OnClickEvent.
  /// </summary>
  public void OnClick()
  {
    OnClickEvent(this);
  }

  public void RepaintDisease(HealType hType)
  {
    if (hType == HealType.Health)
    {
      // The days left are rounded up, so 1.2 days until InjureEnds by server time shows 2. Zero or
      // less hides the row.
      int daysLeft = (int)Math.Ceiling((Data.InjureEnds - SmartFoxConnector.ServerTime).TotalDays);

      if (daysLeft <= 0)
      {
        this.gameObject.SetActive(false);
        return;
      }
      else
      {
        // The localization key number is the injury's byte value plus one.
        string type = "Low Health " + ((byte)Data.Injure + 1);

        Status.gameObject.SetActive(false);

        DaysLabel.gameObject.SetActive(true);
        this.gameObject.SetActive(true);
        DaysLabel.gameObject.SetActive(true);
        DaysLabel.text = daysLeft.ToString();
        diseaseLabel.text = Localization.Get(type);
      }
    }
    else
    {
      int statusValue;
      string type = "Low ";

      if (hType == HealType.Form)
      {
        statusValue = Data.condition;
        type += "Form ";
      }
      else
      {
        statusValue = this.Data.Morale;
        type += "Morale ";
      }

      // The row stays visible only for values up to 50. Values 26 to 50 map to key suffix 2 and 0
      // to 25 to suffix 3, so Form 30 shows "Low Form 2".
      this.gameObject.SetActive(statusValue < 51);

      if (this.gameObject.activeSelf)
      {
        if (statusValue > 50)
          type += "1";
        else if (statusValue > 25)
          type += "2";
        else
          type += "3";

        diseaseLabel.text = Localization.Get(type);

        DaysLabel.gameObject.SetActive(false);
        Status.gameObject.SetActive(true);

        StatusLabel = Status.GetComponentInChildren<UILabel>();
        StatusLabel.GetComponent<UILocalize>().key = hType.ToString();
        // Disabling and then enabling UILocalize makes it apply the new key to the label right
        // away.
        this.StatusLabel.GetComponent<UILocalize>().enabled = false;
        this.StatusLabel.GetComponent<UILocalize>().enabled = true;
        // The 0 to 100 value becomes a bar fill, so 30 fills 0.3; the color is derived from the
        // bar afterward.
        Status.value = (float)(statusValue * 0.01);

        SetStatusColor();
      }
    }
  }

  /// <summary>
  /// All position cells are destroyed and one tinted, labelled cell is built per entry of
  /// Data.Positions, then the grid lays them out again.
  /// </summary>
  public void Repaint()
  {

    if (this.GridPositions != null)
    {
      foreach (Transform chld in this.GridPositions.GetChildList())
      {
        NGUITools.Destroy(chld.gameObject);
      }

      foreach (FootballerPositions position in Data.Positions)
      {
        GameObject cell = new GameObject("p") { layer = 8 };
        Transform t = cell.transform;
        UISprite sprite = cell.AddComponent<UISprite>();
        sprite.atlas = this.Atlas;
        sprite.spriteName = "RectWhite";
        sprite.type = UIBasicSprite.Type.Sliced;
        sprite.width = (int)this.PositionsSize.x;
        sprite.height = (int)this.PositionsSize.y;
        sprite.color = position.GetColor();
        sprite.depth = 10;

        GameObject lobj = new GameObject("l") { layer = 8 };
        lobj.transform.parent = t;

        UILabel lbl = lobj.AddComponent<UILabel>();
        lbl.depth = 3;
        lbl.text = position.GetString();
        lbl.color = Color.black;
        lbl.width = sprite.width;
        lbl.height = sprite.height;
        lbl.trueTypeFont = this.Font;
        lbl.fontSize = (int)this.PositionFontSize;
        lbl.depth = 11;
        this.GridPositions.AddChild(t);
        t.localScale = Vector3.one;
      }

      this.GridPositions.Reposition();
    }
 
  }
}
