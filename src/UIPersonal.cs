using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor too, so myButton and bg must already be set by
/// Start.
/// </summary>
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

	private void Start()
	{
		this.myButton = base.gameObject.GetComponent<UIButton>();
		this.bg = base.GetComponent<UISprite>();
	}

	/// <summary>
	/// An empty slot (myself is null) is disabled and shows the arrow sprite. A filled slot is
	/// re-enabled only if it was disabled, so hover and pressed states are left alone. The level
	/// shows out of 10.
	/// </summary>
	private void Update()
	{
		if (this.myself == null)
		{
			this.myButton.SetState(UIButtonColor.State.Disabled, false);
			this.levelLabel.gameObject.SetActive(false);
			this.bg.spriteName = (this.selected ? this.selectedSpriteName : this.arrowSpriteName);
		}
		else
		{
			if (this.myButton.state == UIButtonColor.State.Disabled)
			{
				this.myButton.SetState(UIButtonColor.State.Normal, false);
			}
			this.levelLabel.gameObject.SetActive(true);
			this.levelLabel.text = this.myself.level.ToString() + "/10";
			this.bg.spriteName = (this.selected ? this.selectedSpriteName : this.deselecteSpriteName);
		}
		UILabel uilabel = this.levelLabel;
		Color color = this.selected ? this.selectedColor : this.deselectedColor;
		this.titleLabel.color = color;
		uilabel.color = color;
	}

	public void click()
	{
		this.OnClick();
	}

	/// <summary>
	/// Selection is exclusive among the siblings under the same parent; this slot also becomes the
	/// office's selected specialist.
	/// </summary>
	private void OnClick()
	{
		UIPageOffice.instance.selectedPersonal = this;
		UIPageOffice.instance.SwitchCurrentSpecialist();
		this.selected = true;
		foreach (object obj in base.gameObject.transform.parent)
		{
			Transform transform = (Transform)obj;
			UIPersonal componentInChildren = transform.GetComponentInChildren<UIPersonal>();
			if (componentInChildren && componentInChildren != this)
			{
				componentInChildren.selected = false;
			}
		}
	}
}
