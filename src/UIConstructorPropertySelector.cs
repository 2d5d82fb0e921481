/*
 * On click, sends handleSet followed by the propertyType name (e.g. handleSetPattern) with value
 * to target, and a target without that method is ignored. The click is wired only if a
 * UIEventListener is present at Start.
 */
using UnityEngine;

public class UIConstructorPropertySelector : MonoBehaviour
{
	public int value;
	public GameObject target;

	public PropertyType propertyType;

	public enum PropertyType
	{
		Shape,
		Pattern,
		Image
	}

	// Use this for initialization
	void Start ()
	{

		if (GetComponent<UIEventListener> () != null) {
			UIEventListener listener = GetComponent<UIEventListener> ();
			listener.onClick = onClick;
		}
	}

	private void onClick (GameObject go)
	{
		if (target != null) {
			target.SendMessage ("handleSet" + propertyType.ToString (), value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
