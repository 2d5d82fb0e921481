using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ClinicPanel
{
}

// ReSharper disable once CheckNamespace

public class UIPageClinic : UIClubAndFootballerEventListenerForm
{
	/// <summary>
	/// While the heal window is open, further heal clicks are ignored so a second request cannot
	/// replace the one on screen.
	/// </summary>
	private bool LockedForAlertWindow
	{
		get { return HealAlertWindow.gameObject.activeSelf; }
	}

	public UIGrid Grid;
	public UITabManager TabManagerParent;

	public GameObject Prefab;
	public UIFootballerClinic footballerPref;
	[SerializeField] //obsolete
	private GameObject DoctorProgressBar;
	[SerializeField] private UILocalize DoctorName;
	[SerializeField] private UILabel DoctorLevel;

	
	[SerializeField] private UILabel HealthPackCount;
	[SerializeField] private UILabel FormPackCount;
	[SerializeField] private UILabel MoralePackCount;

    public static UIPageClinic instance;

	private List<UIFootballerClinic> GridFootballers;

	//Window for count medkits and cost
	[SerializeField] private UIHealAlert HealAlertWindow;

	//Var for call amount medkits window
	private UIShop ShopPage; 
	private HealType healType;
	
	private DataFootballer Data;
	private bool NeedShowHealAlertWindow;
	private HealType GridHealType;

	private void Awake()
	{
		instance = this;
		ListenToClub = true;
		
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	
		//При выходе окошко закрываем
		HealAlertWindow.gameObject.SetActive(false);
	}

	private void Start()
	{
		ListenToClub = true;
	}

	protected override void OnClubUpdate()
	{
		Repaint();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Repaint();
		ShowIllHealth();
	}

	private void RepaintDoctor()
	{
		try
		{
			// First throws when the club has no hired doctor; the catch turns that into the
			// "No doctor" placeholder with level 0.
			var myDoctor = DataClub.instance.allPersonal.First(p => p.Value.isHired && p.Value.type == PersonalPositions.Doctor);
			DoctorName.key = myDoctor.Value.name;
			DoctorLevel.text = myDoctor.Value.level.ToString();
		}
		catch
		{
			DoctorName.key = "No doctor";
			DoctorLevel.text = "0";
		}

		// Toggling the localize component off and on makes it look up the new key and redraw the
		// name.
		DoctorName.enabled = false;
		DoctorName.enabled = true;
	}

	private void RepaintPackCount()
	{
		HealthPackCount.text = DataClub.instance.treatmentPack.ToString();
		MoralePackCount.text = DataClub.instance.moralePack.ToString();
		FormPackCount.text = DataClub.instance.restPack.ToString();
	}

	private void Update()
	{
	}

	public void Repaint()
	{
		// The template prefab's widgets, localizers and colliders are switched on so clones made
		// from it below start active.
		foreach (var w in Prefab.GetComponentsInChildren<UIWidget>())
		{
			w.enabled = true;
		}

		foreach (var l in Prefab.GetComponentsInChildren<UILocalize>())
		{
			//Это делают лишь для того же что и с виджетами - обновить языки
			l.enabled = true;
		}

		foreach (var bc in Prefab.GetComponentsInChildren<BoxCollider2D>())
		{
			bc.enabled = true;
		}

		RepaintDoctor();
		RepaintPackCount();

		// Doctor and pack counts are drawn even with no current club; only the player grid needs
		// the club.
		if (FootballManager.ClubCurrent == null)
		{
			return;
		}

		var myFootballers = new List<DataFootballer>();

		foreach (int footballerId in FootballManager.ClubCurrent.FootballersWithoutTransferOnes)
		{
			DataFootballer f;
			if (DataFootballer.All.TryGetValue(footballerId, out f))
			{
				myFootballers.Add(f);
			}
		}
		myFootballers.Sort(DataFootballer.SortFootballersByCurrentPosition);

		// Removes grid rows whose player left the club, so rows always match the current squad.
		foreach (Transform t in Grid.GetChildList())
		{
			long id = t.GetComponent<UIFootballerClinic>().Data.Id;
			//if current object not in my footballers list - destroy it
			if (!myFootballers.Any(f => f.Id == id))
			{
				NGUITools.Destroy(t.gameObject);
			}
		}

		foreach (var footballer in myFootballers)
		{

			GameObject rowObject;

			// Reuses an existing row for a player and only instantiates rows for new ones, keeping
			// subscriptions to OnClickHeal single.
			if (GridFootballers == null || !GridFootballers.Any(f => f.Data.Id == footballer.Id))
			{
				rowObject = Instantiate(Prefab);
				Grid.AddChild(rowObject.transform);

				//To reposition grid
				rowObject.transform.localScale = Vector3.one;
				rowObject.SetActive(true);

				var newRow = rowObject.GetComponent<UIFootballerClinic>();
				newRow.OnClickEvent += OnClickHeal;

				newRow.enabled = true;
			}
			else
			{
				var existingRow = GridFootballers.First(f => f.Data.Id == footballer.Id);
				rowObject = existingRow.gameObject;
			}

			var row = rowObject.GetComponent<UIFootballerClinic>();
			row.Data = footballer;
			row.Repaint();
			row.RepaintDisease(healType);
		}
		Grid.Reposition();
		// Includes inactive rows, and is refreshed after every repaint so ShowIll and the reuse
		// check see the current rows.
		GridFootballers = Grid.GetComponentsInChildren<UIFootballerClinic>(true).ToList();
	}


