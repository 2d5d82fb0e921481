using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Команда + тактика
/// </summary>
[Serializable]
public class TeamTactics
{
    /// <summary>
    /// Количество сделанных замен
    /// </summary>
    public int SubsMade;

    /// <summary>
    /// Установка
    /// </summary>
    public Mentalities Mentality;

    /// <summary>
    /// Фокус передачи
    /// </summary>
    public FocusPassings FocusPassing;

    /// <summary>
    /// Стиль прессинга
    /// </summary>
    public PressingStyles PressingStyle;

    /// <summary>
    /// Стиль слежения
    /// </summary>
    public TrackingStyles TrackingStyle;

    /// <summary>
    /// Стиль атаки
    /// </summary>
    public PassingStyles PassingStyle;

    /// <summary>
    /// Стиль опеки
    /// </summary>
    public MarkingStyles MarkingStyle;

    /// <summary>
    /// Принудительная контратака
    /// </summary>
    public bool ForceCounterAttack;

    /// <summary>
    /// Офсайдный капкан
    /// </summary>
    public bool PlayOffsideTrap;

    /// <summary>
    /// These temp copies hold the values being edited; HasUnsavedTactics compares them with the
    /// live values.
    /// </summary>
    private Mentalities mentalityTemp;
    private FocusPassings focusPassingTemp;
    private PressingStyles pressingStyleTemp;
    private TrackingStyles trackingStyleTemp;
    private PassingStyles passingStyleTemp;
    private MarkingStyles markingStyleTemp;
    private bool forceCounterAttackTemp;
    private bool playOffsideTrapTemp;
    /// <summary>
    /// Схема
    /// </summary>
    internal TacticScheme Scheme;

    /// <summary>
    /// Схема (временная версия)
    /// </summary>
    TacticScheme SchemeTemp;

    /// <summary>
    /// Список замен(очередь замен?)
    /// </summary>
    List<SubstitutionIds> SubsList = new List<SubstitutionIds>();

    /// <summary>
    /// Словарь всех футболистов нашего клуба
    /// </summary>
    internal Dictionary<DataFootballer, FootballerPositions> footballersOnField = new Dictionary<DataFootballer, FootballerPositions>();

    /// <summary>
    /// Словарь запасных членов команды
    /// </summary>
    internal Dictionary<DataFootballer, FootballerPositions> footballersSubs = new Dictionary<DataFootballer, FootballerPositions>();

    /// <summary>
    /// Словарь игроков, удаленных с поля
    /// </summary>
    internal Dictionary<DataFootballer, FootballerPositions> footballersDeleted = new Dictionary<DataFootballer, FootballerPositions>();

    public int Id;

    /// <summary>
    /// The early return is the only statement, so this constructor does nothing either way.
    /// </summary>
    public TeamTactics()
    {
        if (FootballManager.ClubCurrent == null)
            return;
    }

    /// <summary>
    /// Есть ли несохраненные схемы
    /// </summary>
    public bool HasUnsavedScheme { get { return Scheme != SchemeTemp; } }

    /// <summary>
    /// Есть ли несохраненные тактики
    /// </summary>
    public bool HasUnsavedTactics
    {
        get
        {
            // True when any edited temp value differs from the applied one.
            return !(Mentality == mentalityTemp
                && FocusPassing == focusPassingTemp
                && PressingStyle == pressingStyleTemp
                && TrackingStyle == trackingStyleTemp
                && PassingStyle == passingStyleTemp
                && MarkingStyle == markingStyleTemp
                && ForceCounterAttack == forceCounterAttackTemp
                && PlayOffsideTrap == playOffsideTrapTemp);
        }
    }

    /// <summary>
    /// Есть ли несохраненные (новые) изменения
    /// </summary>
    public bool HasNewChanges { get { return (SubsList.Count > 0 && !LockedForSubs) || (HasUnsavedTactics && !LockedForTactics); } }

    /// <summary>
    /// Заблокированно ли для замен
    /// </summary>
    public bool LockedForSubs { get; private set; }

    /// <summary>
    /// Заблокирован ли для тактики
    /// </summary>
    public bool LockedForTactics { get; private set; }

    /// <summary>
    /// Заблокирована ли схема
    /// </summary>
    public bool LockedForScheme { get; private set; }

    /// <summary>
    /// Инганизирует команду
    /// </summary>
    public void Init()
    {
        // Tactics are loaded first, and resetting the temps makes HasUnsavedTactics start false.
        // Requires ClubCurrent to be non-null.
        InitTactics();
        InitDictionaries();
        Scheme = FootballManager.ClubCurrent.Scheme;
        // Scheme and temp start equal, so HasUnsavedScheme starts false.
        SchemeTemp = Scheme;
    }

