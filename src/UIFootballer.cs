/*
 * Fills an NGUI footballer card from one DataFootballer and keeps it current. Data is found lazily
 * by FootballerId: first in DataFootballer.All, then in the transfer bids, then in the transfer
 * lots list, and the result is cached in _data. Assigning Data stores the id and repaints.
 * FixedUpdate swaps in a newer instance with the same Id from DataFootballer.All, which repaints
 * through the setter. Repaint touches only the widgets that are assigned and calls RepaintRoles,
 * RepaintStatuses and RepaintStars; OnEnable refreshes the status bars alone.
 */
using System;
using UnityEngine;
using System.Text;
using System.Net.NetworkInformation;
using System.Linq;


public class UIFootballer : MonoBehaviour
{
  /// <summary>
  /// Used by the sprites this card creates at runtime in the status and position grids.
  /// </summary>
  public UIAtlas Atlas;
  public Font Font;
  public UITShirt Shirt;
  public UILogo Logo;
  public UILabel LabelName;
  public UILabel LabelSName;
  public UILabel LabelNumber;
  public UILabel LabelLevel;
  public UISprite SpriteFlag;
  public UILabel LabelCountry;
  public UISprite SpriteCurrentPosition;
  public UISprite SpriteRoleFirst;
  public UISprite SpriteRoleSecond;
  public UISprite SpriteRoleThird;
  public UISprite SpriteHealth;
  public UILabel LabelCurrentPosition;
  public UILabel LabelRoleFirst;
  public UILabel LaberlRoleSecond;
  public UILabel LabelRoleThird;
  public UISprite SpriteAbility;
  public UISprite SpriteCaptain;
  public UILabel LabelPrice;
  public UILabel LabelAge;
  public UILabel LabelLeg;
  public UILabel LabelWeight;
  public UILabel LabelHeight;
  public UIProgressBar ProgressForm;
  public UIProgressBar ProgressMorale;
  public UIProgressBar ProgressHealth;
  public UILabel LabelRating;
  public UISprite SpriteStatus;
  public UISprite SpriteLevel;
  public UIGrid GridPositions;
  public UIGrid GridStatuses;

  public UIStatsTable StatsTable;

  /// <summary>
  /// Pixel size of each cell built in GridPositions; PositionFontSize is the label size inside it.
  /// </summary>
  public Vector2 PositionsSize = new Vector2(100, 80);
  public float PositionFontSize = 44;

  /// <summary>
  /// Key for the lazy lookup in the Data getter; only the Data setter assigns it.
  /// </summary>
  private long FootballerId;

  [UnityEngine.SerializeField]
  private UISprite SpriteCard;
  [UnityEngine.SerializeField]
  private GameObject SpriteInjure;
  [UnityEngine.SerializeField]
  private UIGrid StarsGrid;
  [UnityEngine.SerializeField]
  private GameObject Star;

  private DataFootballer _data;
  public DataFootballer Data
  {
    // The lookup runs only while _data is null, in the order all footballers, then bids, then
    // lots. Once a match is found it is cached and returned on every later access. If nothing
    // matches, null is returned and the search repeats on the next access.
    get
    {

      if (_data == null)
      {
        if (DataFootballer.All.ContainsKey(FootballerId))
        {
          _data = DataFootballer.All[FootballerId];
        }
        else
        {
          if (FootballManager.transfer.TransferLotsBid.ContainsKey(FootballerId))
          {
            _data = FootballManager.transfer.TransferLotsBid[FootballerId].footballer;
          }
          else
          {
            if (FootballManager.transfer.lTransferLots.Any(l => l.footballer.Id == FootballerId))
            {
              _data = FootballManager.transfer.lTransferLots.First(l => l.footballer.Id == FootballerId).footballer;
            }
          }
        }
      }

      return _data;
    }
    set {
      // A null or identical reference is ignored, so a repeated assignment does not repaint and
      // the card cannot be cleared through this setter.
      if (value == null || value == _data)
        return;

      _data = value;
      FootballerId = value.Id;
      Repaint();
    }
  }

  private int _rating;
  /// <summary>
  /// Kept apart from Data; the setter updates the label at once, and Repaint writes the same value
  /// again.
  /// </summary>
  public int Rating
  {
    get
    {
      return this._rating;
    }
    set
    {
      this._rating = value;
      if (this.LabelRating != null)
        this.LabelRating.text = this._rating.ToString();
    }
  }

  private void Start()
  {
    Repaint();
  }

