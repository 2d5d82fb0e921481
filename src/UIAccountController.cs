/*
 * A MonoBehaviour whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class UIAccountController : MonoBehaviour
{
    private void Start(){}
    private void Update(){}
}
