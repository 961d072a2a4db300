/*
 * Parses stage records from a text blob and answers per-stage lookups on them. Records are split
 * on '!' and fields on '?'. CheckDBData walks the same format and stores nothing. InputDBData
 * builds a StageInfo for each record and stores it under a key that GetStageKey makes from the
 * stage and step numbers. Repeated keys fill up to three maps in turn (stageInfos, stageInfosTwo,
 * stageInfosThree). Every getter takes a missionStep: 1 or 2 picks the second or third map, and
 * any other value picks the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DBManager : MonoBehaviour
{
    /// <summary>
    /// Holds one parsed record; the field comments give the record index each value comes from.
    /// Being a struct, it is copied when read from a map, but its arrays and goal set stay shared
    /// references, so the array getters clone before returning to keep callers from writing into
    /// stored data.
    /// </summary>
    private struct StageInfo
    { 
        /// <summary>
        /// From field 2: Move when the text is "M", Time for any other text.
        /// </summary>
        public DataMaster.LimitType limitType;
        /// <summary>
        /// Filled by InputDBData with each goal whose fields are non-zero; it is empty when a
        /// record sets none.
        /// </summary>
        public HashSet<DataMaster.GoalType> goalTypes;

        /// <summary>
        /// From field 1, the same step number that is folded into the record's key.
        /// </summary>
        public int stepNum;
        /// <summary>
        /// From field 3; GetLimitValue returns it.
        /// </summary>
        public int limit;
        
        /// <summary>
        /// Five values from fields 4 to 8.
        /// </summary>
        public int[] starPers;

        /// <summary>
        /// Five values from fields 9 to 13; any non-zero entry adds the Star goal.
        /// </summary>
        public int[] starGoals;

        /// <summary>
        /// Three values from fields 14 to 16; any of those fields not written exactly "0" adds the
        /// Special goal.
        /// </summary>
        public int[] specialGoals;

        /// <summary>
        /// Three values from fields 17 to 19.
        /// </summary>
        public int[] rockCounts;
        /// <summary>
        /// Field 20; a non-zero value adds the Rock goal.
        /// </summary>
        public int rockGoal;

        /// <summary>
        /// Ten values from fields 21 to 30.
        /// </summary>
        public int[] jellyCounts;
        /// <summary>
        /// Field 31; a non-zero value adds the Jelly goal.
        /// </summary>
        public int jellyGoal;

        /// <summary>
        /// Field 32; a non-zero value adds the Drop goal.
        /// </summary>
        public int dropGoal;
        /// <summary>
        /// Field 33.
        /// </summary>
        public int dropStart;
        /// <summary>
        /// First character of field 34.
        /// </summary>
        public char dropType;

        /// <summary>
        /// Field 35; a non-zero value adds the Score goal.
        /// </summary>
        public int scoreGoal;

        /// <summary>
        /// Field 36; when it is zero or less, GetBossCount falls back to 1 if bossSpecialType is
        /// not '0'.
        /// </summary>
        public int bossCount;
        /// <summary>
        /// Field 37; GetBossHp adds bossSpecialHp to it, and either one being non-zero adds the
        /// Boss goal.
        /// </summary>
        public int bossHp;
        /// <summary>
        /// First character of field 38; GetBossCount treats '0' as no special boss.
        /// </summary>
        public char bossSpecialType;
        /// <summary>
        /// Field 39.
        /// </summary>
        public int bossSpecialHp;

        /// <summary>
        /// Field 40; GetWallCount returns it.
        /// </summary>
        public int ufoWallCount;
        /// <summary>
        /// Five values from fields 41 to 45; they play no part in deciding the UFO goal.
        /// </summary>
        public int[] ufoGoals;
        /// <summary>
        /// Field 46; a non-zero value alone adds the UFO goal.
        /// </summary>
        public int ufoHp;
        /// <summary>
        /// Field 47.
        /// </summary>
        public int ufoStart;
        
        /// <summary>
        /// Field 48.
        /// </summary>
        public int overCount;
        /// <summary>
        /// Field 49; a non-zero value adds the Over goal.
        /// </summary>
        public int overGoal;

        /// <summary>
        /// Five values from fields 50 to 54; any non-zero entry adds ClearAllStar.
        /// </summary>
        public int[] clearStarGoals;

        /// <summary>
        /// Field 55; a non-zero value adds the Combo goal.
        /// </summary>
        public int comboGoal;

        /// <summary>
        /// Field 56, the last of the 57 fields a record must have.
        /// </summary>
        public int scoreMax;

        /// <summary>
        /// Takes stepNum before limitType, unlike the field order above; the arrays and the set are
        /// stored as given, not copied.
        /// </summary>
        public StageInfo(int stepNum, DataMaster.LimitType limitType, int limit, HashSet<DataMaster.GoalType> goalTypes, int[] starPers,
                                    int[] starGoals, int[] specialGoals, int[] rockCounts, int rockGoal, int[] jellyCounts, int jellyGoal,
                                    int dropGoal, int dropStart, char dropType, int scoreGoal, int bossCount, int bossHp, char bossSpecialType, int bossSpecialHp,
                                    int ufoWallCount, int[] ufoGoals, int ufoHp, int ufoStart, int overCount, int overGoal, int[] clearStarGoals, int comboGoal, int scoreMax)
        {
            this.stepNum = stepNum;
            this.limitType = limitType;
            this.limit = limit;
            this.goalTypes = goalTypes;

            this.starPers = starPers;
            
            this.starGoals = starGoals; 
            this.specialGoals = specialGoals;
            
            this.rockCounts = rockCounts;
            this.rockGoal = rockGoal;

            this.jellyCounts = jellyCounts;
            this.jellyGoal = jellyGoal;

            this.dropGoal = dropGoal;
            this.dropStart = dropStart;
            this.dropType = dropType;

            this.scoreGoal = scoreGoal;

            this.bossCount = bossCount;
            this.bossHp = bossHp;
            this.bossSpecialType = bossSpecialType;
            this.bossSpecialHp = bossSpecialHp;

            this.ufoWallCount = ufoWallCount;
            this.ufoGoals = ufoGoals;
            this.ufoHp = ufoHp;
            this.ufoStart = ufoStart;
            
            this.overCount = overCount;
            this.overGoal = overGoal;

            this.clearStarGoals = clearStarGoals;

            this.comboGoal = comboGoal;

            this.scoreMax = scoreMax;

           
        }
    }

    /// <summary>
    /// Turns each '!'-separated record into a StageInfo and stores it. It does no checking of its
    /// own. A record with fewer than 57 fields throws IndexOutOfRangeException, and an empty or
    /// non-numeric number field makes Convert.ToInt32 throw FormatException. Either one stops the
    /// load partway, with the earlier records already stored. CheckDBData rejects wrong field
    /// counts and empty fields in this same format.
    /// </summary>
    private void InputDBData(string text)
    {
        string[] stageElem;
        string[] lineElem;
        int key;
        DataMaster.LimitType limitType;
        HashSet<DataMaster.GoalType> goalTypes;
        int stepNum;
        int limit;
        int[] starPer;
        int[] starGoal;
        int[] specialGoal;
        int[] rockCount;
        int rockGoal;
        int[] jellyCount;
        int jellyGoal;
        int dropGoal;
        int dropStart;
        char dropType;
        int scoreGoal;
        int bossCount;
        int bossHp;
        char bossSpecialType;
        int bossSpecialHp;
        int ufoWallCount;
        int[] ufoGoal;
        int ufoHp;
        int ufoStart;
        int overCount;
        int overGoal;
        int[] clearStarGoal;
        int comboGoal;
        int scoreMax;

        // A trailing '!' leaves an empty final record, which splits into a single field and fails
        // at lineElem[1].
        stageElem = text.Split('!');
        foreach (string stage in stageElem)
        {
            lineElem = stage.Split('?');

            // A new set for each record, because StageInfo keeps this reference rather than a
            // copy.
            goalTypes = new HashSet<DataMaster.GoalType>();

            stepNum = Convert.ToInt32(lineElem[1]);
          
            // Combines field 0 (stage) with field 1 (step); for example, stage 7 step 3 gives key
            // 703.
            key = GetStageKey(Convert.ToInt32(lineElem[0]), stepNum);
            // Any text other than "M", not only "T", ends up as Time.
            limitType = (lineElem[2].Equals("M")) ? DataMaster.LimitType.Move : DataMaster.LimitType.Time;              // Move:(M), Time:(T)
            limit = Convert.ToInt32(lineElem[3]);
           
            starPer = new int[5] { Convert.ToInt32(lineElem[4]), Convert.ToInt32(lineElem[5]), Convert.ToInt32(lineElem[6]), Convert.ToInt32(lineElem[7]), Convert.ToInt32(lineElem[8]) };
            starGoal = new int[5] { Convert.ToInt32(lineElem[9]), Convert.ToInt32(lineElem[10]), Convert.ToInt32(lineElem[11]), Convert.ToInt32(lineElem[12]), Convert.ToInt32(lineElem[13]) };
            // One non-zero threshold is enough for the Star goal; only all five being zero leaves
            // it out.
            if (starGoal[0] != 0 || starGoal[1] != 0 || starGoal[2] != 0 || starGoal[3] != 0 || starGoal[4] != 0)
            { goalTypes.Add(DataMaster.GoalType.Star); }

            specialGoal = new int[3] { Convert.ToInt32(lineElem[14]), Convert.ToInt32(lineElem[15]), Convert.ToInt32(lineElem[16]) };
            // Compares the raw text instead of the parsed numbers, so a field written "00" still
            // adds Special while parsing to 0.
            if (!lineElem[14].Equals("0") || !lineElem[15].Equals("0") || !lineElem[16].Equals("0"))
            { goalTypes.Add(DataMaster.GoalType.Special);}

            rockCount = new int[3] { Convert.ToInt32(lineElem[17]), Convert.ToInt32(lineElem[18]), Convert.ToInt32(lineElem[19]) };
            rockGoal = Convert.ToInt32(lineElem[20]);
            if (rockGoal != 0) { goalTypes.Add(DataMaster.GoalType.Rock); }

            jellyCount = new int[10] { Convert.ToInt32(lineElem[21]), Convert.ToInt32(lineElem[22]), Convert.ToInt32(lineElem[23]), Convert.ToInt32(lineElem[24]), Convert.ToInt32(lineElem[25]), 
                                        Convert.ToInt32(lineElem[26]), Convert.ToInt32(lineElem[27]), Convert.ToInt32(lineElem[28]), Convert.ToInt32(lineElem[29]), Convert.ToInt32(lineElem[30])  };
            jellyGoal = Convert.ToInt32(lineElem[31]);
            if (jellyGoal != 0) { goalTypes.Add(DataMaster.GoalType.Jelly); }

            dropGoal = Convert.ToInt32(lineElem[32]);
            if (dropGoal != 0) { goalTypes.Add(DataMaster.GoalType.Drop); }
            dropStart = Convert.ToInt32(lineElem[33]);
            // Only the first character is kept; an empty field would throw here.
            dropType = lineElem[34][0];

            scoreGoal = Convert.ToInt32(lineElem[35]);
            if (scoreGoal != 0) { goalTypes.Add(DataMaster.GoalType.Score); }

            bossCount = Convert.ToInt32(lineElem[36]);
            bossHp = Convert.ToInt32(lineElem[37]);
            bossSpecialType = lineElem[38][0];
            bossSpecialHp = Convert.ToInt32(lineElem[39]);
            // Either regular or special boss health is enough to mark a Boss stage.
            if (bossHp != 0 || bossSpecialHp != 0) {goalTypes.Add(DataMaster.GoalType.Boss); }

            ufoWallCount = Convert.ToInt32(lineElem[40]);
            ufoGoal = new int[5] { Convert.ToInt32(lineElem[41]), Convert.ToInt32(lineElem[42]), Convert.ToInt32(lineElem[43]), Convert.ToInt32(lineElem[44]), Convert.ToInt32(lineElem[45]) };
            ufoHp = Convert.ToInt32(lineElem[46]);
            // The UFO goal depends on ufoHp alone, not on the ufoGoal values above.
            if (ufoHp != 0) { goalTypes.Add(DataMaster.GoalType.UFO); }
            ufoStart = Convert.ToInt32(lineElem[47]);

            overCount = Convert.ToInt32(lineElem[48]);
            overGoal = Convert.ToInt32(lineElem[49]);
            if (overGoal != 0) { goalTypes.Add(DataMaster.GoalType.Over); }

            clearStarGoal = new int[5] { Convert.ToInt32(lineElem[50]), Convert.ToInt32(lineElem[51]), Convert.ToInt32(lineElem[52]), Convert.ToInt32(lineElem[53]), Convert.ToInt32(lineElem[54]) };
            if (clearStarGoal[0] != 0 || clearStarGoal[1] != 0 || clearStarGoal[2] != 0 || clearStarGoal[3] != 0 || clearStarGoal[4] != 0)
            { goalTypes.Add(DataMaster.GoalType.ClearAllStar); }

            comboGoal = Convert.ToInt32(lineElem[55]);
            if (comboGoal != 0) { goalTypes.Add(DataMaster.GoalType.Combo); }

            scoreMax = Convert.ToInt32(lineElem[56]);

            // The arguments follow the constructor's order, which puts stepNum before limitType.
            StageInfo stageInfo = new StageInfo(stepNum, limitType, limit, goalTypes, starPer, starGoal, specialGoal, rockCount, rockGoal, jellyCount, jellyGoal, dropGoal, dropStart, dropType, scoreGoal,
                                                bossCount, bossHp, bossSpecialType, bossSpecialHp, ufoWallCount, ufoGoal, ufoHp, ufoStart, overCount, overGoal, clearStarGoal, comboGoal, scoreMax);

            // The first record with a key goes to stageInfos, a second with the same key to
            // stageInfosTwo, and a third to stageInfosThree; a fourth or later is dropped without
            // notice. File order therefore decides which mission step a record serves. Example:
            // three records for stage 2 step 5 become mission steps 0, 1 and 2 under key 205.
            if (!stageInfos.ContainsKey(key))
            {
                stageInfos.Add(key, stageInfo);
            }
            else
            {
                if (!stageInfosTwo.ContainsKey(key))
                {
                    stageInfosTwo.Add(key, stageInfo);
                }
                else
                {
                    if (!stageInfosThree.ContainsKey(key))
                    {
                        stageInfosThree.Add(key, stageInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks the text without storing anything and returns at the first problem, after logging it
    /// with Debug.LogError. Each record needs exactly 57 fields, no empty field, and "M" or "T" in
    /// field 2. Stage numbers must not go down from one record to the next. A repeated or backward
    /// step within the same stage is only logged as a duplicate, and InputDBData files such repeats
    /// under later mission steps.
    /// </summary>
    private void CheckDBData(string text)
    {
        string[] stageElem;
        string[] lineElem;

        // Both start at 0, so the first record is compared against key 0 and step 0.
        int pastkey = 0, key = 0, pastStepNum = 0, stepNum = 0;
        
        stageElem = text.Split('!');
        for (int i = 0; i < stageElem.Length; ++i)
        {
            lineElem = stageElem[i].Split('?');
            // 57 is one more than the highest index InputDBData reads, which is 56.
            if (lineElem.Length != 57)
            {
                Debug.LogError(string.Format("InputDB Error, elements Length: {0} - {1}", lineElem.Length, i));
                return;
            }
            for (int j = 0; j < lineElem.Length; ++j)
            {
                // The key and step in this message belong to the previous record, because the
                // current record has not been parsed yet.
                if (lineElem[j].Equals(string.Empty))
                {
                    Debug.LogError(string.Format("InputDB Error, key:{0}_{1} elements:{2}", key, stepNum, j));
                    return;
                }
            }

            // Here key is the raw stage number from field 0, not the combined key that GetStageKey
            // builds.
            key = Convert.ToInt32(lineElem[0]);
            stepNum = Convert.ToInt32(lineElem[1]);
            // Example: after stage 3 step 5, a second stage 3 step 5 logs a duplicate, stage 4
            // step 1 passes without a message, and stage 2 step 9 logs an error and stops the
            // check.
            if (key < pastkey)
            {
                Debug.LogError(string.Format("InputDB Error, key:{0}_{1} elements:{2}", key, stepNum, 0));
                return;
            }
            else if (stepNum <= pastStepNum)
            {
                if (key < pastkey)
                {
                    Debug.LogError(string.Format("InputDB Error, key:{0}_{1} elements:{2}", key, stepNum, 1));
                    return;
                }
                else if (key == pastkey)
                { Debug.Log(string.Format("InputDB Dup, key:{0}_{1} elements:{2}", key, stepNum, 1)); }
            }

            // Updated after a duplicate too, so the next record is compared with this one.
            pastkey = key;
            pastStepNum = stepNum;
            
            // Comes after the order checks, so the logged key and step belong to this record.
            if (!lineElem[2].Equals("M") && !lineElem[2].Equals("T"))
            {
                Debug.LogError(string.Format("InputDB Error, key:{0}_{1} elements:{2}", key, stepNum, 2));
                return;
            }
        }
    }

    /// <summary>
    /// Every getter below uses this lookup. The key must exist in stageInfos even for mission steps
    /// 1 and 2. Then missionStep 2 reads stageInfosThree and 1 reads stageInfosTwo, and any other
    /// value, such as 0 or a negative number, keeps the stageInfos record. Here LimitType.End is
    /// the not-found result.
    /// </summary>
    public DataMaster.LimitType GetLimitType(int stage, int step, int missionStep)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return DataMaster.LimitType.End; }

        StageInfo currStageInfo;
        // Read first, so mission step 0 and any unmatched missionStep need no branch of their own.
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return DataMaster.LimitType.End; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return DataMaster.LimitType.End; }

            currStageInfo = stageInfosTwo[key];
        }

        return currStageInfo.limitType;
    }

    /// <summary>
    /// Unlike the getters, this checks only the map that missionStep picks and does not require
    /// stageInfos to hold the key. With the maps filled by InputDBData, a key in stageInfosThree is
    /// also in the other two.
    /// </summary>
    public bool IsContainStageData(int stage, int step, int missionStep)
    {
        int key = GetStageKey(stage, step);
        if (missionStep == 2)
        {
            return stageInfosThree.ContainsKey(key);
        }
        else if (missionStep == 1)
        {
            return stageInfosTwo.ContainsKey(key);
        }
        return stageInfos.ContainsKey(key);
    }

    public int GetLimitValue(int stage, int step, int missionStep)              // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Field 3 of the chosen record.
        return currStageInfo.limit;
    }

    public HashSet<DataMaster.GoalType> GetGoalType(int stageNum, int stepNum, int missionStep)            // 없으면 null
    {
        int key = GetStageKey(stageNum, stepNum);
        if (!stageInfos.ContainsKey(key))
        { return null; }
        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];
        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // Returns the stored set itself, not a copy, so a caller that adds or removes goals
        // changes the record for every later lookup.
        return currStageInfo.goalTypes;
    }

    public int[] GetStarPerList(int stage, int step, int missionStep)       // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }
        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];
        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // Clone copies the int array, so callers can change the result without touching the stored
        // record.
        return (int[])currStageInfo.starPers.Clone();
    }

    public int[] GetStarGoalList(int stage, int step, int missionStep)       // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }
        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];
        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // A copy of the five values; they are all zero exactly when the goal set lacks Star.
        return (int[])currStageInfo.starGoals.Clone();
    }

    public int[] GetSpecialGoalList(int stage, int step, int missionStep)       // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }
        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];
        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // A copy of the three values from fields 14 to 16.
        return (int[])currStageInfo.specialGoals.Clone();
    }

    public int GetGoalScore(int stage, int step, int missionStep)                   // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Zero here matches a record without the Score goal.
        return currStageInfo.scoreGoal;
    }

    public int GetJellyGoalCount(int stage, int step, int missionStep)              // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Zero here matches a record without the Jelly goal.
        return currStageInfo.jellyGoal;
    }

    public int[] GetJellyStarList(int stage, int step, int missionStep)              // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // A copy of the ten jellyCounts values.
        return (int[])currStageInfo.jellyCounts.Clone();
    }

    public int GetGoalBossHp(int stage, int step, int missionStep)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        return 500;
    }

    public int GetMaxScore(int stage, int step, int missionStep)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Field 56 of the chosen record.
        return currStageInfo.scoreMax;
    }

    public int GetBossHp(int stage, int step, int missionStep)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // The sum of regular and special boss health; for example, 120 and 80 give 200.
        return currStageInfo.bossHp + currStageInfo.bossSpecialHp;
    }

    public int[] GetUFOGoalList(int stage, int step, int missionStep)               // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // A copy of the five ufoGoals values.
        return (int[])currStageInfo.ufoGoals.Clone();
    }

    public int GetUFOHp(int stage, int step, int missionStep)                   // 없으면 -1
    { 
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Non-zero exactly when the record's goal set holds UFO.
        return currStageInfo.ufoHp;
    }

    public int GetUFOStart(int stage, int step, int missionStep)                    // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Field 47 of the chosen record.
        return currStageInfo.ufoStart;
    }

    public int GetOverGoal(int stage, int step, int missionStep)                    // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Non-zero exactly when the record's goal set holds Over.
        return currStageInfo.overGoal;
    }

    public int GetOverCount(int stage, int step, int missionStep)                   // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Field 48 of the chosen record.
        return currStageInfo.overCount;
    }

    public int[] GetRockCountList(int stage, int step, int missionStep)            // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // A copy of the three rockCounts values.
        return (int[])currStageInfo.rockCounts.Clone();
    }

    public int GetRockGoalCount(int stage, int step, int missionStep)               // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }
        // Non-zero exactly when the record's goal set holds Rock.
        return currStageInfo.rockGoal;
    }

    public int GetWallCount(int stage, int step, int missionStep)                           // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Reads ufoWallCount, field 40.
        return currStageInfo.ufoWallCount;
    }

    public char GetBossType(int stage, int step, int missionStep)           // 없으면 ' '(공백)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return ' '; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return ' '; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return ' '; }

            currStageInfo = stageInfosTwo[key];
        }

        // The raw first character of field 38; GetBossCount reads '0' as no special boss.
        return currStageInfo.bossSpecialType;
    }

    public char GetDropType(int stage, int step, int missionStep)           // 없으면 ' '(공백)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return ' '; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return ' '; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return ' '; }

            currStageInfo = stageInfosTwo[key];
        }

        // The raw first character of field 34.
        return currStageInfo.dropType;
    }

    public int GetDropGoalCount(int stage, int step, int missionStep)               // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Non-zero exactly when the record's goal set holds Drop.
        return currStageInfo.dropGoal;
    }

    public int GetDropStartCount(int stage, int step, int missionStep)              // 없으면 -1
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Field 33 of the chosen record.
        return currStageInfo.dropStart;
    }

    public int GetComboGoalCount(int stage, int step, int missionStep)
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // Non-zero exactly when the record's goal set holds Combo.
        return currStageInfo.comboGoal;
    }

    public int GetBossCount(int stage, int step, int missionStep)                   // 없으면 0
    {
        int key = GetStageKey(stage, step);
        // A missing record returns -1 from these checks; the 0 at the end is only for a found
        // record with no boss.
        if (!stageInfos.ContainsKey(key))
        { return -1; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return -1; }

            currStageInfo = stageInfosTwo[key];
        }

        // A positive bossCount wins; otherwise any special type other than '0' counts as one boss.
        // Example: bossCount 0 with type 'A' gives 1, and with type '0' gives 0.
        if (currStageInfo.bossCount > 0)
        { return currStageInfo.bossCount; }
        else if (!currStageInfo.bossSpecialType.Equals('0'))
        { return 1; }

        return 0;
    }

    public int[] GetClearStarList(int stage, int step, int missionStep)             // 없으면 null
    {
        int key = GetStageKey(stage, step);
        if (!stageInfos.ContainsKey(key))
        { return null; }

        StageInfo currStageInfo;
        currStageInfo = stageInfos[key];

        if (missionStep == 2)
        {
            if (!stageInfosThree.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosThree[key];
        }
        else if (missionStep == 1)
        {
            if (!stageInfosTwo.ContainsKey(key))
            { return null; }

            currStageInfo = stageInfosTwo[key];
        }

        // A copy of the five clearStarGoals values.
        return (int[])currStageInfo.clearStarGoals.Clone();
    }

    /// <summary>
    /// Puts the step after the stage number, padded to at least two digits: stage 12 step 3 gives
    /// "1203", which parses to 1203. Keys stay distinct only for steps 0 to 99; stage 1 step 100
    /// and stage 11 step 0 both give 1100. A negative step puts a minus sign mid-text, and
    /// Convert.ToInt32 throws.
    /// </summary>
    public int GetStageKey(int stageNum, int stepNum)
    {
        return Convert.ToInt32(string.Format("{0}{1:d2}", stageNum, stepNum));
    }

    /// <summary>
    /// Returns the highest mission step stored for the key: 2 when three records shared it, 1 for
    /// two, and 0 for one. A key with no record also gives 0, so IsContainStageData is needed to
    /// tell those cases apart.
    /// </summary>
    public int GetStepCount(int stageNum, int stepNum)
    {
        // Builds the same key as GetStageKey.
        int key = Convert.ToInt32(string.Format("{0}{1:d2}", stageNum, stepNum));

        if (stageInfosThree.ContainsKey(key))
        {
            return 2;
        }
        else if (stageInfosTwo.ContainsKey(key))
        {
            return 1;
        }
        else if (stageInfos.ContainsKey(key))
        {
            return 0;
        }

        return 0;
    }
}
