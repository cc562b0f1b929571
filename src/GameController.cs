using UnityEngine;

/// <summary>
/// The pinball board's controls, on Controller's pinBall object.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void SetEnableController(bool enable)
    {
        enabled = enable;
    }
}
