/*
 * Estimates the points a training session adds and stores them on the client's footballer data,
 * then sends training or rest-boost requests through SmartFoxConnector. It also counts down to
 * form recovery at the server's noon and midnight, adding condition when a tracked hour arrives;
 * NextHour keeps that target between calls, so the countdown must be polled.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using System;

public static class TrainigController
{
    
    /// <summary>
    /// Multiplier used as intensity in the formulas: WarmUp 20, Scamper 60, TwoSide 100. An
    /// intensity missing from here throws KeyNotFoundException.
    /// </summary>
    static public Dictionary<TrainingIntensity, byte> Intensities = InitTrainingIntensityDictionary();
    /// <summary>
    /// Server hour of the next recovery, 0 or 12; -1 means not chosen yet.
    /// </summary>
    static private int NextHour = -1;

    static public void Train(long footballerId, TrainingSkill skill, TrainingIntensity intensity)
    {
        UpdateFootballerOnclient(footballerId, skill, intensity);
    }

    static public void Train(List<UIFootballerTraining> footballers, TrainingIntensity intensity)
    {
        SendTraining(footballers, intensity);
    }

    static public void RestBoost(List<UIFootballerTraining> footballers)
    {
        SendRestBoost(footballers);
    }

    

    static private float GetSkillLevel(long fId, TrainingSkill skill)
    {
        switch(skill)
        {
            case TrainingSkill.Attack:
                return DataFootballer.All[fId].Attack;
            case TrainingSkill.Defence:
                return DataFootballer.All[fId].Defence;
            case TrainingSkill.PhysicalMental:
                return DataFootballer.All[fId].Psycho;
            // Other skills give level 0, so CalcPoints uses its largest factor, exp(0) = 1.
            default:
                return 0;
        }
    }
    static private float CalcFormLose(int age, int intensity)
    {
        return (15 * intensity * 0.01f) + (0.005f * (age - 24) * intensity);
    }
    /// <summary>
    /// Gain falls as skill rises and grows for younger players; skill 50, age 22, intensity 100
    /// gives about 0.333 × 1 × 1.6 ≈ 0.53, and from age 38 the age factor is zero or negative.
    /// </summary>
    static private float CalcPoints(float skillLevel, int age, int intensity)
    {
         
        float k = -0.022f;
        return UnityEngine.Mathf.Exp(k * skillLevel) * intensity * 0.01f * (1 + ((28 - age) * 0.1f));
    }

    static private Dictionary<TrainingIntensity, byte> InitTrainingIntensityDictionary()
    {
        Dictionary<TrainingIntensity, byte> result = new Dictionary<TrainingIntensity, byte>();
        result.Add(TrainingIntensity.Scamper, 60);
        result.Add(TrainingIntensity.TwoSide, 100);
        result.Add(TrainingIntensity.WarmUp, 20);
        return result;
    }

    static private void UpdateFootballerOnclient(long footballerId, TrainingSkill skill, TrainingIntensity intensity)
    {
        float diff = CalcPoints(GetSkillLevel(footballerId, skill), DataFootballer.All[footballerId].Age, Intensities[intensity]);
        float formLose = CalcFormLose(DataFootballer.All[footballerId].Age, Intensities[intensity]);
        DataFootballer.All[footballerId].LastTrainingPoints = diff;
    }

    #region sendtraining
    /// <summary>
    /// Each footballer goes into the payload with its selected skill, and its client points are
    /// updated in the same pass, before the request is sent.
    /// </summary>
    static private void SendTraining(List<UIFootballerTraining> footballers, TrainingIntensity intensity)
    {
        ISFSObject p = new SFSObject();
        p.PutInt("clubId", DataClub.instance.Id);
        p.PutInt("intensity", (int)intensity);
        SFSArray footbs = new SFSArray();
        foreach(UIFootballerTraining t in footballers)
        {
            ISFSObject fObj = new SFSObject();
            fObj.PutLong("id", t.data.Id);
            fObj.PutByte("skill", (byte)t.SelectedSkill);
            footbs.AddSFSObject(fObj);

            // client
            UpdateFootballerOnclient(t.data.Id, t.SelectedSkill, intensity);
        }
        p.PutSFSArray("footballers", footbs);

        SmartFoxConnector.Send("training.train", p);
    }

    static private void SendRestBoost(List<UIFootballerTraining> footballers)
    {
        ISFSObject p = new SFSObject();
        p.PutInt("clubId", DataClub.instance.Id);

        SFSArray foots = new SFSArray();
        foreach (UIFootballerTraining t in footballers)
        {
            ISFSObject fObj = new SFSObject();
            fObj.PutLong("id", t.data.Id);
            foots.AddSFSObject(fObj);
        }
        p.PutSFSArray("footballers", foots);

        SmartFoxConnector.Send("training.boostrest", p);
    }

    #endregion
    static public TimeSpan GetTimeBeforeNextFormRecovery()
    {
        // Starts from the time left until midnight; subtracting NextHour below turns it into the
        // time until noon when that is the target.
        int hours = 23 - SmartFoxConnector.ServerTime.Hour;
        int minutes = 59 - SmartFoxConnector.ServerTime.Minute;
        int seconds = 59- SmartFoxConnector.ServerTime.Second;
        // The first call only chooses the target and returns the time to midnight.
        if (NextHour == -1)
        {
            NextHour = SmartFoxConnector.ServerTime.Hour > 11 ? 0 : 12;
        }
        else
        {
            if (NextHour == SmartFoxConnector.ServerTime.Hour)
            {
                // Flips between 0 and 12: at 12:xx with target 12, the target becomes 0 and 11
                // hours to midnight are returned.
                NextHour = 12 - NextHour;
                AddFormPoints();
            }
            hours -= NextHour;
            // Negative when the target hour passed with no call during it, such as 13:00 with
            // target 12; the state resets and is recomputed.
            if (hours < 0)
            {
                NextHour = -1;
                return GetTimeBeforeNextFormRecovery();
            }
        }
        return new TimeSpan(hours, minutes, seconds);
    }

    static void AddFormPoints()
    {
        foreach (long fId in DataClub.instance.FootballersWithoutTransferOnes)
        {
            // Adds 5 condition, kept within 0 to 100.
            DataFootballer.All[fId].condition = UnityEngine.Mathf.Clamp(DataFootballer.All[fId].condition + 5, 0, 100);
        }
    }
}
