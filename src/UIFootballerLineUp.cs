/*
 * Clicking stores this card's footballer as the selected one and opens footballer info, but only
 * while the team page exists.
 */
using UnityEngine;

public class UIFootballerLineUp : MonoBehaviour
{
  public UIFootballer footballer;

  void Start()
  {
  }

  void OnClick ()
  {
    if( UIPageTeam.instance != null)
    {
      FootballManager.selectedFootballer = footballer;
      FootballManager.uiCameFromTransfer = false;
      UIPageTeam.instance.OpenFootballerInfo();
    }
  }
}
