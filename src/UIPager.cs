/*
 * Snaps a horizontal scroll view to whole pages after each drag and keeps an optional page
 * indicator in step.
 */
using UnityEngine;

public class UIPager : MonoBehaviour {

	public UIPageIndicator pageIndicator;
	public float springLength = 150f;
	private UIScrollView scroll;
	private UIPanel panel;
	private int currentPage;

	// Use this for initialization
	void Start () {
		scroll = GetComponent<UIScrollView>();
		panel = GetComponent<UIPanel>();
		
		if(scroll != null)
		{
			scroll.onDragFinished = dragFinished;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void dragFinished()
	{
		UnityEngine.Debug.Log("scroll pos: " + panel.clipOffset.x);
		int count = 1;
		if(pageIndicator != null)
		{
			count = pageIndicator.numberOfPages();
		} 

		// A drag must pass a page boundary by more than springLength to turn the page. With width
		// 400 and springLength 150, leaving page 0 needs an offset above 150; otherwise the panel
		// springs back to the current page.
		if(currentPage < count - 1 && panel.clipOffset.x > panel.width * currentPage + springLength)
		{
			currentPage++;
			if(pageIndicator != null)
			{
				pageIndicator.page = currentPage;
			}
		}
		else if(currentPage > 0 && panel.clipOffset.x < panel.width * currentPage - springLength)
		{
			currentPage--;
			if(pageIndicator != null)
			{
				pageIndicator.page = currentPage;
			}
		}
		SpringPanel.Begin(scroll.gameObject, new Vector3(-currentPage * panel.width, 0, 0), 13f);
	}

}
