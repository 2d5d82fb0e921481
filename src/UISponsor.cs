/*
 * Draws one sponsor contract card and opens the sponsor popup for it. Repaint fills the texts from
 * sponsor and shows a euro payment for SHIRT contracts and a forint payment for other types. It
 * also hides the lock when the current season day falls in the availability window. It then
 * enables the card's BoxCollider2D after scanning the club's sponsors: while a contract of the
 * same type is signed, only signed cards stay clickable. The localized helpers build the day and
 * forint phrases shared by Repaint, offerDescription and the click handler. Outside match time, a
 * click copies the card's icon and amount into UISponsorPopup and sets the popup up for signing or
 * release.
 */
using System;
using System.Linq;
using UnityEngine;

public class UISponsor : FormOnClickLockedForMatch
{
    public Sponsor sponsor;
	
    #region Вьюшка
    public UILabel offer;
    public UISprite icon;
    public UILabel price;
    public UILabel money;
    public UILabel tittle;
    public UILabel timeLeft;
    public UILabel availableTime;
    public GameObject SignedButton;
    public GameObject forentSign;
    public GameObject uptoLabel;
    public GameObject lockBlock;
    public UISprite background;
    #endregion

    #region Поля

    /// <summary>
    /// Optional; when assigned, it is shown only for signed contracts.
    /// </summary>
    [SerializeField] private GameObject SignedElements;
    
    /// <summary>
    /// Fetched lazily in Repaint; while it is null, SetButtonActive does nothing.
    /// </summary>
    private BoxCollider2D colliderComponent;
		#endregion
		
		#region Публичные методы
		public string localizedDays (Int64 days)
		{
				return localizedNumbers (days, "days");
		}

		public string localizedForints (Int64 forints)
		{
				return localizedNumbers (forints, "forints");
		}
		
		/// <summary>
		/// Picks a localization key from the digits. When the tens digit is 1 (10 to 19, 110 to
		/// 119), the whole number is formatted into the X key, so 15 uses X days. Otherwise the
		/// tens part is written as plain digits before the translation of the ones key: 23 gives 2
		/// followed by the text for 3 days, and 7 gives only the text for 7 days.
		/// </summary>
		public string localizedNumbers (Int64 number, string textPart)
		{
				var tensDigit = number / 10;
				if (tensDigit % 10 == 1) {
						return string.Format (Localization.Get ("X " + textPart), number);
				}

				var tens = tensDigit == 0 ? string.Empty : tensDigit.ToString ();
				var ones = number % 10;
				var key = ones.ToString () + " " + textPart;
				var value = Localization.Get (key);
				return tens + value;
    }

