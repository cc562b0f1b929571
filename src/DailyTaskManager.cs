/*
 * Tracks one counter and one state for each daily task in parallel arrays indexed by
 * Daily_Value_Index. It turns them into display rows with a description, progress text and fill.
 * The constructor compares today's date with the saved one. On a new day it writes the arrays'
 * initial values over the saved slots before reading them back; otherwise it reads the saved
 * slots. Each update or reward saves its slot and flushes the preferences at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日任务数据
/// </summary>
public class DailyTask
{
    public int taskId;
    public Task_State taskState;
    public string taskDescribe;     //任务描述
    public string processDescribe;  //任务进度，如 "1/3"
    public float processValue;      //进度条 0~1
    public int diamondsCnt;         //奖励钻石
}

/// <summary>
/// The day's tasks, one for each Daily_Value_Index. The day's values and states are saved and
/// start afresh on a new day.
/// </summary>
public class DailyTaskManager : TSingleton<DailyTaskManager>
{
    #region 任务表
    //按 Daily_Value_Index 排列：目标值、奖励钻石、描述
    private static readonly int[] targets = { 3, 1, 1, 1, 1000 };
    private static readonly int[] rewards = { 20, 30, 10, 20, 50 };
    private static readonly string[] describes =
    {
        "观看{0}次视频广告",
        "使用钻石购买{0}个小球",
        "使用{0}次加速道具",
        "使用{0}次炸弹道具",
        "单局得分达到{0}",
    };
    #endregion

    /// <summary>
    /// The size of both arrays; each index reads all three tables, so each table needs at least
    /// this many entries.
    /// </summary>
    private const int count = (int)Daily_Value_Index.DAILY_IDX_END;
    private int[] values = new int[count];
    private Task_State[] states = new Task_State[count];

    public bool isNewDay;

    public DailyTaskManager()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // When no date has been saved, the default never equals today, so the first run counts as
        // a new day.
        isNewDay = PlayerPrefs.GetString("daily_date_save_key", "") != today;
        PlayerPrefs.SetString("daily_date_save_key", today);
        for (int i = 0; i < count; i++)
        {
            if (isNewDay)
            {
                Save(i);
            }
            values[i] = PlayerPrefs.GetInt("daily_value_save_key" + i, 0);
            // Missing keys read as 0 and TASK_ST_READY.
            states[i] = (Task_State)PlayerPrefs.GetInt("daily_state_save_key" + i, (int)Task_State.TASK_ST_READY);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 刷新每日数值：单局得分取最高值，其余累加
    /// </summary>
    public void RefreshDailyData(Daily_Value_Index index, int value)
    {
        int i = (int)index;
        // Score keeps the highest value: with target 1000, scores 600 then 1200 leave 1200. The
        // other tasks add up, so three video calls of 1 reach 3.
        if (index != Daily_Value_Index.DAILY_IDX_SINGLESCORE)
        {
            values[i] += value;
        }
        else if (value > values[i])
        {
            values[i] = value;
        }
        // Only a ready task can become complete, so a rewarded task never turns complete again,
        // however high its value goes.
        if (states[i] == Task_State.TASK_ST_READY && values[i] >= targets[i])
        {
            states[i] = Task_State.TASK_ST_COMPLETE;
        }
        Save(i);
        PlayerPrefs.Save();
    }

    public List<DailyTask> GetDailyTaskList()
    {
        List<DailyTask> list = new List<DailyTask>();
        for (int i = 0; i < count; i++)
        {
            // Progress is capped at the target: 5 against a target of 3 shows 3/3 with fill 1.
            int process = values[i] < targets[i] ? values[i] : targets[i];
            DailyTask task = new DailyTask();
            task.taskId = i;
            task.taskState = states[i];
            task.taskDescribe = string.Format(describes[i], targets[i]);
            task.processDescribe = process + "/" + targets[i];
            task.processValue = (float)process / targets[i];
            task.diamondsCnt = rewards[i];
            list.Add(task);
        }
        return list;
    }

    public bool HasCompleteTask()
    {
        return Array.IndexOf(states, Task_State.TASK_ST_COMPLETE) >= 0;
    }

    /// <summary>
    /// 领取已完成任务的奖励
    /// </summary>
    public bool RewardedDailyTask(int taskId)
    {
        // Anything not complete is refused, so a second claim returns false and pays nothing.
        if (states[taskId] != Task_State.TASK_ST_COMPLETE)
        {
            return false;
        }
        DiamondManager.Instance.AddDiamond(rewards[taskId]);
        states[taskId] = Task_State.TASK_ST_REWARDED;
        Save(taskId);
        PlayerPrefs.Save();
        return true;
    }

    /// <summary>
    /// On a new day the values are saved as 0 and the states as ready.
    /// </summary>
    private void Save(int i)
    {
        PlayerPrefs.SetInt("daily_value_save_key" + i, values[i]);
        PlayerPrefs.SetInt("daily_state_save_key" + i, (int)states[i]);
    }
}
