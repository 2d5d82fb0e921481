/*
 * Draws one shirt on the match field for a FootballerHistorical and reacts to match events from
 * UIEventListenerForm. Card and injury events redraw only their marker, and the other match hooks
 * are left empty. The shirt takes the own or enemy team color. A red card replaces that color with
 * a half-transparent copy kept in DeletedColor.
 */
using UnityEngine;

public class UIFootballerFieldPos : UIEventListenerForm
{
  public UISprite SpriteShirt;
  public UISprite SpriteCard;
  public UISprite SpriteInjure;
  public UILabel LabelNumber;
  public FootballerPositions Position;
  public bool teamOwn = true;
  public Color ownColor = new Color();
  public Color enemyColor = new Color();
  public Color ownTextColor = Color.white;
  public Color enemyTextColor = Color.black;
  /// <summary>
  /// Team shirt color with alpha 0.5, rebuilt on each Repaint and applied when the card is red.
  /// </summary>
  Color DeletedColor;

  [SerializeField]
  private bool ShowFootballerinfoOnClick = true;

  private FootballerHistorical _data;
  public FootballerHistorical Data
  {
    get { return _data; }
    // Every assignment repaints, even of the same value or null.
    set {
      _data = value;
      Repaint();
    }
  }

  protected void Start()
  {
    ListenToMatchChanges = true;
    Repaint();
  }

  protected override void OnEnable()
  {
    // The flag is set before base.OnEnable runs so the base class sees it already on.
    ListenToMatchChanges = true;
    base.OnEnable();

    Repaint();
  }

  private void Repaint()
  {
    // An empty slot shows a white shirt with no number.
    if (Data == null)
    {
      SpriteShirt.color = Color.white;
      LabelNumber.gameObject.SetActive(false);
      return;
    }

    if (teamOwn) {
      SpriteShirt.color = ownColor;
      LabelNumber.color = ownTextColor;
    }
    else{
      SpriteShirt.color = enemyColor;
      LabelNumber.color = enemyTextColor;
    }
    // DeletedColor is taken after the team color is chosen. RepaintCard must run after this,
    // because a red card overrides the shirt color set just above.
    DeletedColor = SpriteShirt.color;
    DeletedColor.a = 0.5f;

    RepaintCard();
    RepaintInjure();
    
    LabelNumber.gameObject.SetActive(true);
    LabelNumber.text = Data.Number.ToString(Utils.CultureInvariant);
  }

  protected override void OnRedCard()
  {
    RepaintCard();
  }

  protected override void OnYellowCard()
  {
    RepaintCard();
  }

  protected override void OnInjure()
  {
    RepaintInjure();
  }

  private void RepaintCard()
  {
    if (Data == null)
      return;

    if (Data.Card == CardState.None)
    {
      if (SpriteCard.gameObject.activeSelf)
      {
        SpriteCard.gameObject.SetActive(false);
      }
    }
    else
    {
      if (!SpriteCard.gameObject.activeSelf)
      {
        SpriteCard.gameObject.SetActive(true);
      }

      if (Data.Card == CardState.Red)
      {
        SpriteCard.color = Color.red;
        SpriteShirt.color = DeletedColor;
      }
      else
      {
        SpriteCard.color = Color.yellow;
      }
    }
  }

  private void RepaintInjure()
  {
    if (Data == null)
      return;

    bool activeState = Data.Injure != InjureTypes.None;

    if (SpriteInjure.gameObject.activeSelf != activeState)
    {
      SpriteInjure.gameObject.SetActive(activeState);
    }
  }

  protected override void OnSubFromServer()
  {
  }

  protected override void OnSubsConfirmationFromServer()
  {
  }

  protected override void OnSchemeConfirmationFromServer()
  {
  }

  protected override void OnTacticsConfirmationFromServer()
  {
  }

  protected override void OnFootballerPositionChangedAfterRedCard()
  {
  }

  protected override void OnFootballerPositionChanged()
  {
  }

  protected override void OnMatchStart()
  {
  }
  protected override void OnMatchEnd()
  {
  }

}
