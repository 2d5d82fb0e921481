/*
 * Holds a public type string; its Start and Update are empty.
 */
using UnityEngine;

public class AccordeonSubitem : MonoBehaviour
{
	public string type;


	void Start()
	{

	}


	void Update()
	{

	
	}

}