  /// <summary>
  /// Builds a 44 by 44 icon on layer 8 at depth 2 under the grid. The scale is reset to one after
  /// parenting so the icon keeps that pixel size whatever the grid's scale.
  /// </summary>
  public GameObject CreateSpriteForGrid(UIGrid root, string spriteName)
  {
    GameObject icon = new GameObject("i") { layer = 8 };
    Transform t = icon.transform;
    root.AddChild(t);
    t.localScale = Vector3.one;

    UISprite sprite = icon.AddComponent<UISprite>();

    sprite.atlas = this.Atlas;
    sprite.width = sprite.height = 44;
    sprite.depth = 2;
    sprite.spriteName = spriteName;
    return icon;
  }

  void Update()
  {
  }

  /// <summary>
  /// Runs each time the card is shown, so the bars follow the footballer's current values even
  /// without a full Repaint.
  /// </summary>
  void OnEnable()
  {
    RepaintStatuses();
  }

  public void Repaint()
  {
    // Reading Data here may trigger the lazy lookup; nothing is drawn until it resolves.
    if (Data == null)
      return;

    DataClub club = null;

    if (DataClub.All.TryGetValue(Data.ClubId, out club))
    {
      if (this.Shirt != null)
      {
        // The home shirt is used when the footballer's club is the player's current club; any
        // other club gets its away shirt.
        int shirtId = (FootballManager.ClubCurrent == club) ?
          club.ShirtHomeId :
          club.ShirtAwayId;

        // When the shirt is missing, Data is set to null before the repaint; one already shown is
        // kept.
        if (DataClub.instance.allMyShirts.ContainsKey(shirtId) &&
        DataClub.instance.allMyShirts[shirtId] != this.Shirt.Data)
        {
          this.Shirt.Data = DataClub.instance.allMyShirts[shirtId];
        }
        else if (!DataClub.instance.allMyShirts.ContainsKey(shirtId))
        {
          this.Shirt.Data = null;
        }

        this.Shirt.Repaint();
      }

      if (this.Logo != null)
      {
        // The logo is told the club is not the player's own before it repaints.
        this.Logo._club = club;
        this.Logo.own = false;
        this.Logo.Repaint();
      }
    }

    if (LabelName != null)
      LabelName.text = Data.NameFull;

    // Short name is the first letter of the first name plus the last name, so NameFirst "Sam" and
    // NameLast "Hill" show "S. Hill".
    if (LabelSName != null)
      LabelSName.text = string.Format("{0}. {1}",
        Data.NameFirst.Substring(0, 1),
        Data.NameLast);

    if (LabelNumber != null)
      LabelNumber.text = Data.Number.ToString(Utils.CultureInvariant);

    if (LabelLevel != null)
      LabelLevel.text = Data.LevelAverage.ToString();

    // The flag sprite is named by the country's numeric enum value, and the same number indexes
    // CountriesHelper.All below.
    if (SpriteFlag != null)
      SpriteFlag.spriteName = ((int)Data.Country).ToString(Utils.CultureInvariant);

    if (LabelCountry != null)
      LabelCountry.text = CountriesHelper.All[(int)Data.Country];

    if (LabelCurrentPosition != null && SpriteCurrentPosition != null)
    {
      SpriteCurrentPosition.color = Data.PositionCurrent.GetColor();
      LabelCurrentPosition.text = Data.PositionCurrent.ToString();
    }

    RepaintRoles();

    // With no ability the sprite is hidden. Otherwise it shows "Ability" plus the ability name,
    // but while AbilityProgress is above zero it shows "AbilityNone" instead.
    if (SpriteAbility != null)
    {
      if (Data.Ability == SpecialAbility.None)
      {
        this.SpriteAbility.gameObject.SetActive(false);
        this.SpriteAbility.spriteName = "AbilityNone";
      }
      else
      {
        this.SpriteAbility.gameObject.SetActive(true);
        this.SpriteAbility.spriteName = "Ability" + (Data.AbilityProgress > 0 ? "None" : Data.Ability.ToString());
      }

    }

    if (SpriteCaptain != null)
    {
      // The captain badge is visible only for footballers whose ability is Leader.
      this.SpriteCaptain.gameObject.SetActive(Data.Ability == SpecialAbility.Leader);
    }

    if (LabelPrice != null)
      LabelPrice.text = Utils.ToHumanReadableString(Data.Cost, false);

    if (LabelAge != null)
      LabelAge.text = Data.Age.ToString(Utils.CultureInvariant);

    if (LabelLeg != null)
      LabelLeg.text = Data.HitLeg.ToString();

    // The enum name written above stays unless the language is Russian; then each of the three
    // HitLegs values is replaced with its Russian word.
    if (LabelLeg != null && Localization.language == "Russian")
    {
      switch(Data.HitLeg)
      {
        case HitLegs.Both:
          LabelLeg.text = "Обе";
          break;
        case HitLegs.Left:
          LabelLeg.text = "Левая";
          break;
        case HitLegs.Right:
          LabelLeg.text = "Правая";
          break;
      }
    }

    if (LabelWeight != null)
      LabelWeight.text = (Data.Weight.ToString(Utils.CultureInvariant) + " kg");

    if (LabelHeight != null)
      LabelHeight.text = (Data.Height.ToString(Utils.CultureInvariant) + " cm");



    RepaintStatuses();

    // A single cell is built only when the grid is empty, so the grid has at least one child
    // before its count is set to Positions.Length. Each cell is a white sliced rectangle that is
    // tinted per position, with its label as child 0, which the loop below relies on.
    if (this.GridPositions != null)
    {
      if (this.GridPositions.transform.childCount == 0)
      {
        GameObject cell = new GameObject("p") { layer = 8 };
        Transform t = cell.transform;
        UISprite sprite = cell.AddComponent<UISprite>();
        sprite.atlas = this.Atlas;
        sprite.spriteName = "RectWhite";
        sprite.type = UIBasicSprite.Type.Sliced;
        sprite.width = (int)this.PositionsSize.x;
        sprite.height = (int)this.PositionsSize.y;
        sprite.depth = 2;

        GameObject lobj = new GameObject("l") { layer = 8 };
        lobj.transform.parent = t;

        UILabel lbl = lobj.AddComponent<UILabel>();
        lbl.depth = 3;
        lbl.color = Color.black;
        lbl.width = sprite.width;
        lbl.height = sprite.height;
        lbl.trueTypeFont = this.Font;
        lbl.fontSize = (int)this.PositionFontSize;

        this.GridPositions.AddChild(t);
        t.localScale = Vector3.one;
      }

      this.GridPositions.transform
.SetChildAmountToRequired(Data.Positions.Length);
      // Cell i gets the color and text of Positions[i]; the cells keep the order of the array.
      for (int i = 0; i < Data.Positions.Length; i++)
      {
        GridPositions.GetChild(i).GetComponent<UISprite>().color = Data.Positions[i].GetColor();
        GridPositions.GetChild(i).GetChild(0).GetComponent<UILabel>().text = Data.Positions[i].GetString();
      }

      this.GridPositions.Reposition();
    }

    // The status icons are rebuilt from scratch on every repaint. They appear in the order
    // injured, sad (Morale under 50), tired (condition under 50). For example, Morale 40 and
    // condition 70 with no injury give only the sad icon.
    if (this.GridStatuses != null)
    {

      foreach (Transform chld in this.GridStatuses.GetChildList())
      {
        NGUITools.Destroy(chld.gameObject);
      }

      if(this.Data.Injure != InjureTypes.None)
      {
        CreateSpriteForGrid(this.GridStatuses, "StatusInjured");
      }

      if (this.Data.Morale < 50)
      {
        CreateSpriteForGrid(this.GridStatuses, "StatusSad");
      }

      if (this.Data.condition < 50)
      {
        CreateSpriteForGrid(this.GridStatuses, "StatusTired");
      }

      this.GridStatuses.Reposition();
    }

    if (this.SpriteLevel != null)
    {
      // Stars is used as a one-based index into the atlas's sprite list, so Stars 3 picks the
      // third sprite the atlas lists.
      this.SpriteLevel.spriteName = this.SpriteLevel.atlas.GetListOfSprites()[Convert.ToInt32(Data.Stars) - 1];
    }

    RepaintStars();

    // Rating is not part of Data, so the last value set through Rating is redrawn here.
    if (this.LabelRating != null)
      this.LabelRating.text = this._rating.ToString(Utils.CultureInvariant);
    if (StatsTable != null)
      StatsTable.Repaint(Data.Id);

    if (this.SpriteInjure != null)
    {
      this.SpriteInjure.SetActive(Data.Injure != InjureTypes.None);
    }
  }

