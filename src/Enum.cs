/*
 * Declares the game's state codes: daily task states, slots for daily statistics, and game phases.
 */
using UnityEngine;

public enum Task_State
{
	TASK_ST_NULL = -1, //无任务
	TASK_ST_READY = 0, //任务未完成
	TASK_ST_COMPLETE = 1, //任务完成但是未领取奖励
	TASK_ST_REWARDED = 2 //任务完成已经领取奖励
}

public enum Daily_Value_Index
{
	DAILY_IDX_WATCHREWARD = 0, //观看广告
	DAILY_IDX_USEDIAMONDS = 1, //使用钻石购买小球
	DAILY_IDX_USESPEED = 2, //本局使用速度道具
	DAILY_IDX_USEBOMB = 3, //本局使用爆炸道具
	DAILY_IDX_SINGLESCORE = 4, //本局单次获得金币数量
	/// <summary>
	/// This member takes the value 5, one past the last statistic slot.
	/// </summary>
	DAILY_IDX_END
}

public enum Game_State
{
	GAME_ST_READY,
	GAME_ST_PLAYING,
	GAME_ST_PAUSE,
	GAME_ST_OVER,
	GAME_ST_PINBALL
}