    private void SubscribeOnEvents()
    {
    }

    /// <summary>
    /// Инициализация временных версий текущих тактик
    /// </summary>
    private void ResetTempTactics()
    {
        mentalityTemp = Mentality;
        focusPassingTemp = FocusPassing;
        pressingStyleTemp = PressingStyle;
        trackingStyleTemp = TrackingStyle;
        passingStyleTemp = PassingStyle;
        markingStyleTemp = MarkingStyle;
        forceCounterAttackTemp = ForceCounterAttack;
        playOffsideTrapTemp = PlayOffsideTrap;
    }

    /// <summary>
    /// Устновка тактик
    /// </summary>
    private void InitTactics()
    {
        Mentality = FootballManager.ClubCurrent.Mentality;
        FocusPassing = FootballManager.ClubCurrent.FocusPassing;
        PressingStyle = FootballManager.ClubCurrent.PressingStyle;
        TrackingStyle = FootballManager.ClubCurrent.TrackingStyle;
        PassingStyle = FootballManager.ClubCurrent.PassingStyle;
        MarkingStyle = FootballManager.ClubCurrent.MarkingStyle;
        ForceCounterAttack = FootballManager.ClubCurrent.ForceCounterAttack;
        PlayOffsideTrap = FootballManager.ClubCurrent.PlayOffsideTrap;
        ResetTempTactics();
    }

    /// <summary>
    /// Инициализация 3(?) основных словарей. В SubsIds находятся все Id футболистов нашего клуба.
    /// </summary>
    private void InitDictionaries()
    {
        // The dictionaries are rebuilt from scratch. Players who are missing from All, have a red
        // card, or are in Res or None are skipped; Sub goes to subs and any other position goes on
        // the field.
        footballersOnField.Clear();
        footballersSubs.Clear();
        footballersDeleted.Clear();
        foreach (var id in FootballManager.ClubCurrent.FootballersWithoutTransferOnes)
        {
            DataFootballer footballer;
            if (!DataFootballer.All.TryGetValue(id, out footballer)) continue;
            //check if footballer's injury or red card is not finished yet
            if (footballer.Card == CardState.Red)
                continue;
            if (footballer.PositionCurrent.IsRes() || footballer.PositionCurrent.IsNone()) continue;
            if (footballer.PositionCurrent.IsSub()) //запасные
            {
                if (!footballersSubs.ContainsKey(footballer))
                    footballersSubs.Add(footballer, FootballerPositions.Sub);
            }
            else //основные
            {
                if (!footballersOnField.ContainsKey(footballer))
                    footballersOnField.Add(footballer, footballer.PositionCurrent);
            }
        }
    }

    /// <summary>
    /// Копируем текущие тактики в их временные версии
    /// </summary>
    public void CopyTacticsFromTemp()
    {
        // Despite the summary, this copies the temp values into the live ones, committing the
        // edits.
        Mentality = mentalityTemp;
        FocusPassing = focusPassingTemp;
        PressingStyle = pressingStyleTemp;
        TrackingStyle = trackingStyleTemp;
        PassingStyle = passingStyleTemp;
        MarkingStyle = markingStyleTemp;
        ForceCounterAttack = forceCounterAttackTemp;
        PlayOffsideTrap = playOffsideTrapTemp;
    }

    /// <summary>
    /// Применения(подготовка) изменений состава (?)
    /// </summary>
    /// <param name="newFootballersField">Ссылка на спиосок(словарь) с футболистами команды и их позициями</param>
    /// <param name="subsCount">Количество замен. (Должно увеличиваться на одну замену единоразово?)</param>
    public void ApplySubstitutionChanges(Dictionary<DataFootballer, FootballerPositions> newFootballersField, int subsCount)
    {
        // Only the count is stored; the dictionary argument is ignored.
        SubsMade = subsCount;
    }

    /// <summary>
    /// Применения одной замены
    /// </summary>
    /// <param name="NewFId">Id нового футболиста</param>
    /// <param name="OldFId">Id старого футболиста</param>
    public void ApplySingleSubstitution(long NewFId, long OldFId)
    {
        // The count goes up even when either player is not found and the swap is skipped.
        SubsMade++;

        DataFootballer newF = null;
        DataFootballer oldF = null;
        foreach (var footballer in DataFootballer.All)
        {
            if (footballer.Value.Id == NewFId)
            {
                newF = footballer.Value;
            }
            else if (footballer.Value.Id == OldFId)
            {
                oldF = footballer.Value;
            }
        }
        if (newF != null && oldF != null)
        {
            // The newcomer takes the old player's slot on the field, or the old player's current
            // position if he was not on the field; he leaves the bench and the old player takes it.
            var newPos = oldF.PositionCurrent;
            if (footballersOnField.ContainsKey(oldF))
            {
                newPos = footballersOnField[oldF];
                footballersOnField.Remove(oldF);
            }
            // Add throws if newF is already on the field.
            footballersOnField.Add(newF, newPos);
            footballersSubs.Remove(newF);
            footballersSubs[oldF] = FootballerPositions.Sub;
        }
    }

