using UnityEngine;

/// <summary>
/// On a comment list whose newest rows are stacked on top: scrolls the list's scroll view back
/// to the top, where the latest comment is.
/// </summary>
public class ScrollToLastComment : MonoBehaviour
{
	public void Recenter()
	{
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		if (scrollView != null)
			scrollView.ResetPosition();
	}
}