    /// <summary>
    /// Овтетит за спонсорский оффер
    /// </summary>
    public string offerDescription()
    {
        // SHIRT contracts put the raw payment into the text, while other types use the forint
        // phrase. Durations 2 to 4 share the 4 days text, and any duration not listed gives an
        // empty string.
        if (sponsor.contractType == ContractType.SHIRT)
        {
            switch (sponsor.duration)
            {
                case 1 :
                    return string.Format(Localization.Get("Daily contract description"), sponsor.payment);
                case 2 :
                case 3 :
                case 4 :
                    return string.Format(Localization.Get("4 days contract description"), sponsor.payment);
                case 7 :
                    return string.Format(Localization.Get("Weekly contract description"), sponsor.payment);
                case 14 :
                    return string.Format(Localization.Get("14 days contract description"), sponsor.payment);
                case 28 :
                    return string.Format(Localization.Get("28 days contract description"), sponsor.payment);
                default:
                    return string.Empty;
            }

        }
        else
        {
            switch (sponsor.duration)
            {
                case 1:
                    return string.Format(Localization.Get("Daily contract description 2"), localizedForints(sponsor.payment));
                case 2:
                case 3:
                case 4:
                    return string.Format(Localization.Get("4 days contract description 2"), localizedForints(sponsor.payment));
                case 7:
                    return string.Format(Localization.Get("Weekly contract description 2"), localizedForints(sponsor.payment));
                case 14:
                    return string.Format(Localization.Get("14 days contract description 2"), localizedForints(sponsor.payment));
                case 28:
                    return string.Format(Localization.Get("28 days contract description 2"), localizedForints(sponsor.payment));
                default:
                    return string.Empty;
            }
        }
    }
    /// <summary>
    /// Перерисовывает содержимое айтема
    /// </summary>
    public void Repaint()
    {
        tittle.text = sponsor.sponsor.ToString();
        
        // SHIRT contracts show money. Other types show price together with the forint sign and the
        // up-to label.
        if (sponsor.contractType == ContractType.SHIRT)
        {
            forentSign.SetActive(false);
            money.gameObject.SetActive(true);
            price.gameObject.SetActive(false);
            uptoLabel.SetActive(false);
        }
        else
        {
            forentSign.SetActive(true);
            uptoLabel.SetActive(true);
            money.gameObject.SetActive(false);
            price.gameObject.SetActive(true);
        }

        if (SignedElements != null)
        {
            SignedElements.SetActive(sponsor.isSigned);
        }

        // SetButtonActive below needs the collider, so it is looked up on the first repaint.
        if (colliderComponent == null)
        {
            colliderComponent = GetComponent<BoxCollider2D>();
        }
        
        if (sponsor.isSigned)
        {
            offer.text = Localization.Get("Signed");
            SignedButton.SetActive(false);
            
            var signedAt = Utils.UnixTimeStampToDateTime(sponsor.signedAt, true);
            var expiresAt = Utils.UnixTimeStampToDateTime(sponsor.expiresAt, true);
            
            // TimeSpan.Days drops the partial day: 2 days and 23 hours left shows 2.
            var diff = expiresAt - SmartFoxConnector.ServerTime;
            timeLeft.text = Localization.Get("Time left:") + " " + localizedDays(diff.Days);

            if (UIPageSponsors.instance)
            {
            	RepaingBackgroundSprite(UIPageSponsors.instance.ContractSignedSpriteName);
            }
        } 
        else
        {
            timeLeft.text = Localization.Get("Duration:") + " " + localizedDays(sponsor.duration);
            offer.text = offerDescription();
        }

        // Both labels get the same text; the choice of which one is visible was made above.
        price.text = money.text = string.Empty + Utils.ToHumanReadableString(sponsor.payment, false);
        
        // availableSince 0 means there is no window, and the lock is hidden. Otherwise the lock is
        // hidden only when seasonDay lies between since and until inclusive: a 5 to 10 window
        // unlocks on day 10 but not on day 11.
        if (sponsor.availableSince != 0)
        { 
            availableTime.text = string.Format(Localization.Get("Available between X Y days"), 
                sponsor.availableSince, sponsor.availableUntil);
            if (sponsor.availableSince <= FootballManager.ClubCurrent.seasonDay
                && sponsor.availableUntil >= FootballManager.ClubCurrent.seasonDay) {
                lockBlock.SetActive(false);   
            }
        } 
        else
        {
            lockBlock.SetActive(false);
        }
        
        // Id of the signed contract of each type, where 0 means none. If several contracts of one
        // type are signed, the last one in the club's enumeration wins.
        Int64 realShirtSponsorId = 0, realForentSponsorId = 0;
		
        for (int i = 0; i < FootballManager.ClubCurrent.sponsors.Count; i++)
        {
            if (FootballManager.ClubCurrent.sponsors.ElementAt(i).Value.isSigned)
            {
                if (FootballManager.ClubCurrent.sponsors.ElementAt(i).Value.contractType == ContractType.SHIRT)
                {
                    realShirtSponsorId = FootballManager.ClubCurrent.sponsors.ElementAt(i).Value.id;
                }
                else
                {
                    realForentSponsorId = FootballManager.ClubCurrent.sponsors.ElementAt(i).Value.id;
                }
            }
        }

        // While a contract of this card's type is signed, only signed cards stay clickable and get
        // the enabled background, and the rest get the disabled one. When none of that type is
        // signed, every card of the type is clickable.
        if (sponsor.contractType == ContractType.SHIRT)
        {
            if (realShirtSponsorId > 0)
            {
                SetButtonActive(sponsor.isSigned);
                if(UIPageSponsors.instance)
                    RepaingBackgroundSprite(sponsor.isSigned
                        ? UIPageSponsors.instance.ContractEnabledSpritName
                        : UIPageSponsors.instance.ContractDisabledSpriteName);
            }
            else
            {
                SetButtonActive(true);
                if(UIPageSponsors.instance)
                    RepaingBackgroundSprite(UIPageSponsors.instance.ContractEnabledSpritName);
            }
        }
        else
        {
            if (realForentSponsorId > 0)
            {
            	SetButtonActive(sponsor.isSigned);
                    if(UIPageSponsors.instance)
                	RepaingBackgroundSprite(sponsor.isSigned 
                            ? UIPageSponsors.instance.ContractEnabledSpritName
                            : UIPageSponsors.instance.ContractDisabledSpriteName);
            }
            else
            {
                SetButtonActive(true);
                if(UIPageSponsors.instance)
                    RepaingBackgroundSprite(UIPageSponsors.instance.ContractEnabledSpritName);
            }
        }
        
        icon.spriteName = sponsor.sponsor.ToString();
    }