    /// <summary>
    /// Подготовка изменений тактик и отправка их на сервер
    /// </summary>
    /// <param name="_focusPassing">Фокус паса</param>
    /// <param name="_forceCounterAttack">Контратаковать при малой обороне</param>
    /// <param name="_markingStyle">Стиль опеки</param>
    /// <param name="_mentality">Установка</param>
    /// <param name="_passingStyle">Игра в пас </param>
    /// <param name="_playOffsideTrap">Ловушка для офсайта?</param>
    /// <param name="_pressingStyle">Подход с мячом</param>
    /// <param name="_trackingStyle">Подход без мяча</param>
    private void SendTacticsToServer(FocusPassings _focusPassing, bool _forceCounterAttack, MarkingStyles _markingStyle, Mentalities _mentality, PassingStyles _passingStyle, bool _playOffsideTrap, PressingStyles _pressingStyle, TrackingStyles _trackingStyle)
    {
        // The local tactics variable is never used.
        TeamTactics tactics = DataClub.instance.lastMatch.CurrentTactics;
        var data = new SFSObject();
        var hasChanges = false;
        // Only fields that differ from the live values are sent, each with the temp value updated.
        // Example: changing just the mentality sends "mentality" and "temp".
        if (Mentality != _mentality)
        {
            data.PutEnum("mentality", _mentality);
            mentalityTemp = _mentality;
            hasChanges = true;
        }
        if (PressingStyle != _pressingStyle)
        {
            data.PutEnum("pressing", _pressingStyle);
            pressingStyleTemp = _pressingStyle;
            hasChanges = true;
        }
        if (TrackingStyle != _trackingStyle)
        {
            data.PutEnum("tracking", _trackingStyle);
            trackingStyleTemp = _trackingStyle;
            hasChanges = true;
        }
        if (FocusPassing != _focusPassing)
        {
            data.PutEnum("focuspassing", _focusPassing);
            focusPassingTemp = _focusPassing;
            hasChanges = true;
        }

        if (PassingStyle != _passingStyle)
        {
            data.PutEnum("passingstyle", _passingStyle);
            passingStyleTemp = _passingStyle;
            hasChanges = true;
        }
        if (MarkingStyle != _markingStyle)
        {
            data.PutEnum("marking", _markingStyle);
            markingStyleTemp = _markingStyle;
            hasChanges = true;
        }
        if (PlayOffsideTrap != _playOffsideTrap)
        {
            data.PutBool("playtrap", _playOffsideTrap);
            playOffsideTrapTemp = _playOffsideTrap;
            hasChanges = true;
        }
        if (ForceCounterAttack != _forceCounterAttack)
        {
            data.PutBool("forceatack", _forceCounterAttack);
            forceCounterAttackTemp = _forceCounterAttack;
            hasChanges = true;
        }
        // Nothing is sent and no lock is set when nothing changed.
        if (!hasChanges)
            return;
        data.PutBool("temp", true);
        SmartFoxConnector.Send("club.tactic", data);
        // The lock stays set until ApplyTacticsOnClient is called with the server's answer.
        LockedForTactics = true;
    }

    /// <summary>
    /// Применение тактик, если они не заблокированы
    /// </summary>
    /// <param name="_focusPassing"></param>
    /// <param name="_forceCounterAttack"></param>
    /// <param name="_markingStyle"></param>
    /// <param name="_mentality"></param>
    /// <param name="_passingStyle"></param>
    /// <param name="_playOffsideTrap"></param>
    /// <param name="_pressingStyle"></param>
    /// <param name="_trackingStyle"></param>
    internal void ApplyTactics(FocusPassings _focusPassing, bool _forceCounterAttack, MarkingStyles _markingStyle, Mentalities _mentality, PassingStyles _passingStyle, bool _playOffsideTrap, PressingStyles _pressingStyle, TrackingStyles _trackingStyle)
    {
        if (LockedForTactics)
            return;
        SendTacticsToServer(_focusPassing, _forceCounterAttack, _markingStyle, _mentality, _passingStyle, _playOffsideTrap, _pressingStyle, _trackingStyle);
    }

