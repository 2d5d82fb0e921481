/*
 * Shows one footballer's historical match entry, filling number, name, country flag, rating and
 * captain mark from Data, and redraws on enable or when Repaint is called. Every widget is
 * optional and skipped when unassigned, and nothing changes while Data is null.
 */
using UnityEngine;

public class UIFootballerRating : MonoBehaviour
{
    public FootballerHistorical Data;

    [SerializeField]
    UILabel Number;
    [SerializeField]
    UILabel Name;
    [SerializeField]
    UILabel Rating;
    [SerializeField]
    UISprite Flag;
    [SerializeField]
    UISprite Captain;

    void Start()
    {

    }
    void Update()
    {

    }
    void OnEnable()
    {
        Repaint();
    }

    public void Repaint()
    {
        if (Data == null)
        {
            return;
        }
        if (Name != null)
        {
            Name.text = Data.Name;
        }
        if (Number != null)
        {
            Number.text = Data.Number.ToString(Utils.CultureInvariant);
        }
        if (Flag != null)
        {
            Flag.spriteName = ((int)Data.Country).ToString(Utils.CultureInvariant);
        }
        if (Rating != null)
        {
            Rating.text = Data.Rating.ToString(Utils.CultureInvariant);
        }
        if (Captain != null)
        {
            // The captain mark is shown or hidden, not removed, so the same widget follows
            // IsCaptain.
            Captain.gameObject.SetActive(Data.IsCaptain);
        }
    }
    /// <summary>
    /// Updates only the rating text and expects both Data and the Rating label to be assigned.
    /// </summary>
    public void RepaintRating()
    {
        Rating.text = Data.Rating.ToString();
    }
}
