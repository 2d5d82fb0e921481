/*
 * Serializable containers of inspector references: one per-position object set for a field panel,
 * and one named-ability set with a table for an ability panel.
 */
using UnityEngine;

[System.Serializable]
public class LearningField
{
	public GameObject panel;
	public GameObject GK, CD, LB, RB, DM, LWB, RWB, CM, LM, RM, AM, LW, RW, ST;
	public GameObject[] positions;
}

[System.Serializable]
public class LearningAbilityPanel
{
	public GameObject panel;
	public GameObject theStopper, gameByHead, targetMan, penaltist, cornerSpecialist, playmaker, attackKiller, freekickSpecialist, leader;
	public GameObject[] allAbilities;
	public UITable table;
}
