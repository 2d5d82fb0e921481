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

        if (Input.GetMouseButtonDown(0))
	    {
            // Throws if nothing is hovered, because hoveredObject is null then.
            GetComponent<UILabel>().text = UICamera.hoveredObject.name;
        }
	}
}
