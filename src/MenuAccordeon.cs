/*
 * Coordinates a set of accordion sections. Start gives each section the shared speed, marker and
 * table. A click keeps one section open by opening the clicked one and closing every other.
 */
using UnityEngine;

public class MenuAccordeon : MonoBehaviour
{
	public GameObject[] items;
	public UITable table;
	public AccordeonMarker marker;
	public float collapseSpeed = 8.0f;
	

	public void AccordeonItemClicked()
	{
		// UIButton.current is the button firing this click. If it carries no AccordeonItem,
		// nothing matches below and every section closes.
		AccordeonItem clickedItem = UIButton.current.gameObject.GetComponent<AccordeonItem>();

		foreach (GameObject item in items)
		{
			AccordeonItem collapsible = item.GetComponent<AccordeonItem>();

			if (!collapsible) continue;

			if (collapsible == clickedItem)
			{
				collapsible.OpenCollapsible();
			}
			else
			{
				collapsible.CloseCollapsible();
			}
		}

		if (table)
		{
			table.repositionNow = true;
		}
	}

	public void AccordeonSubItemClicked()
	{
		marker.MoveTo(UIButton.current.transform);
	}


	void Start()
	{
		foreach (GameObject item in items)
		{
			AccordeonItem collapsible = item.GetComponent<AccordeonItem>();

			if (collapsible)
			{
				collapsible.collapseSpeed = collapseSpeed;

				if (marker)
				{
					collapsible.marker = marker;
				}

				if (collapsible.collapsible && table)
				{
					collapsible.table = table;
				}
			}
		}

		if (table)
		{
			table.repositionNow = true;
		}
	}

	void Update()
	{
	}
}