	/// <summary>
	/// Go to shop page and set bar slider to certain position. 
	/// </summary>
	private void GoToShopPage()
	{
		// Page 7 is the shop; with fewer pages or an empty slot the call does nothing.
		if (UIGame.instance.tabManager.Pages.Length <= 7 || UIGame.instance.tabManager.Pages[7] == null) return;
		if (ShopPage == null) ShopPage = UIGame.instance.tabManager.Pages[7].GetComponent<UIShop>();

		ShopPage.PreparePageForComingFromClinic(healType);
		UIGame.instance.tabManager.GoToPage(7);
	}
	
	public void OnClickHeal(UIFootballerClinic sender)
	{
		if (LockedForAlertWindow) return;
		Data = sender.Data;

		// Если у игрока здоров, тогда пакеты лечения закончились или пакетов мало для каждого типа
		bool needBuy;
		// A full condition or morale of 100, or no injury, counts the same as having no packs: the
		// click leads to the shop instead of healing.
		if (healType == HealType.Form)
		{
			needBuy = DataClub.instance.restPack < 1 ||
			          Data.condition == 100;
		}
		else if (healType == HealType.Health)
		{
			needBuy = DataClub.instance.treatmentPack < 1 || Data.Injure == InjureTypes.None;
		}
		else
		{
			needBuy = DataClub.instance.moralePack < 1 ||
			          Data.Morale == 100;
		}

		//Если докторов нет, то открываем вкладку со снабжением, иначе открываем окошко с выбором
		// строк доктора и количеством юнитов
		if (needBuy)
		{
			GoToShopPage();
		}
		else
		{
			ShowHealAlertWindow();
		}
	}

	/// <summary>
	/// On Click Buy Doctor row. Leads to go to shop page with bar slider in requested position. 
	/// </summary>
	public void OnClickBuyPhysics()
	{
		healType = HealType.Form;
		GoToShopPage();
	}

	/// <summary>
	/// On Click Buy Medic row. Leads to go to shop page with bar slider in requested position. 
	/// </summary>
	public void OnClickBuyMorale()
	{
		healType = HealType.Morale;
		GoToShopPage();
	}

	/// <summary>
	/// On Click Buy UIPhysio row. Leads to go to shop page with bar slider in requested position. 
	/// </summary>
	public void OnClickBuyHealth()
	{
		healType = HealType.Health;
		GoToShopPage();
	}

	private void ShowHealAlertWindow()
	{
		if (LockedForAlertWindow) return;

		HealAlertWindow.gameObject.SetActive(true);

		if (!HealAlertWindow.Subscribed)
		{
			HealAlertWindow.OnOk += OnHealAlertWindowOK;
			HealAlertWindow.OnCancel += CloseHealAlertWindow;
			HealAlertWindow.Subscribed = true;
		}

		// Health keeps the window's default colour; form and morale pass their own tint.
		if (healType == HealType.Health)
		{
			HealAlertWindow.SetHealType(healType, Data.Id);
		}
		else
		{
			Color col;
			if (healType == HealType.Form) col = new Color(0.0f, 0.6f, 0.3f);
			else col = new Color(0.3f, 0.6f, 0.8f);
			HealAlertWindow.SetHealType(healType, Data.Id, col);
		}
		 
		HealAlertWindow.RepaintManager();
	}

	public void CloseHealAlertWindow()
	{
		HealAlertWindow.gameObject.SetActive(false);
	}

	private void OnHealAlertWindowOK()
	{
		// The count is read before closing, so it is taken while the window still holds the chosen
		// value.
		int medical = HealAlertWindow.MedKitsCount;
		CloseHealAlertWindow();

		// A request for more packs than the club holds sends to the shop; e.g. 3 chosen with 2
		// rest packs goes shopping for form.
		bool needBuy =
			(healType == HealType.Form && DataClub.instance.restPack < medical)
			|| (healType == HealType.Health && DataClub.instance.treatmentPack < medical)
			|| (healType == HealType.Morale && DataClub.instance.moralePack < medical);

		if (!needBuy)
		{
			//Если нужное количество пакетов выбрали, тогда отправляем на лечение
			Data.SendHeal(healType, medical);
		}
		else
		{
			GoToShopPage();
		}
	}

	public void ShowIllHealth()
	{
		ShowIll(HealType.Health);
	}

	public void ShowIllMorale()
	{
		ShowIll(HealType.Morale);
	}

	public void ShowIllForm()
	{
		ShowIll(HealType.Form);
	}

	private void ShowIll(HealType hType)
	{
		// Stores the tab's heal type so later heal clicks and shop visits use it.
		healType = hType;
		if (GridFootballers != null)
		{
			foreach (var player in GridFootballers)
			{
				player.RepaintDisease(hType);
			}
		}
		Grid.Reposition();
		// Sets repositionNow too, so NGUI lays the grid out again on its next update after rows
		// change size.
		Grid.repositionNow = true;
	}
}
