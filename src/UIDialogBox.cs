/*
 * A modal message box with optional OK and Cancel buttons. Each button runs its callback, and the
 * dialog closes when there is no callback or the callback returns true. Handlers are attached in
 * Awake and removed in OnDestroy. Hide clears the callbacks so a later Show does not reuse them.
 */
using System;
using UnityEngine;

public class UIDialogBox : UIWindow
{
	#region NEW!!! Nested types

	#endregion

	#region NEW!!! Public members


	public UIEventListener ButtonOk;
	public UILabel LabelButtonOk;
	public UIEventListener ButtonCancel;
	public UILabel LabelButtonCancel;

	#endregion


	#region NEW!!! Public methods
	/// <summary>
	/// A callback is stored only when its button exists. OK also becomes the selected UI object, so
	/// keyboard or controller input lands on it.
	/// </summary>
	public void Show(string msg, string okLabel = "OK", Func<bool> onOk = null, string cancelLabel = "Cancel", Func<bool> onCancel = null, bool isAnimated = true)
	{
		Show(msg, isAnimated);

		if (ButtonOk != null)
		{
			_onButtonOkClick = onOk;
			UICamera.selectedObject = ButtonOk.gameObject;
		}
		if (LabelButtonOk)
		{
			LabelButtonOk.text = okLabel;
		}

		if (ButtonCancel != null)
		{
			_onButtonCancelClick = onCancel;
		}
		if (LabelButtonCancel != null)
		{
			LabelButtonCancel.text = cancelLabel;
		}
	}

	public override void Hide(bool isFastDismiss = false)
	{
		base.Hide(isFastDismiss);
		_onButtonOkClick = null;
		_onButtonCancelClick = null;
	}

	#endregion

	#region NEW!!! Private fields

	private Func<bool> _onButtonOkClick;
	private Func<bool> _onButtonCancelClick;

	#endregion

	#region NEW!!! Protected methods

	protected override void Awake()
	{
		base.Awake();
		if (ButtonOk != null)
		{
			ButtonOk.onClick += ButtonOkClickHandler;
		}
		if (ButtonCancel != null)
		{
			ButtonCancel.onClick += ButtonCancelClickHandler;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
    if (ButtonOk != null && ButtonOk.onClick != null)
    {
      ButtonOk.onClick -= ButtonOkClickHandler;
    }
    if (ButtonCancel != null && ButtonCancel.onClick != null)
    {
      ButtonCancel.onClick -= ButtonCancelClickHandler;
    }
	}

	#endregion

	#region NEW!!! Private methods

	private void ButtonOkClickHandler(GameObject go)
	{
		if (!IsShowing)
			return;
		// With no callback the click just closes the dialog. A callback returning false keeps it
		// open, for example to reject input. Clicks are ignored while the dialog is not showing.
		var result = _onButtonOkClick == null || _onButtonOkClick();
		if (result)
			Hide();
	}

	private void ButtonCancelClickHandler(GameObject go)
	{
		if (!IsShowing)
			return;
		var result = _onButtonCancelClick == null || _onButtonCancelClick();
		if (result)
			Hide();
	}

	#endregion
  protected override void OnEnable()
  {
    base.OnEnable();
  }
  
  protected override void OnDisable ()
  {
    base.OnDisable ();
  }
}
