/*
 * Caches UI forms by name. The first LoadGameUIForm call instantiates the prefab from Resources
 * under MyPrefabs/UI and stores it, and later calls reactivate that same instance. DestroyAllChild
 * destroys every child of this object and the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUIManager : MonoBehaviour
{

    public const string lvs_path = "Prefabs/LVs/";

    #region 单例
    public static GameUIManager instance;
    #endregion


    public GameObject player;

    private Dictionary<string, GameObject> uiFormDictionary = new Dictionary<string, GameObject>();

    private void Awake()
    {
        instance = this;
    }

    public void DestroyAllChild()
    {
        // Walks the children from the last index down, since DestroyImmediate removes each child
        // at once and would shift the later indices.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (transform.GetChild(i).gameObject != null)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }
        }

        if (player != null)
        {
            DestroyImmediate(player);
        }
    }

    public GameObject LoadGameUIForm(string uiFormName)
    {
        GameObject gameObj;

        if (!uiFormDictionary.TryGetValue(uiFormName, out gameObj))
        {
            gameObj = Instantiate(Resources.Load<GameObject>("MyPrefabs/UI/" + uiFormName));
            uiFormDictionary.Add(uiFormName, gameObj);
        }

        gameObj.SetActive(true);
        return gameObj;
    }

}
