/*
 * Declares a level-prefab path constant and a LoadLevel method that takes a level name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public const string lvs_path = "Prefabs/LVs/";

    public void LoadLevel(string name)
    {
    }
}
