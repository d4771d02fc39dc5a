/*
 * One equip slot of the menu: shows the skill in EquipSkill<slot>, a lock when the slot is not
 * open yet, and a New mark for a newly unlocked skill. A DragItem over it highlights it and its
 * release equips the skill there; a locked slot takes nothing. A skill that sits in another slot
 * swaps with this slot's skill (that slot gets this slot's old skill, or becomes empty).
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillGrid : MonoBehaviour
{
    public Image Icon;
    public GameObject Lock;
    public GameObject NewIcon;
    public GameObject HightLight;

    private int slot;//1~5, 0 = 锁住

    private Eu_PlayerData SlotData(int s)
    {
        return Eu_PlayerData.EquipSkill1 + (s - 1);
    }

    public void LoadSkill(int p_slot)
    {
        slot = p_slot;
        gameObject.SetActive(true);
        Lock.SetActive(false);
        NewIcon.SetActive(false);
        TurnNormal();
        int skill = PlayerData.Instance.GetPlayerData(SlotData(slot));
        Icon.gameObject.SetActive(skill != 0);
        if (skill != 0)
            Icon.sprite = GameObjectPool.Instance.GetSkillIcon((Eu_SkillName)skill);
    }

    public void ShowLock()
    {
        slot = 0;
        gameObject.SetActive(true);
        Lock.SetActive(true);
        NewIcon.SetActive(false);
        Icon.gameObject.SetActive(false);
        TurnNormal();
    }

    public void ShowNewIcon()
    {
        NewIcon.SetActive(true);
    }

    public void TurnHightLight()
    {
        HightLight.SetActive(true);
    }

    public void TurnNormal()
    {
        HightLight.SetActive(false);
    }

    public void EquipSkill(Eu_SkillName name)
    {
        if (slot == 0)
            return;

        int old = PlayerData.Instance.GetPlayerData(SlotData(slot));
        for (int i = 1; i <= ConfigManager.MaxSkillGrid; i++)
        {
            if (i != slot && PlayerData.Instance.GetPlayerData(SlotData(i)) == (int)name)
                PlayerData.Instance.PlayerDataSetValue(SlotData(i), old);
        }
        PlayerData.Instance.PlayerDataSetValue(SlotData(slot), (int)name);
        GetComponentInParent<MenuView>().FlushEquipGrid();
    }
}
