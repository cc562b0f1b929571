using UnityEngine;

/// <summary>
/// The play field's surroundings; in the global namespace so that Controller's field does not name
/// System.Environment.
/// </summary>
public class Environment : MonoBehaviour
{
}