    /// <summary>
    /// Подготовка применения схемы с сервера
    /// </summary>
    internal void ApplyScheme()
    {
        // Even when unlocked, this method sends nothing.
        if (LockedForScheme)
            return;
    }

    /// <summary>
    /// Отправка схемы на сервер
    /// </summary>
    /// <param name="footballersOnField">Словарь всех футболистов команды</param>
    /// <param name="footballersSubstitution">Словарь подставных(с прекращенной, завершенной травмой?)</param>
    private void SendSchemeToServer(Dictionary<DataFootballer, FootballerPositions> footballersOnField, Dictionary<DataFootballer, FootballerPositions> footballersSubstitution)
    {
        var data = new SFSObject();
        data.PutInt("id", Id);
        data.PutByte("schema", (byte)Scheme);

        // The arrays are sized to field plus subs, so ids and positions line up index for index.
        int footballersCount = footballersOnField.Count + footballersSubstitution.Count;
        long[] footIds = new long[footballersCount];
        byte[] footballersPosition = new byte[footballersCount];

        int i = 0;
        foreach (var footballer in footballersOnField)
        {
            // Side effect: each footballer's PositionCurrent is overwritten with its dictionary
            // position before sending.
            footballer.Key.PositionCurrent = footballer.Value; // move footballers who are off field to the subs
            footIds[i] = footballer.Key.Id;
            footballersPosition[i] = (byte)footballer.Value;
            i++;
        }
        foreach (var footballer in footballersSubstitution)
        {
            footballer.Key.PositionCurrent = footballer.Value; // move footballers who are off field to the subs
            footIds[i] = footballer.Key.Id;
            footballersPosition[i] = (byte)footballer.Value;
            i++;
        }
        data.PutLongArray("footballers", footIds);
        data.PutByteArray("positions", new Sfs2X.Util.ByteArray(footballersPosition));
        // The built object is only logged here, never passed to SmartFoxConnector.
        Debug.Log("Send Scheme To Server");
    }

    /// <summary>
    /// Подтверждение применения замен
    /// </summary>
    internal void ApplySubstitutions()
    {
        if (LockedForSubs)
            return;
        SendSubstitutionsToServer();
    }

    /// <summary>
    /// Отправка замен на сервер. (Предварительно подготовив их к отправке)
    /// </summary>
    private void SendSubstitutionsToServer()
    {
        SFSObject data = new SFSObject();
        var subsToSend = new SFSArray();
        var totalSubsCount = 0;
        // Each entry repeats the match id. "sum" is the total of all SubsIncr values, e.g.
        // increments 1 and 1 give 2.
        foreach (var curSub in SubsList)
        {
            var sub = new SFSObject();
            sub.PutInt("id", DataClub.instance.lastMatch.Id);
            sub.PutLong("footballerOld", curSub.OldFootballerId);
            sub.PutLong("footballerNew", curSub.NewFootballerId);
            sub.PutInt("SubsCountIncr", curSub.SubsIncr);
            subsToSend.AddSFSObject(sub);
            totalSubsCount += curSub.SubsIncr;
        }
        data.PutSFSArray("subs", subsToSend);
        data.PutInt("matchId", DataClub.instance.lastMatch.Id);
        data.PutInt("sum", totalSubsCount);
        SmartFoxConnector.Send("match.substitution", data);
        // Further subs are blocked until ApplySubsOnClient resets the lock.
        LockedForSubs = true;
    }

    /// <summary>
    /// Отменяет не сохраненные изменения в составе. Очищает контейнер с заменами(SubsList), сбрасывает временные тактики
    /// </summary>
    public void CancelUnsavedChanges()
    {
        //очищает все поданные заявки на замену
        if (!LockedForSubs)
            SubsList.Clear();
        //инициализирует временные тактики
        if (!LockedForTactics)
            ResetTempTactics();
    }

    /// <summary>
    /// Прекращение изменений в тактиках. (тактики остаются прежние)
    /// </summary>
    /// <param name="yesFromServer">Подтверждение от сервера о снятии блокировки</param>
    public void ApplyTacticsOnClient(bool yesFromServer)
    {
        // The lock is always lifted; the edits are committed on a yes and thrown away on a no.
        LockedForTactics = false;
        if (yesFromServer)
        {
            CopyTacticsFromTemp();
        }
        else
        {
            ResetTempTactics();
        }
    }

