using UnityEngine;

public class AlertWindowTemplate : MonoBehaviour
{
    [SerializeField]
    public UIButton OKButtonLeft;
    [SerializeField]
    public UIButton CancelButtonRight;
    [SerializeField]
    public UIButton OKButtonCenter;

    [SerializeField]
    public GameObject Background;
    [SerializeField]
    public GameObject HealBlock;
    [SerializeField]
    public GameObject PackBlock;
    [SerializeField]
    public GameObject TeamsBlock;

    public UILabel MessageMiddle;
    public UILabel MessageCaption;
    public UILabel MessageSubCaption;

    static AlertWindowTemplate _instance;
    public static AlertWindowTemplate Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Keeps one instance per concrete type: a second copy of the same type destroys its own
    /// GameObject and leaves _instance as it was.
    /// </summary>
    private void Awake()
    {
        if ((_instance != null) && (_instance != this) && (GetType() == _instance.GetType()))
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
    }

    /// <summary>
    /// Starts hidden; the window is shown later by activating it from elsewhere.
    /// </summary>
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