    protected override void OnClickNormal()
    {
        // During a match, a click only shows the lock alert and redraws the current match alert.
        if (FootballManager.IsMatchTime)
        {
            if (FootballManager.Instance.LockedForMatchAlert != null)
                FootballManager.Instance.LockedForMatchAlert.Show();
            UICurrentMatchAlert.instance.MatchNextRedraw();
            return;
        }
		UISponsorPopup.instance.icon.atlas = icon.atlas;
		UISponsorPopup.instance.icon.spriteName = icon.spriteName;
		// SHIRT payments are shown with the euro sprite and other payments with the forint sprite.
		// The amounts come from the labels Repaint filled.
		if (sponsor.contractType == ContractType.SHIRT) {
			UISponsorPopup.instance.money.text = money.text;
			UISponsorPopup.instance.moneySym.spriteName = "euro";
		} else {
			UISponsorPopup.instance.money.text = price.text;
			UISponsorPopup.instance.moneySym.spriteName = "ForrentsCurrency2";
		}
		// Unsigned offers are set up for signing with their full duration, and signed ones for
		// release with the whole days left.
		if (!sponsor.isSigned)
		{
			UISponsorPopup.instance.timeLeft.text = localizedDays (sponsor.duration);
			UISponsorPopup.instance.buttonLabel.text = Localization.Get ("Sign");
			UISponsorPopup.instance.Set (sponsor.id, offerDescription (), PurchaseType.sponsorSign);
		} else {
			var expiresAt = Utils.UnixTimeStampToDateTime (sponsor.expiresAt, true);
			var diff = expiresAt - SmartFoxConnector.ServerTime;
			UISponsorPopup.instance.timeLeft.text = localizedDays (diff.Days);
			UISponsorPopup.instance.buttonLabel.text = Localization.Get ("Release");
			UISponsorPopup.instance.Set (sponsor.id, Localization.Get ("Do you want to release"), PurchaseType.sponsorRelease);
		}
    }
		#endregion

		/// <summary>
		/// Does nothing when background is missing or the sprite name is empty, so an unset page
		/// sprite name leaves the current sprite in place.
		/// </summary>
		private void RepaingBackgroundSprite (string spritename)
		{
				if (background == null || string.IsNullOrEmpty (spritename))
				{
					return;
				}
				background.spriteName = spritename;
		}
		
		private void SetButtonActive (bool active)
		{
				if (colliderComponent != null)
				{
					colliderComponent.enabled = active;
				}
		}
}
