/*
 * Serializable group of inspector references for a point-spending panel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TrainingPointSpending
{
	public GameObject panel;
	public UILabel pointsCount;
	public UIInput pointsInput;
}
