using UnityEngine;

/// <summary>
/// The cat's start position for each level, indexed by level number.
/// </summary>
public class PlayerPositionManager : MonoBehaviour
{
    public static PlayerPositionManager instance;

    public Vector3[] playerPosition;

    private void Awake()
    {
        instance = this;
    }
}
