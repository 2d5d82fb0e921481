/*
 * Shows one staff slot in the office. Every frame, in the editor too, it disables the button and
 * hides the level when no Personal is assigned, and otherwise shows the level out of 10. The
 * background sprite and label colour follow selected. A click makes this slot UIPageOffice's
 * selected entry and clears selected on its siblings.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPersonal : MonoBehaviour
{
	public Personal myself;

	public UILabel levelLabel;

	public UILabel titleLabel;

	public Color selectedColor;

	public Color deselectedColor;

	public string selectedSpriteName;

	public string arrowSpriteName;

	public string deselecteSpriteName;

	public string avatarSpriteName;

	public bool selected;

	[HideInInspector]
	public UIButton myButton;

	private UISprite bg;

	/// <summary>
	/// Update relies on these cached references, so it cannot work before Start has run.
	/// </summary>
	private void Start()
	{
		myButton = gameObject.GetComponent<UIButton>();
		bg = GetComponent<UISprite>();
	}

	private void Update()
	{
		if (myself == null)
		{
			myButton.SetState(UIButtonColor.State.Disabled, false);
			levelLabel.gameObject.SetActive(false);
			bg.spriteName = (selected ? selectedSpriteName : arrowSpriteName);
		}
		else
		{
			if (myButton.state == UIButtonColor.State.Disabled)
			{
				myButton.SetState(UIButtonColor.State.Normal, false);
			}
			levelLabel.gameObject.SetActive(true);
			levelLabel.text = myself.level.ToString() + "/10";
			bg.spriteName = (selected ? selectedSpriteName : deselecteSpriteName);
		}
		Color color = selected ? selectedColor : deselectedColor;
		titleLabel.color = color;
		levelLabel.color = color;
	}

	public void click()
	{
		OnClick();
	}

	private void OnClick()
	{
		UIPageOffice.instance.selectedPersonal = this;
		UIPageOffice.instance.SwitchCurrentSpecialist();
		selected = true;
		// Each child of the parent is searched one level down, so a sibling slot may sit on a
		// nested object.
		foreach (Transform child in transform.parent)
		{
			UIPersonal sibling = child.GetComponentInChildren<UIPersonal>();
			if (sibling && sibling != this)
			{
				sibling.selected = false;
			}
		}
	}
}
