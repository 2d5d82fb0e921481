using UnityEngine;




/// <summary>
/// Класс, основанный на Label, для отображения некоторой дополнительной информации о кнопках(в описании).
/// 
/// 
/// 
/// </summary>
public class ButtonActivityLabel : MonoBehaviour
{
    [SerializeField]
    private UIButton btn;

        // Use this for initialization
    void Start () {
            
    }
	
	// Update is called once per frame
	void Update ()
	{
	    // Debug helper: on each left click it shows the button's three enabled states in the
	    // sibling UILabel.
	    if (Input.GetMouseButtonDown(0))
	    {
	        GetComponent<UILabel>().text = btn.enabled.ToString() + " " + btn.isEnabled + " " + btn.isActiveAndEnabled;
	    }

	}
}
