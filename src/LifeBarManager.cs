/*
 * Hands out enemy life bars: a "LifeBar" from the pool, put on the UI canvas.
 */
using UnityEngine;

public class LifeBarManager : MonoBehaviour
{
    public static LifeBarManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public LifeBar GetLifeBar()
    {
        GameObject go = GameObjectPool.Instance.GetObject("LifeBar");
        go.transform.SetParent(GameLoader.Instance.UICanvas.transform, false);
        return go.GetComponent<LifeBar>();
    }
}