  /// <summary>
  /// If DataFootballer.All now holds a different object with the same Id, it is assigned through
  /// the setter. This picks up replaced data and repaints within one physics step.
  /// </summary>
  private void FixedUpdate()
  {
    if( this.Data != null)
    {
      if(DataFootballer.All.ContainsKey(this.Data.Id))
      {
        if(this.Data != DataFootballer.All[this.Data.Id])
          this.Data = DataFootballer.All[this.Data.Id];
      }
    }
  }

  /// <summary>
  /// Form, morale and health are on a 0 to 100 scale and are divided by 100 for the bars, so Morale
  /// 65 fills 0.65.
  /// </summary>
  private void RepaintStatuses()
  {
    if (Data == null)
    {
      Debug.LogError("UIFootballer: Footballer Data is NULL!!!");
      return;
    }

    if (ProgressForm != null)
      ProgressForm.value = Data.condition / 100f;

    if (ProgressMorale != null)
      ProgressMorale.value = Data.Morale / 100f;
    

    if (this.SpriteHealth != null)
    {
      // When a UIButton drives this sprite, its normalSprite is changed instead of spriteName. The
      // button applies normalSprite on its state changes, so a plain spriteName would be replaced.
      UIButton button = this.SpriteHealth.GetComponent<UIButton>();
      if (Data.Healty)
      {
      if (button == null)
      {
        this.SpriteHealth.spriteName = "healthy";
      }
      else
      {
        button.normalSprite = "healthy";
      }
      }
      else
      {
      if (button == null)
      {
        this.SpriteHealth.spriteName = "illness";
      }
      else
      {
        button.normalSprite = "illness";
      }
      }
    }

    if (this.ProgressHealth != null)
      this.ProgressHealth.value = Data.health / 100f;
  }

