using UnityEngine;

/// <summary>
/// Camera image effect that scales colour saturation: 1 leaves colours as they are, 0 gives
/// grey. Switched on and animated by SmoothEffectsSwitch behind the login screen.
/// </summary>
public class SaturationCorrection : MonoBehaviour
{
	[Range(0f, 1f)]
	public float saturation = 1f;
}
