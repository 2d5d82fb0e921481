using UnityEngine;

public class BuildingDoneAlert : MonoBehaviour 
{
	/**
	 * The shared instance
	 */
	public static BuildingDoneAlert instance = null;

	/**
	 * The label that is showing the name and level of the newly built building
	 */
	public UILabel buildingLabel = null;

	public BuildingDoneAlert()
	{
	}

	/**
	 * Initializes the instance of the BuildingDoneAlert
	 */
	void Awake()
	{
		// The last instance to wake replaces any earlier one; it stays null until then.
		instance = this;
	}

	/**
	 * Sets the alert to the specified Building
	 * @param building - The specified building to set
	 */
	public void Set(byte building)
	{
		// Reads "name: level part", where the localized "Level X" string is the format and its {0}
		// receives the building's level.
		buildingLabel.text = string.Format("{0}: {1}", 
												Utils.BuildingTypeToLocalizedString(building), 
			                                    string.Format(Localization.Get("Level X"), 
			              						Utils.BuildingTypeToLevel(building)));
		gameObject.SetActive(true);
	}

	/**
	 * Closes the Alert
	 * @param name - The name of the UIButton that called the function
	 * (In this case unused)
	 */
	public void Close(string name)
	{
		gameObject.SetActive(false);
	}
}