  /// <summary>
  /// The first three entries of Positions fill the three role slots in order. A null array leaves
  /// the slots as they were.
  /// </summary>
  private void RepaintRoles()
  {
    if (Data.Positions == null)
      return;
	
	  RepaintRole(0, this.SpriteRoleFirst, this.LabelRoleFirst);
    RepaintRole(1, this.SpriteRoleSecond, this.LaberlRoleSecond);
    RepaintRole(2, this.SpriteRoleThird, this.LabelRoleThird);
  }

  /// <summary>
  /// A slot is shown only when the index exists and the position is not None, Sub or Res. For
  /// example, a Positions array of length 2 hides the third slot. Without a given label, the first
  /// UILabel under the sprite is used.
  /// </summary>
  private void RepaintRole(int roleIndexInArray, UISprite sprite, UILabel label)
  {
    if (sprite == null)
      return;

    if (Data.Positions.Length > roleIndexInArray 
      && Data.Positions[roleIndexInArray] != FootballerPositions.None 
      && Data.Positions[roleIndexInArray] != FootballerPositions.Sub 
      && Data.Positions[roleIndexInArray] != FootballerPositions.Res)
    {
      FootballerPositions position = Data.Positions[roleIndexInArray];
      sprite.gameObject.SetActive(true);
      sprite.color = position.GetColor();

      if (label == null)
      {
        label = sprite.GetComponentInChildren<UILabel>();
      }
      if (label != null)
      {
        UILocalize loc = label.GetComponent<UILocalize>();
        if (loc != null)
        {
          // The UILocalize key is set to the same string as the text, so a later localization pass
          // writes this position and not an older one.
          label.GetComponent<UILocalize>().key = position.GetString();
        }
        label.text = position.GetString();
      }
    }
    else
    {
      sprite.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Matches the star count to Data.Stars. Extra stars are destroyed from the last child backward,
  /// then missing ones are cloned from the Star prefab. For example, 5 children and Stars 3 destroy
  /// children 4 and 3; 2 children and Stars 4 add two.
  /// </summary>
  private void RepaintStars()
  {
    if (this.StarsGrid == null)
      return;

    int currentAmount = this.StarsGrid.transform.childCount;
    int requiredAmount = this.Data.Stars;

    if (currentAmount > requiredAmount)
    {
      for (int i = currentAmount - 1; i >= requiredAmount; i--)
      {
        Destroy(this.StarsGrid.transform.GetChild(i).gameObject);
      }
    }

    // Starting at currentAmount means this loop does nothing when stars were just removed.
    for (int i = currentAmount; i < requiredAmount; i++)
    {
      Transform star = Instantiate(this.Star).transform;
      star.parent = this.StarsGrid.transform;
      star.localScale = Vector3.one;
    }
    this.StarsGrid.Reposition();
  }
}
