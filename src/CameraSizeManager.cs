using UnityEngine;

/// <summary>
/// The camera's orthographic size for each level, indexed by level number.
/// </summary>
public class CameraSizeManager : MonoBehaviour
{
    public static CameraSizeManager instance;

    public float[] cameraSize;

    private void Awake()
    {
        instance = this;
    }
}
