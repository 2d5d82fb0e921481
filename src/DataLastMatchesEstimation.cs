/*
 * Plain pair of a form color and a match result.
 */
using UnityEngine;

public class DataLastMatchesEstimation
{
	public Color FormColor;
	public MatchResult Result;
}
