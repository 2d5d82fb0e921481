using UnityEngine;

/// <summary>
/// Keeps the last Awake'd instance in one static field shared by every subclass.
/// </summary>
public class Singleton : MonoBehaviour
{
    private static Singleton _instance;

    public static Singleton Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        // A duplicate of the same type destroys its own object and leaves the first as the instance.
        if (_instance != null && _instance != this
            && GetType() == _instance.GetType())
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }
}
