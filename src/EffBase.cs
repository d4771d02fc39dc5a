/*
 * Returns its effect object to GameObjectPool two seconds after Init.
 */
using UnityEngine;

public class EffBase : MonoBehaviour
{
    public void Init()
    {
        Invoke("ReturnToPool", 2);
    }

    internal void ReturnToPool()
    {
        GameObjectPool.Instance.ReturnObject(gameObject);
    }
}
