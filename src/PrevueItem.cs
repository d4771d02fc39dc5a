/*
 * Shows an enemy preview sprite at native size, shifted by an offset chosen per enemy ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevueItem : MonoBehaviour
{
    public Image EnemyImage;

    Vector3[] pos_list = new Vector3[]
    {
        new Vector3(0,0,0),
        new Vector3(0,0,0),
        new Vector3(17,-25,0),
        new Vector3(8,-13,0),
        new Vector3(50,-15,0),
        new Vector3(5,-65,0),
        new Vector3(-42,-28,0),
        new Vector3(-3,-9,0),
        new Vector3(3,-4,0),
        new Vector3(-13,-32,0),
        new Vector3(-20,-33,0)
    };

    public void LoadEnemyImage(int ID)
    {
        Sprite sprite = GameObjectPool.Instance.GetEnemyPrevueIcon(ID);
        EnemyImage.sprite = sprite;
        EnemyImage.SetNativeSize();
        // The icon lookup subtracts one from ID, but this table is indexed by ID directly, so ID 3
        // uses the third sprite and the offset (8,-13).
        EnemyImage.transform.localPosition = pos_list[ID];
    }
}
