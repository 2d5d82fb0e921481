using UnityEngine;

/// <summary>
/// Marks the tutorial window object; Start and Update are empty.
/// </summary>
public class UIAnimatedTutorialWindow : MonoBehaviour
{
    private void Start(){}
    private void Update(){}
}
