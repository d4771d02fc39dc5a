/*
 * Pools game objects by name. Returned objects sit as inactive children of the pool, and GetObject
 * reuses a child with the requested name or instantiates the matching registered prefab. It also
 * holds the sprite arrays for skill icons and enemy previews.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    public List<GameObject> PrefabList;

    private Dictionary<string, GameObject> prefab_dict;

    public static GameObjectPool Instance;

    public bool NoReturn;

    public Sprite[] SkillIcon;

    public Sprite[] EnemyPrevueIcon;

    public Sprite[] SkillBackGroundIcon;

    public Sprite GetEnemyPrevueIcon(int id)
    {
        // Ids are 1-based, so id 1 reads the first sprite.
        id--;
        return EnemyPrevueIcon[id];
    }

    public Sprite GetSkillIcon(Eu_SkillName id)
    {
        // Skills past the end of the array fall back to the first icon.
        if (id < (Eu_SkillName)SkillIcon.Length)
        {
            return SkillIcon[(int)id];
        }
        return SkillIcon[0];
    }

    public Sprite GetSkillBackGroundIcon(Eu_SkillName id)
    {
        // Skills up to and including ShuRiKen in enum order use the first background, all later
        // ones the second.
        if (id <= Eu_SkillName.ShuRiKen)
            return SkillBackGroundIcon[0];
        return SkillBackGroundIcon[1];
    }

    void Awake()
    {
        Instance = this;
        prefab_dict = new Dictionary<string, GameObject>();
        foreach (GameObject go in PrefabList)
        {
            // Keyed by prefab name; two prefabs with the same name make Add throw.
            prefab_dict.Add(go.name, go);
        }
    }

    public GameObject GetObject(string name)
    {
        bool b;
        return GetObject(name, out b);
    }

    public GameObject GetObject(string name, out bool is_spawn)
    {
        is_spawn = false;
        // Transform.Find searches direct children by name, inactive ones included.
        Transform trans = transform.Find(name);
        if (trans != null)
        {
            // Detaching from the pool keeps a later Find for the same name from returning this
            // object again.
            trans.SetParent(null);
            trans.gameObject.SetActive(true);
            return trans.gameObject;
        }
        else
        {
            GameObject prefab = null;
            if (prefab_dict.TryGetValue(name, out prefab))
            {
                is_spawn = true;
                GameObject go = Instantiate(prefab);
                // Renaming drops the (Clone) suffix Instantiate adds, so the object can be found
                // by name once pooled.
                go.name = prefab.name;
                return go;
            }
            else
            {
                Debug.LogError("找不到Prefab " + name);
                return null;
            }
        }
    }

    public void ReturnObject(GameObject go)
    {
        // With NoReturn set, objects are destroyed instead of pooled.
        if (NoReturn)
        {
            Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(transform);
    }
}
