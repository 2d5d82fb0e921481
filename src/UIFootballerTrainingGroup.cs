/// <summary>
/// Holds a group name label and a select-all button; its Start and Update do nothing.
/// </summary>
public class UIFootballerTrainingGroup : UnityEngine.MonoBehaviour
{

	public UILabel groupNameLabel;
	public UIButton selectAllBtn;
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
