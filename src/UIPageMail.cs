/*
 * Mailbox page that lists the current club's letters and shows one at a time in a reader with a
 * counter and prev/next buttons. Rebuild reloads the sorted letter list and recreates one row per
 * letter on enable, on club update and after deletions. SetCurrentByNum indexes both the list and
 * the letter-to-row map, so the two must stay in step. Opening a letter marks it read, moves the
 * highlight and refreshes the mail badge. A go-to button routes to another page chosen by the
 * letter's tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class UIPageMail : UIClubAndFootballerEventListenerForm
{
	public GameObject RootLoading;
	public GameObject RootContent;
	public GameObject RootEmpty;
	public UIGrid RootItems;
	public GameObject PrefabMailItem;
	public UILabel LabelAuthor;
	public UILabel LabelOccupation;
	public UILabel LabelDate;
	public UILabel LabelSubject;
	public UILabel LabelText;

	public UITexture TextureAvatar;
	[SerializeField] private UILabel TextOf;
	//Кнопка, что будет переводить к оффсрину трансфера, или инженерам для покупки и так далее
	[SerializeField] private UILabel GoToSubjectLabel;

	public UIButton ButtonPrev;
	public UIButton ButtonNext;

	public UILabel LabelNumCurr;
	public UILabel LabelNumTotal;

	public UIToggle CheckboxSelectAll;

	/// <summary>
	/// Letters in date order. A letter's index here is the number shown in the counter.
	/// </summary>
	private List<DataMail> _itemsMail = new List<DataMail>();
	/// <summary>
	/// Maps each letter to its row. SetCurrentByNum looks up the current letter here, so every
	/// letter in _itemsMail needs an entry.
	/// </summary>
	private readonly Dictionary<DataMail, UIMailItem> _itemsObj = new Dictionary<DataMail, UIMailItem>();
	private DataMail Data;

	private static UIPageMail _instance;

	public static UIPageMail Instance
	{
		get { return _instance; }
	}

	private UIMailItem _mailLast;
	/// <summary>
	/// Zero-based index of the open letter. It is kept across rebuilds, so the same position
	/// reopens, clamped if the list has shrunk.
	/// </summary>
	private int _mailLastNum;

	private void Awake()
	{
		// A second instance destroys only its own component and leaves the first as Instance.
		if (_instance != null)
		{
			DestroyImmediate(this);
			return;
		}

		_instance = this;
	}

	private void Start()
	{
	}

	public void OnMessageClick(GameObject go)
	{
		// IndexOf returns -1 for a letter not in the list, and SetCurrentByNum clamps that to the
		// first letter.
		SetCurrentByNum(_itemsMail.IndexOf(go.GetComponent<UIMailItem>().Data));
	}

	public void OnMessageClick(DataMail data)
	{
		SetCurrentByNum(_itemsMail.IndexOf(data));
	}

	private void SetCurrentByNum(int num)
	{
		_mailLastNum = num;

		//half-clamp counter
		if (_mailLastNum < 0) _mailLastNum = 0;
		// Clamps the index into 0..Count-1. With 3 letters, 5 becomes 2 and -1 becomes 0. The list
		// must not be empty, since Count-1 would be -1.
		if (_mailLastNum >= _itemsMail.Count) _mailLastNum = _itemsMail.Count - 1;

		LabelNumCurr.text = (_mailLastNum + 1).ToString(CultureInfo.InvariantCulture);

		ButtonPrev.SetState(_mailLastNum == 0 ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, false);
		// The button at each end is disabled, and with a single letter both are.
		ButtonNext.SetState(_mailLastNum == _itemsMail.Count - 1 ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, false);

		Data = _itemsMail[_mailLastNum];
		// Clears the previous letter's selection before the highlight moves.
		if (_mailLast != null)
		{
			_mailLast.Data.IsSelected = false;
		}
		_mailLast = _itemsObj[Data];
		_mailLast.Data.IsSelected = true;

		// The letter is marked read before the badge refresh at the end, so the badge reflects it.
		Data.MarkAsRead();

		LabelText.text = Data.Text;
		LabelAuthor.text = Data.From;
		LabelSubject.text = Utils.Crop(Data.Subject, 30, "...");

		LabelOccupation.text = Data.FromProfession;
		LabelDate.text = Data.DateString;

		GoToSubjectLabel.text = GetGoToSubjectLabel();
		FootballManager.UpdateMailBadge();
	}

	private void NoLettersRepaint()
	{
		LabelNumCurr.text = String.Empty;
		ButtonPrev.gameObject.SetActive(false);
		ButtonNext.gameObject.SetActive(false);
		TextureAvatar.gameObject.SetActive(false);
		TextOf.gameObject.SetActive(false);

		LabelText.text = String.Empty;
		LabelAuthor.text = String.Empty;
		LabelSubject.text = Localization.Get("No letters");
		LabelOccupation.text = String.Empty;
		LabelDate.text = String.Empty;
		LabelNumTotal.text = String.Empty;
		// Hides the parent of the go-to label, which takes the whole go-to button with it.
		GoToSubjectLabel.transform.parent.gameObject.SetActive(false);
	}

	private void Update()
	{
		//half-clamp counter
		if (_mailLastNum == 0)
			ButtonPrev.SetState(UIButtonColor.State.Disabled, false);
		// Reapplies the end-of-list disabled states every frame, in addition to SetCurrentByNum.
		if (_mailLastNum == _itemsMail.Count - 1)
			ButtonNext.SetState(UIButtonColor.State.Disabled, false);

		RootItems.ConstrainWithinPanel();
	}

	private void OnEnable()
	{
		
		Rebuild();
	}

	protected override void OnClubUpdate()
	{
		base.OnClubUpdate();

		Rebuild();
	}

	public void OnCheckboxSelectAll()
	{
		foreach (var letter in _itemsObj)
		{
			// Each row's checkbox copies the select-all toggle, then the row's own click handler
			// runs as if the user had clicked it.
			letter.Value.Checkbox.value = CheckboxSelectAll.value;
			letter.Value.OnCheckboxClick();
		}
	}

	public void Delete()
	{
		MusicController.instance.Play("MailDelete");

		// With no letters there is nothing to delete.
		var data = _itemsMail.Count > 0 ? _itemsMail[_mailLastNum] : null;
		if (data != null)
		{
			// Deletes the letter at the current index. Rebuild then reopens the same index, which
			// now shows the following letter, or the last one if the deleted letter was at the
			// end.
			data.Delete();
		}
		Rebuild();


		FootballManager.UpdateMailBadge();
	}

	public void DeleteAll()
	{
		var deletedIds = new List<long>();
		// Gathers the ids of ticked rows so they are deleted in one DataMail.DeleteAll call.
		foreach (var letter in _itemsObj)
		{
			if (letter.Value.Checkbox.value)
			{
				deletedIds.Add(letter.Key.Id);
			}
		}

		DataMail.DeleteAll(deletedIds.ToArray());

		Rebuild();


		FootballManager.UpdateMailBadge();
	}

	private void Rebuild()
	{
		RootContent.SetActive(true);
		RootEmpty.SetActive(false);

		// Rows are destroyed before the map is cleared, so no row from an earlier build remains.
		foreach (var t in _itemsObj)
		{
			NGUITools.Destroy(t.Value.gameObject);
		}

		_itemsObj.Clear();

		if (_itemsMail == null)
		{
			_itemsMail = new List<DataMail>();
		}
		else
		{
			_itemsMail.Clear();
		}

		// Ids in the club's mail that have no DataMail entry are skipped.
		foreach (var id in DataClub.instance.Mail)
		{
			if (DataMail.All.ContainsKey(id))
			{
				_itemsMail.Add(DataMail.All[id]);
			}
		}

		// Ascending by date, so index 0 is the oldest letter.
		_itemsMail.Sort((x, y) => DateTime.Compare(x.Date, y.Date));

		if (_itemsMail.Count > 0)
		{
			ButtonPrev.gameObject.SetActive(true);
			ButtonNext.gameObject.SetActive(true);
			TextureAvatar.gameObject.SetActive(true);
			TextOf.gameObject.SetActive(true);

			RootItems.Reposition();
			var t = RootItems.transform;

			foreach (DataMail data in _itemsMail)
			{
				var row = Instantiate(PrefabMailItem);
				row.name = "item" + data.Id;
				var transf = row.transform;
				transf.parent = t;
				// Each new row becomes the first child, so the children end up in reverse list
				// order, newest first.
				transf.SetSiblingIndex(0);
				transf.localPosition = Vector3.zero;
				transf.localScale = Vector3.one;

				var mailItem = row.GetComponent<UIMailItem>();
				mailItem.Data = data;
				row.GetComponent<UIEventListener>().onClick += OnMessageClick;

				// If the same letter appears twice, only its last row is kept and the earlier one
				// is destroyed.
				if (_itemsObj.ContainsKey(data))
				{
					Debug.LogError("Two same letters!!!");
					NGUITools.Destroy(_itemsObj[data].gameObject);
					_itemsObj[data] = mailItem;
				}
				else
				{
					_itemsObj.Add(data, mailItem);
				}
			}

			RootItems.Reposition();
			RootItems.repositionNow = true;

			LabelNumTotal.text = _itemsMail.Count.ToString(CultureInfo.InvariantCulture);
			// Reopens the previous index, clamped to the new count.
			SetCurrentByNum(_mailLastNum);
		}
		else
		{
			NoLettersRepaint();
		}
	}

	public void NextMail()
	{
		// The pre-increment stores the new index before the call, and the clamp keeps it in range
		// at the end of the list.
		SetCurrentByNum(++_mailLastNum);
	}

	public void PrevMail()
	{
		SetCurrentByNum(--_mailLastNum);
	}

	public void OnGoToSubjectClick()
	{
		// Footballer-related tags open the footballer page, an injury opens the clinic, and a
		// finished building switches the in-game tabs to page 5.
		switch (Data.Tag)
		{
			case MessageTags.NewAssistantHired:
				break;
			case MessageTags.NewAssistantAllowed:
				break;
			case MessageTags.FootballPlayerInjured:
				GoToClininc();
				break;
			case MessageTags.NewFootballerFromTransfer:
				GoToFootballer();
				break;
			case MessageTags.FootballerContractExpired:
				GoToFootballer();
				break;
			case MessageTags.NewYoungFootballer:
				GoToFootballer();
				break;
			case MessageTags.NewFootballersOnScoutList:
				GoToFootballer();
				break;
			case MessageTags.BuildingCompleted:
				FootballManager.Instance.WndIngame.GetComponent<UITabManager>().GoToPage(5); break;
		}
	}

	public string GetGoToSubjectLabel()
	{
		switch (Data.Tag)
		{
			case MessageTags.NewAssistantHired:
				return Localization.Get("Go to assistant");
			case MessageTags.NewAssistantAllowed:
				return Localization.Get("Go to assistant");
			case MessageTags.FootballPlayerInjured:
				return Localization.Get("Go to clinic");
			case MessageTags.NewFootballerFromTransfer:
				return Localization.Get("Go to footballer");
			case MessageTags.FootballerContractExpired:
				return Localization.Get("Go to footballer");
			case MessageTags.NewYoungFootballer:
				return Localization.Get("Go to footballer");
			case MessageTags.NewFootballersOnScoutList:
				return Localization.Get("Go to footballer");
			case MessageTags.BuildingCompleted:
				return Localization.Get("Go to infrastructure");
			default:
				return string.Empty;
		}
	}
	
	private void GoToFootballer()
	{
		// The footballer view is found once, as page 5 of the tab manager on page 2 of the in-game
		// window, and kept in FootballManager.selectedFootballer.
		if (FootballManager.selectedFootballer == null)
		{
			var uiTabManager = FootballManager.Instance.WndIngame.GetComponent<UITabManager>();
			uiTabManager = uiTabManager.Pages[2].GetComponent<UITabManager>();
			FootballManager.selectedFootballer = uiTabManager.Pages[5].GetComponent<UIFootballer>();
		}
		if (DataFootballer.All.ContainsKey(Data.SubjectId))
		{
			FootballManager.selectedFootballer.Data = DataFootballer.All[Data.SubjectId];
		}
		else
		{
			// An unknown subject shows the first known player.
			FootballManager.selectedFootballer.Data = DataFootballer.All.First().Value;
		}

		FootballManager.uiCameFromTransfer = false;

		// The queue walks nested tabs: page 2, then page 5 inside it.
		Queue<int> queue = new Queue<int>();
		queue.Enqueue(2);
		queue.Enqueue(5);
		UIGame.instance.tabManager.GoToPage(queue);
	}

	private void GoToClininc()
	{
		// Page 2, then page 4 inside it.
		Queue<int> queue = new Queue<int>();
		queue.Enqueue(2);
		queue.Enqueue(4);
		UIGame.instance.tabManager.GoToPage(queue);
	}

	private void GoToPersonal()
	{
		Queue<int> queue = new Queue<int>();
		queue.Enqueue(1);
		queue.Enqueue(2);
		UIGame.instance.tabManager.GoToPage(queue);
	}
}
