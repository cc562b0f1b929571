using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lines of shapes on the board, oldest and lowest first, and the game's speed.
/// </summary>
public class ShapeManager : MonoBehaviour
{
    public static ShapeManager Instance { get; private set; }

    private List<GameObject> lines = new List<GameObject>();

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    /// <summary>
    /// Nothing calls OnGameReady before the first round.
    /// </summary>
    void Start()
    {
        OnGameReady();
    }

    void Update()
    {
        UIManager.Instance.isCanUseItem = lines.Count > 0;
    }

    public void Create(int row)
    {
        GameObject line = new GameObject("Line" + row);
        line.transform.SetParent(transform);
        lines.Add(line);
    }

    /// <summary>
    /// 炸弹：消除最下面一行
    /// </summary>
    public void DestroyLineShape()
    {
        if (lines.Count > 0)
        {
            Destroy(lines[0]);
            lines.RemoveAt(0);
        }
    }

    public void VideoClearLine()
    {
        DestroyLineShape();
    }

    public void OnGameReady()
    {
        OnGameRestart();
        OnGameStart();
    }

    /// <summary>
    /// A restart, also from the pause screen, plays at normal speed again.
    /// </summary>
    public void OnGameRestart()
    {
        ChangeTimeScale(1.0f);
        foreach (GameObject line in lines)
        {
            Destroy(line);
        }
        lines.Clear();
        ScoreManager.Instance.Reset();
    }

    public void OnGameStart()
    {
        Create(0);
    }

    public void OnGameRelive()
    {
        DestroyLineShape();
    }

    public void ChangeTimeScale(float s)
    {
        Time.timeScale = s;
    }
}
