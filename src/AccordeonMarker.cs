/*
 * Hides itself at Start. Once MoveTo sets a target, it eases only its vertical position toward
 * that target each frame, snaps when within 0.001, and keeps its x and z.
 */
using UnityEngine;

public class AccordeonMarker : MonoBehaviour
{

	private Transform target;


	public float moveSpeed = 10.0f;

	void Start()
	{

		gameObject.SetActive(false);
	}


	void Update()
	{
		if (target)
		{
			float currentY = gameObject.transform.position.y;
			float targetY = target.position.y;

			if (Mathf.Abs(gameObject.transform.position.y - targetY) < 0.001f)
			{
				currentY = targetY;
			}
			else
			{
				currentY = Mathf.Lerp(currentY, targetY, Time.deltaTime * moveSpeed);
			}

			gameObject.transform.position = new Vector3(gameObject.transform.position.x, currentY, gameObject.transform.position.z);
		}
	}

	public void MoveTo(Transform newItem)
	{
		target = newItem;
		gameObject.SetActive(true);
	}


}
