/*
 * Carries one daily task row's backgrounds, progress image, claim button, claimed mark and labels,
 * along with Node's showing, hiding and tweens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日任务列表中的一行
/// </summary>
public class DailyTaskNode : Node
{
    public Image bg01;
    public Image bg02;
    public Image slider;
    public Button getBtn;
    public GameObject gotImg;
    public Text decribeLabel;
    public Text processLabel;
    public Text rewardLable;
}
