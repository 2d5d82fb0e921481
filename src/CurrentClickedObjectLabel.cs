using UnityEngine;

/// <summary>
/// ЗАПИСЫВАЕТ В TEXT ТЕКУЩИЙ ОБЪЕКТ, НА КОТОРОМ НАХОДИТСЯ КОРСОР (ПРИ НАЖАТИИ ЛЕВОЙ КНОПКОЙ)
/// </summary>
public class CurrentClickedObjectLabel : MonoBehaviour
{
    private Camera curCam;
    
    // Use this for initialization
	void Start () {
        // curCam is stored but never read.
        curCam = FindObjectOfType<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

        // A click over no object leaves the label as it is.
        if (Input.GetMouseButtonDown(0) && UICamera.hoveredObject)
	    {
            GetComponent<UILabel>().text = UICamera.hoveredObject.name;
        }
	}
}
