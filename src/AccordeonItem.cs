/*
 * Eases the height of one accordion section's collapsible sprite toward a target height each
 * frame. Start records the laid-out height as the open height and sets the target to zero, so the
 * section starts folded. OpenCollapsible and CloseCollapsible only set the target and the
 * animation flag. Update moves the height and asks the table to reposition.
 */
using UnityEngine;

public class AccordeonItem : MonoBehaviour
{

	public GameObject collapsible;
	public GameObject downSprite;
	public Transform defaultCollapsibleItem;
	
	[HideInInspector]
	public float targetCollapsibleHeight;
	[HideInInspector]
	public UITable table;
	[HideInInspector]
	public AccordeonMarker marker;
	[HideInInspector]
	public float collapseSpeed = 8.0f;

	private float currentCollapsibleHeight;
	private float openedCollapsibleHeight;
	private bool animatingCollapsible = false;
	private UISprite collapsibleSprite;

	void Start()
	{
		if (collapsible)
		{
			collapsibleSprite = collapsible.GetComponent<UISprite>();
			// This must run before any open call, because OpenCollapsible targets the height
			// recorded here and that height is zero until Start runs.
			openedCollapsibleHeight = currentCollapsibleHeight = collapsibleSprite.height;
			targetCollapsibleHeight = 0.0f;
			animatingCollapsible = true;
		}
	}

	void Update()
	{
		if (collapsibleSprite && animatingCollapsible)
		{
			collapsibleSprite.gameObject.SetActive(true);
			collapsibleSprite = collapsible.GetComponent<UISprite>();
			// Lerp on its own only approaches the target, so the height snaps to it once it is
			// within 2 units. When the target is zero, the sprite is then hidden.
			if (Mathf.Abs(currentCollapsibleHeight - targetCollapsibleHeight) < 2.0f)
			{
				currentCollapsibleHeight = targetCollapsibleHeight;
				animatingCollapsible = false;

				if (targetCollapsibleHeight == 0.0f)
				{
					collapsibleSprite.gameObject.SetActive(false);
				}
			}
			else
			{
				// With speed 8 at 60 frames per second, t is about 0.13, so a 200-high sprite that
				// is closing drops to about 173.3 in the first frame. The int cast below truncates
				// that to 173.
				currentCollapsibleHeight = Mathf.Lerp(currentCollapsibleHeight, targetCollapsibleHeight, Time.deltaTime * collapseSpeed);
			}

			collapsibleSprite.height = (int)currentCollapsibleHeight;

			if (table)
			{
				table.repositionNow = true;
			}
		}
	}

	public void OpenCollapsible()
	{

		if (collapsible)
		{
			collapsible.SetActive(true);
			targetCollapsibleHeight = openedCollapsibleHeight;
			animatingCollapsible = true;
		}

		if (marker)
		{
			if (defaultCollapsibleItem)
			{
				marker.MoveTo(defaultCollapsibleItem);
			}
			else //Just in case
			{
				marker.MoveTo(transform);
			}
		}

		if (downSprite)
		{
			downSprite.SetActive(true);
		}
	}

	public void CloseCollapsible()
	{
		if (collapsible)
		{
			targetCollapsibleHeight = 0.0f;
			animatingCollapsible = true;
		}

		if (downSprite)
		{
			downSprite.SetActive(false);
		}
	}
}