    /// <summary>
    /// Прекращение изменений в замент(отменяет все поданые заявки на замены - SubsList)
    /// </summary>
    /// <param name="yesFromServer">Подтверждение от сервера о подтверждении блокировки</param>
    public void ApplySubsOnClient(bool yesFromServer)
    {
        if (yesFromServer)
        {
            //проведет все поданые на замены заявки
            foreach (var subs in SubsList)
            {
                // Each sub must name a player present in All and on the field, or indexing throws.
                // Adding the old player to subs also throws if he is already there.
                var oldPlayer = DataFootballer.All[subs.OldFootballerId];
                SubsMade += subs.SubsIncr;
                FootballerPositions newPos = footballersOnField[oldPlayer];
                footballersOnField.Remove(oldPlayer);
                footballersSubs.Add(oldPlayer, FootballerPositions.Sub);
                footballersSubs.Remove(DataFootballer.All[subs.NewFootballerId]);
                footballersOnField.Add(DataFootballer.All[subs.NewFootballerId], newPos);
            }
        }
        // The list is cleared and the lock lifted whatever the answer.
        SubsList.Clear();
        LockedForSubs = false;
    }

    /// <summary>
    /// Прекращение изменений в схеме/составе
    /// </summary>
    /// <param name="yesFromServer">Подтверждение от сервера о подтверждении блокировки</param>
    internal void ApplySchemeOnClient(bool yesFromServer)
    {
        // On a yes the temp scheme is committed; on a no the temp scheme is reverted to the live
        // one.
        LockedForScheme = false;
        if (yesFromServer)
        {
            Scheme = SchemeTemp;
        }
        else
        {
            SchemeTemp = Scheme;
        }
    }

    /// <summary>
    /// Запрашивает позицию футболиста
    /// </summary>
    /// <param name="f">Данные футболиста</param>
    /// <returns></returns>
    public FootballerPositions GetFootballerPosition(DataFootballer f)
    {
        FootballerPositions pos;
        if (footballersOnField.TryGetValue(f, out pos))
            return pos;

        return FootballerPositions.None;
    }

    /// <summary>
    /// Запрашивает позицию удаленного футболиста
    /// </summary>
    /// <param name="f">Данные футболиста</param>
    /// <returns></returns>
    public FootballerPositions GetDeletedFootballerPosition(DataFootballer f)
    {
        FootballerPositions pos;
        if (footballersDeleted.TryGetValue(f, out pos))
            return pos;

        return FootballerPositions.None;
    }

    /// <summary>
    /// Подача заявки на замену
    /// </summary>
    /// <param name="oldId">Id старого футболиста (замены)</param>
    /// <param name="newId">Id нового футболиста (замены)</param>
    /// <param name="subsIncr">Шаг-коэффициент, инкремент замен (нужно указывать для временной смен/позиций футболиста?)</param>
    public void AddSub(long oldId, long newId, int subsIncr)
    {
        // Duplicates are not checked; the same pair can be queued twice.
        SubsList.Add(new SubstitutionIds(oldId, newId, subsIncr));
    }

    /// <summary>
    /// Очищает контейнер SubsList со всеми запросами на замену
    /// </summary>
    public void ClearUnsavedSubs()
    {
        SubsList.Clear();
    }

    public bool HasUnsavedSubs { get { return SubsList.Count > 0; } }

    void PrintPositions()
    {
    }

    /// <summary>
    /// Удаление футболиста с поля
    /// </summary>
    /// <param name="footballerId"></param>
    internal void DeleteFootballer(long footballerId)
    {
        // The footballer must exist in All or this throws. The position on the field takes
        // priority over PositionCurrent, and a player already marked deleted keeps his first
        // position.
        var position = DataFootballer.All[footballerId].PositionCurrent;

        if (footballersOnField.ContainsKey(DataFootballer.All[footballerId]))
        {
            position = footballersOnField[DataFootballer.All[footballerId]];
            footballersOnField.Remove(DataFootballer.All[footballerId]);
        }

        if (!footballersDeleted.ContainsKey(DataFootballer.All[footballerId]))
            footballersDeleted.Add(DataFootballer.All[footballerId], position);
    }
}
/// <summary>
/// Id футболистов из запросов на замену
/// </summary>
public struct SubstitutionIds
{
    //Id старого футболиста (замены)
    public long OldFootballerId;
    //Id нового футболиста (замены)
    public long NewFootballerId;
    //шаг замен (если подряд несколько игроков сменились - инкремент - 1, если потом добавится еще одна замена - 2 и т.д.)
    public int SubsIncr;

    /// <summary>
    /// SubsIncr is added to SubsMade once the server confirms.
    /// </summary>
    public SubstitutionIds(long oldId, long newId, int subsIncr)
    {
        OldFootballerId = oldId;
        NewFootballerId = newId;
        SubsIncr = subsIncr;
    }
}
