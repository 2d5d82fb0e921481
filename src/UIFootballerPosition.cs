/*
 * Draws one lineup slot. The shirt is tinted by the slot's Position, not by the footballer's, and
 * the number and card and injury markers come from Data. The attention marker shows when the
 * footballer is penalised for this slot.
 */
using UnityEngine;

public class UIFootballerPosition : MonoBehaviour
{
  public UISprite SpriteShirt;
  public UISprite SpriteAttention;
  public UISprite SpriteCard;
  public UILabel LabelNumber;
  public FootballerPositions Position;
  public int Depth;

  [SerializeField]
  private GameObject SpriteInjure;

  private DataFootballer _data;
  public DataFootballer Data
  {
    get { return _data; }
    set {
      _data = value;
      Repaint();
    }
  }

  protected void Start()
  {
    Repaint();
  }

  /// <summary>
  /// The shirt sits at Depth and the number and attention marker at Depth plus one, so they draw
  /// above it. With no Data, every marker is hidden and the shirt turns white.
  /// </summary>
  internal void Repaint()
  {
    SpriteShirt.depth = Depth;

    if (Data == null)
    {
      SpriteShirt.color = Color.white;
      LabelNumber.gameObject.SetActive(false);
      SpriteAttention.gameObject.SetActive(false);
      SpriteCard.gameObject.SetActive(false);
      if (SpriteInjure != null) SpriteInjure.SetActive(false);
      return;
    }

    SpriteShirt.color = Position.GetColor();
    LabelNumber.gameObject.SetActive(true);
    LabelNumber.text = Data.Number.ToString(Utils.CultureInvariant);
    LabelNumber.depth = Depth + 1;
    // The attention marker shows when PositionPenalty for this slot's position is above zero.
    SpriteAttention.gameObject.SetActive(Data.PositionPenalty(Position) > 0);
    SpriteAttention.depth = Depth + 1;

    if (Data.Card == CardState.None)
    {
      SpriteCard.gameObject.SetActive(false);
    }
    else
    {
      SpriteCard.gameObject.SetActive(true);

      if (Data.Card == CardState.Red)
      {
        SpriteCard.color = Color.red;
      }
      else
      {
        SpriteCard.color = Color.yellow;
      }
    }

            if(SpriteInjure != null)
            {
                SpriteInjure.SetActive(Data.Injure != InjureTypes.None);
            }
    }
}
