/*
 * Shows one footballer's row on the training screen and keeps its training-skill choice in step
 * with a popup. Repaint reads the assigned data object and rebuilds the whole row: form bar, name,
 * number, flag, one coloured cell per position, stars and a level bar. Along the way it calls
 * RepaintScores, RepaintSkillPopup and RepaintStars, so data must be set before it runs. SetSkill
 * copies the popup text into SelectedSkill and RepaintSkillPopup copies it back, with the three
 * popup strings shared between them. Tweeners are collected in Start and replayed by RepaintScores
 * only while the row is selected.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
	
public class UIFootballerTraining : MonoBehaviour {

	[SerializeField]UILabel NumberLabel;
	[SerializeField]UILabel LastTrainingProgress;
	[SerializeField]UILateLevelUpdate LevelLabel;
	[SerializeField]UISprite NumberSprite;
	[SerializeField]UISprite StarsSprite;
	[SerializeField]UIGrid StarsGrid;
	[SerializeField]GameObject Star;
	[SerializeField]UIProgressBar LevelPB;
	[SerializeField]GameObject SelectChecker;
	public UILabel footballerName;
	public UISprite footballerCountry;
	public UISprite ability;
	[SerializeField]UIPopupList TrainingSkillPopup;
	public UIGrid rolesGrid;
	public GameObject rolePrefab;
	public UIPopupList intense;
	public UIProgressBar ProgressBarForm;
	public GameObject noProgress;
	public UIAtlas atlas;
	public Font font;
	public UIPopupListCustom intensePopup;
	[SerializeField]Color FirstThree;
	[SerializeField]Color SecondThree;
	[SerializeField]Color Rest;
	
	public DataFootballer data;
	public float positionFontSize = 40;
	public Vector2 positionsSize = new Vector2(100, 80);

	List<UITweener> Tweeners;

	internal TrainingSkill SelectedSkill;

	/// <summary>
	/// Selection is stored as the active flag of SelectChecker itself, so SwitchSelect and any
	/// other code that toggles that object also change Selected.
	/// </summary>
	public bool Selected
	{
		get { return SelectChecker.activeSelf; }
		set
		{ 
			SelectChecker.SetActive(value);
		}
	}

	/// <summary>
	/// Restores the last-training label when the row is re-enabled; it is skipped while data is
	/// still unassigned.
	/// </summary>
	void OnEnable()
	{
		if (data != null)
		{
			LastTrainingProgress.text = "+" + data.LastTrainingPoints.ToString("0.00");
		}
	}

	void Start ()
	{
		// The list is filled once here and stays null until Start has run; in that window
		// RepaintScores skips the tween replay.
		Tweeners = GetComponentsInChildren<UITweener>().ToList();
	}

	public void Repaint()
	{
		Debug.Log("Condition:" + data.condition);
		// condition is read as a percentage: 75 becomes a bar value of 0.75.
		ProgressBarForm.value = data.condition * 0.01f;
		footballerName.text = data.NameFirst + " " + data.NameLast;
		NumberLabel.text = data.Number.ToString();        
		NumberSprite.color = data.PositionCurrent.GetColor();     
		RepaintScores();
		footballerCountry.spriteName =  ((int)(data.Country)).ToString(Utils.CultureInvariant);        
		// GetComponentsInChildren also returns the grid's own transform, which is skipped so that
		// only the old role cells are destroyed.
		foreach (Transform t in rolesGrid.transform.GetComponentsInChildren<Transform>())
		{
			if (t != rolesGrid.transform)
			{
				NGUITools.Destroy(t.gameObject);
			}
		}
		

		// The prefab width is split evenly between positions: a 120-wide prefab with 3 positions
		// gives 40-wide cells. With no positions the full width is kept and no cells are made.
		int cellWidth = rolePrefab.GetComponent<UISprite>().width;
		if (data.Positions.Count() > 0)
		{
			cellWidth = cellWidth / data.Positions.Count();
		}
		
		rolesGrid.cellWidth = cellWidth;
		foreach (FootballerPositions role in data.Positions)
		{
			GameObject go = Instantiate(rolePrefab);
			UISprite gosprite = go.GetComponent<UISprite>();
			gosprite.color = role.GetColor();
			gosprite.width = cellWidth;
			
			
			go.GetComponentInChildren<UILabel>().text = role.GetString();
			
			// Reparenting keeps the world scale, so the local scale is reset to one to match the
			// grid.
			go.transform.parent = rolesGrid.transform;
			go.transform.localScale = Vector3.one;
		}

		noProgress.SetActive(false);
		RepaintSkillPopup();
		rolesGrid.Reposition();
		RepaintStars();
		
		//repaint levelProgressbar
		float level = (data.Attack + data.Defence + data.Psycho) / 3f;
		LevelPB.value = level - (int)level;
		LevelLabel.text = ((int)(level)).ToString();
	}

	/// <summary>
	/// Brings the number of star children up or down to data.Stars, destroying the surplus from the
	/// end or instantiating the missing ones, then lays out the grid.
	/// </summary>
	void RepaintStars()
	{
		int currentAmount = StarsGrid.transform.childCount;
		int total = data.Stars;
		if (currentAmount > total)
		{
			for(int i = currentAmount - 1; i >= total; i--)
			{
				Destroy(StarsGrid.transform.GetChild(i).gameObject);
			}
		}
		for(int i = currentAmount; i < total; i++)
		{
			Transform tr = Instantiate(Star).transform;
			tr.parent = StarsGrid.transform;
			tr.localScale = Vector3.one;
		}
		StarsGrid.Reposition();
	}

	public void RepaintScores()
	{
		// The old text is kept so the blinker starts only when the shown points actually change,
		// for example from "+0.50" to "+1.25".
		string prevTrainingResult = LastTrainingProgress.text;
		LastTrainingProgress.text = "+" + data.LastTrainingPoints.ToString("0.00");
		UIBlinker blinker = LastTrainingProgress.gameObject.GetComponent<UIBlinker>();
		if (blinker && prevTrainingResult != LastTrainingProgress.text)
		{
			blinker.StartBlinking();
		}
		if (Selected && Tweeners != null)
		{
			foreach (var tweener in Tweeners)
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}

	}

	/// <summary>
	/// Maps the popup text to SelectedSkill; any other text leaves the previous skill unchanged.
	/// </summary>
	public void SetSkill()
	{
		switch(TrainingSkillPopup.value)
		{
			case "Attack": SelectedSkill = TrainingSkill.Attack; break;
			case "Defence": SelectedSkill = TrainingSkill.Defence; break;
			case "Phys/Ment": SelectedSkill = TrainingSkill.PhysicalMental; break;
			default: break;
		}
	}

	/// <summary>
	/// The inverse of SetSkill, using the same three strings; a skill outside them leaves the popup
	/// text as it was.
	/// </summary>
	void RepaintSkillPopup()
	{
		switch(SelectedSkill)
		{
			case TrainingSkill.Attack: TrainingSkillPopup.value = "Attack"; break;
			case TrainingSkill.Defence: TrainingSkillPopup.value = "Defence"; break;
			case TrainingSkill.PhysicalMental: TrainingSkillPopup.value = "Phys/Ment"; break;
			default: break;
		}
	}

	public void SwitchSelect()
	{
		SelectChecker.SetActive(!SelectChecker.activeSelf);
	}
}
