/*
 * Infrastructure page. When shown, it registers itself as the static instance, repositions its
 * grid and opens the infrastructure tutorial. It redraws every building row after a boost is
 * accepted or declined, and AcceptBoost applies the boost first, so the rows show the boosted
 * state.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class UIPageBuild : MonoBehaviour
{
	/// <summary>
	/// Seven slots. RefreshAllBuildings calls each slot, so every one must be assigned.
	/// </summary>
	public UIBuilding[] buildings = new UIBuilding[7];
	public GameObject BuildingPrefab;
	public UIGrid Grid;
	public static UIPageBuild instance;

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		instance = this;
		Grid.Reposition();

		if (UIGame.instance != null && UIGame.instance.tutorial != null)
		{
			UIGame.instance.tutorial.OpenTutorial(false, UIAnimatedTutorial.TutorialType.Infrastructure);
		}
	}

	public void RefreshAllBuildings()
	{
		for (int k = 0; k < buildings.Length; k++)
		{
			buildings[k].RefreshBuildings();
		}
	}

	public void SwitchPanel(GameObject cur, GameObject target)
	{
		cur.SetActive(false);
		target.SetActive(true);
	}

	public void DeclineBoost()
	{
		RefreshAllBuildings();
	}

	public void AcceptBoost()
	{
		DataClub.infrastructure.Boost(DataClub.instance.clubId);
		RefreshAllBuildings();
	}
}
