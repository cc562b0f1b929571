/*
 * Rebuilds the daily task list each time the panel is enabled. It empties the item pool, sizes the
 * scroll grid to the task count, and then creates one node per task. Each node gets an alternating
 * background, a claim button whose state follows the task state, and the task's text and progress.
 * The close handler plays the click sound and asks UIManager to hide the panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sys;

public class DailyTaskUI : MonoBehaviour
{
    public Transform scrollGrid;
    public Pool ItemPool;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        ItemPool.Clear();

        List<DailyTask> list = DailyTaskManager.Instance.GetDailyTaskList();

        GridLayoutGroup grid = scrollGrid.GetComponent<GridLayoutGroup>();

        // Each row takes the cell height plus the vertical spacing. With a 100 cell, 10 spacing
        // and 5 tasks, the grid height is 5 * 110 = 550. The width is kept unchanged.
        float cellSizeY = grid.cellSize.y + grid.spacing.y;
        float height = list.Count * cellSizeY;
        scrollGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollGrid.GetComponent<RectTransform>().sizeDelta.x, height);
        for (int i = 0; i < list.Count; i++)
        {
            DailyTaskNode node = (DailyTaskNode)ItemPool.Create();
            node.transform.SetParent(scrollGrid);
            node.transform.localScale = Vector3.one;

            DailyTask task = list[i];

            // Even rows show bg01 and odd rows show bg02, which gives alternating stripes down the
            // list.
            if (i % 2 == 0)
            {
                node.bg01.gameObject.SetActive(true);
                node.bg02.gameObject.SetActive(false);
            }
            else
            {
                node.bg01.gameObject.SetActive(false);
                node.bg02.gameObject.SetActive(true);
            }

            // A rewarded task shows the claimed image in place of the button.
            if (task.taskState == Task_State.TASK_ST_REWARDED)
            {
                node.getBtn.gameObject.SetActive(false);
                node.gotImg.SetActive(true);
            }
            else
            {
                node.getBtn.gameObject.SetActive(true);
                node.gotImg.SetActive(false);
                // A task that is not yet complete shows a disabled button. Only a complete task
                // gets a click handler. That handler swaps the button for the claimed image only
                // when RewardedDailyTask returns true.
                if (task.taskState != Task_State.TASK_ST_COMPLETE)
                {
                    node.getBtn.interactable = false;
                }
                else
                {
                    node.getBtn.interactable = true;
                    node.getBtn.onClick.AddListener(() =>
                    {
                        UIManager.Instance.PlayBtnClickSound();
                        if (DailyTaskManager.Instance.RewardedDailyTask(task.taskId))
                        {
                            node.getBtn.gameObject.SetActive(false);
                            node.gotImg.SetActive(true);
                        }
                    });
                }
            }

            node.decribeLabel.text = task.taskDescribe;
            node.processLabel.text = task.processDescribe;
            node.slider.fillAmount = task.processValue;
            node.rewardLable.text = task.diamondsCnt.ToString();

        }
    }

    public void OnCloseBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.HideDailyTaskUI();
    }
}
