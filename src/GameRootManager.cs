using UnityEngine;

/// <summary>
/// The UI root: opens a form by making a new copy of its prefab on every call.
/// </summary>
public class GameRootManager : MonoBehaviour
{
    public static GameRootManager instance;

    private void Awake()
    {
        instance = this;
    }

    public GameObject LoadUIForms(string formName)
    {
        GameObject form = Instantiate(Resources.Load<GameObject>("MyPrefabs/UI/" + formName));
        form.transform.SetParent(transform, false);
        return form;
    }
}
