/*
 * Incoming mail message with a 64-bit id, kept in a static table keyed by Id. ReadData loads the
 * server fields. MarkAsRead, Delete and both DeleteAll overloads change local state first, then
 * send "mail.markasread" or "mail.delete" through SmartFoxConnector. Subject, From,
 * FromProfession, Text and DateString are built lazily by FillViewStrings from Tag and SubjectId
 * and cached in private fields. That method looks up club staff in DataClub and players in
 * DataFootballer.All.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using System;
using System.Linq;
using System.Globalization;
using Sfs2X.Requests;

/// <summary>
/// Входящее сообщение.
/// </summary>
public class DataMail : DataItemLongId
{
	/// <summary>
	/// Mail keyed by Id. ReadData passes each message to Utils.Update with this table, and the
	/// delete methods remove entries before sending.
	/// </summary>
	public static Dictionary<long, DataMail> All = new Dictionary<long, DataMail>();
	
	public DateTime Date;
    public bool IsRead;
    public MessageTags Tag;
    public int Level;
    public long SubjectId;
    public bool IsSelected;
    public bool IsMarked;
	
	/// <summary>
	/// Shared by every message, and FillViewStrings writes genitive month names into its format
	/// before each use.
	/// </summary>
	public static CultureInfo cultureRu = new CultureInfo("ru-RU");
	
	/// <summary>
	/// Cache for the view properties, where an empty value makes the getter call FillViewStrings
	/// again.
	/// </summary>
	private string _subject = string.Empty;
	private string _from = string.Empty;
	private string _fromProfession = string.Empty;
	private string _text = string.Empty;
	private string _dateString = string.Empty;
	
	public DataMail() {}
	
	public DataMail(ISFSObject data) : base(data) {}
	
	public override void ReadData(ISFSObject data)
	{
		base.ReadData(data);
	Date = data.GetDateTime("date");
        IsRead = data.GetBool("isRead");
        // Narrowed to byte first, so a value of 258 becomes 2 before the enum cast.
        Tag = (MessageTags)(byte)data.GetInt("messageType");
        Level = data.GetInt("level");
        SubjectId = data.GetLong("objectId");

        if (data.ContainsKey("level"))
        {
            Level = data.GetInt("level");
        }

        Utils.Update(All, Id, this);
	}

    public void MarkAsRead()
    {
		// Already-read mail sends nothing, so MarkAsReadAll issues a request only for each unread
		// message.
		if (IsRead)
		{
			return;
		}

        IsRead = true;
		ISFSObject data = new SFSObject();
		data.PutLong("id", Id);
		SmartFoxConnector.Send("mail.markasread", data);
    }

    public static void MarkAsReadAll()
    {
        foreach (KeyValuePair<long, DataMail> item in All)
        {
            item.Value.MarkAsRead();
        }
    }

    public void Delete()
	{
		ISFSObject data = new SFSObject();
        // Uses the same "ids" array shape as DeleteAll, here with one element.
        All.Remove(Id);
		data.PutLongArray("ids", new long[] { Id });
		SmartFoxConnector.Send("mail.delete", data);
	}

    public static void DeleteAll()
    {
        // An empty table sends no request.
        if (All.Count == 0)
        {
            return;
        }

        Int64[] idsArray = new Int64[All.Count];
        // Keys are copied before Clear, because clearing first would leave no ids to send.
        All.Keys.CopyTo(idsArray, 0);

        All.Clear();
        ISFSObject data = new SFSObject();
        data.PutLongArray("ids", idsArray);
        SmartFoxConnector.Send("mail.delete", data);
    }
    
    public static void DeleteAll(Int64[] ids)
    {
        // An empty array sends nothing. Ids missing from All are still sent, since Remove ignores
        // them.
        if (ids.Length == 0)
        {
            return;
        }

        ISFSObject data = new SFSObject();
        foreach (Int64 id in ids)
        {
            All.Remove(id);
        }
        data.PutLongArray("ids", ids);
        SmartFoxConnector.Send("mail.delete", data);
    }
	
	private void HandleDelete(int err, ISFSObject data)
	{
	}
	
	private void HandleMarkAsRead(int err, ISFSObject data)
	{
	}
	
	public string Subject
	{
		get
		{
			// Each getter fills all view strings at once. If Tag has no case or its subject is not
			// found, the fields stay empty and every read repeats the lookup.
			if (string.IsNullOrEmpty(_subject))
			{
				FillViewStrings();
			}
			return _subject;
		}
	}
	
	public string From
	{
		get
		{
			if (string.IsNullOrEmpty(_from))
			{
				FillViewStrings();
			}
			return _from;
		}
	}
	
	public string FromProfession
	{
		get
		{
			if (string.IsNullOrEmpty(_from))
			{
				FillViewStrings();
			}
			return _fromProfession;
		}
	}
	
	public string Text
	{
		get
		{
			if (string.IsNullOrEmpty(_text))
			{
				FillViewStrings();
			}
			return _text;
		}
	}
	
	public string DateString
	{
		get
		{
			if (string.IsNullOrEmpty(_dateString))
			{
				FillViewStrings();
			}
			return _dateString;
		}
	}
	
	private void FillViewStrings()
	{
		cultureRu.DateTimeFormat.MonthGenitiveNames[0] = "января";
		cultureRu.DateTimeFormat.MonthGenitiveNames[1] = "февраля";
		cultureRu.DateTimeFormat.MonthGenitiveNames[2] = "марта";
		cultureRu.DateTimeFormat.MonthGenitiveNames[3] = "апреля";
		cultureRu.DateTimeFormat.MonthGenitiveNames[4] = "мая";
		cultureRu.DateTimeFormat.MonthGenitiveNames[5] = "июня";
		cultureRu.DateTimeFormat.MonthGenitiveNames[6] = "июля";
		cultureRu.DateTimeFormat.MonthGenitiveNames[7] = "августа";
		cultureRu.DateTimeFormat.MonthGenitiveNames[8] = "сентября";
		cultureRu.DateTimeFormat.MonthGenitiveNames[9] = "октября";
		cultureRu.DateTimeFormat.MonthGenitiveNames[10] = "ноября";
		cultureRu.DateTimeFormat.MonthGenitiveNames[11] = "декабря";
		
		// The month name is spliced into the pattern, so a date in March formats with ru-RU as "dd
		// марта yyyy".
		_dateString = Date.ToString("dd " +
		                            cultureRu.DateTimeFormat.MonthGenitiveNames[Date.Month-1] +
		                            " yyyy", cultureRu);

		// Each case fills the strings only when its subject exists. Staff ids are SubjectId cast
		// to int, and footballer ids use the full long. BuildingCompleted needs no lookup and
		// treats SubjectId as a BuildingTypes value.
		switch (Tag)
		{
		case MessageTags.NewAssistantHired:
			if (DataClub.instance.allPersonal.ContainsKey((int)SubjectId))
			{
                Personal assistant = DataClub.instance.allPersonal[(int)SubjectId];
				
				// Both assistant cases sign as the AssistantManager, whatever the hired person's
				// type.
				SetAssistant(PersonalPositions.AssistantManager);
				_subject = Localization.Get("Mail assistant hired caption");
				_text = string.Format(Localization.Get("Mail assistant hired"), Localization.Get(assistant.type.ToString()), assistant.name, assistant.salary);
			}
			break;

        case MessageTags.NewAssistantAllowed:
            if (DataClub.instance.allPersonal.ContainsKey((int)SubjectId))
            {
                Personal assistant = DataClub.instance.allPersonal[(int)SubjectId];

                SetAssistant(PersonalPositions.AssistantManager);
                _subject = Localization.Get("Mail assistant allowed caption");
                _text = string.Format(Localization.Get("Mail assistant allowed"), Localization.Get(assistant.type.ToString()), assistant.name, assistant.salary);
            }
            break;

		case MessageTags.FootballerContractExpired:
			if (DataFootballer.All.ContainsKey(SubjectId))
			{
				SetAssistant(PersonalPositions.AssistantManager);
				_subject = Localization.Get("Mail contract expired caption");
				_text = string.Format(Localization.Get("Mail contract expired"),
				                       DataFootballer.All[SubjectId].NameFull);
			}
			break;
			
		case MessageTags.FootballPlayerInjured:
			if (DataFootballer.All.ContainsKey(SubjectId))
			{
				SetAssistant(PersonalPositions.Doctor);
				_subject = Localization.Get("Mail player injured caption");
				// Injury length is the whole days between InjuredTime and InjureEnds, truncated,
				// so 2.9 days shows as 2.
				_text = string.Format(Localization.Get("Mail player injured"),
				                       DataFootballer.All[SubjectId].NameFull,
				                       (int)(DataFootballer.All[SubjectId].InjureEnds - DataFootballer.All[SubjectId].InjuredTime).TotalDays);
			}
			break;
			
		case MessageTags.NewFootballersOnScoutList:
			if (DataFootballer.All.ContainsKey(SubjectId))
			{
				DataFootballer footballer = DataFootballer.All[SubjectId];
				SetAssistant(PersonalPositions.AssistantManager);
				_subject = Localization.Get("Mail footballer scout caption");
				_text = string.Format(Localization.Get("Mail footballer scout"),
				                        footballer.NameFull,
				                        footballer.Age,
				                        footballer.Level,
				                        footballer.Cost);
			}
			break;
			
		case MessageTags.NewYoungFootballer:
			if (DataFootballer.All.ContainsKey(SubjectId))
			{
				DataFootballer footballer = DataFootballer.All[SubjectId];
				SetAssistant(PersonalPositions.AssistantManager);
				_subject = Localization.Get("Mail footballer young caption");
				_text = string.Format(Localization.Get("Mail footballer young"),
				                       footballer.NameFull,
				                       footballer.Age,
				                        footballer.Level,
				                        footballer.Cost);
			}
			break;
			
		case MessageTags.NewFootballerFromTransfer:
			if (DataFootballer.All.ContainsKey(SubjectId))
			{
				SetAssistant(PersonalPositions.Coach);
				_subject = Localization.Get("Mail footballer from transfer caption");
				_text = string.Format(Localization.Get("Mail footballer from transfer"),
				                        DataFootballer.All[SubjectId].NameFull,
				                        DataFootballer.All[SubjectId].LevelAverage,
				                        DataFootballer.All[SubjectId].Salary);
			}
			break;
			
		case MessageTags.BuildingCompleted:
			SetAssistant(PersonalPositions.StadiumManager);
			_subject = Localization.Get("Mail building completed caption");
			// The placeholders receive the BuildingTypes value of SubjectId and the Level read
			// from the server.
			_text = string.Format(Localization.Get("Mail building completed"),
			                        (BuildingTypes)SubjectId,
			                        Level);
			break;
		}
	}

    private void SetAssistant(PersonalPositions pos)
    {
		// Without a staff table, the sender becomes "No assistant" and _fromProfession is left
		// unchanged.
		if (DataClub.instance.allPersonal == null)
		{
			_from = Localization.Get("No assistant");
			return;
		}

        var asstants = DataClub.instance.allPersonal;
        // Prefers the first staff member of the requested position in dictionary enumeration
        // order, then the first AssistantManager, and otherwise none.
        Personal assistant = asstants.Any(p => p.Value.type == pos) ? asstants.First(p => p.Value.type == pos).Value : 
            (asstants.Any(p => p.Value.type == PersonalPositions.AssistantManager) ? asstants.First(p => p.Value.type == PersonalPositions.AssistantManager).Value : null);
        if (assistant == null)
        {
            // As with a missing table, _fromProfession keeps its previous value.
            _from = Localization.Get("No assistant");
            return;
        }
        _from = assistant.name;
        _fromProfession = Utils.GetAssistantPositionName(assistant.type);
    }
}
