using UnityEngine;

public class PackPanel : MonoBehaviour {

	[SerializeField]
	private HealType HealType;

	private UIButton BuyButton;
	// Use this for initialization
	void Start () {
	
		// Takes the first UIButton found on this object or below.
		BuyButton = GetComponentInChildren<UIButton> ();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
