/*
 * One line of the menu's upgrade list: a skill's icon, level, two bonus labels, the upgrade cost
 * (or MAX), a lock while the skill is locked and a mark while it is equipped. The upgrade button
 * buys a level; pointer down on an unlocked skill's icon starts a DragItem to equip it. Arrow,
 * the normal attack, is always open but is not equipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{
    public Image Icon;
    public Text LevelText;
    public Text[] InfoText;
    public Button UpgradeButton;
    public Text CostText;
    public GameObject Lock;
    public GameObject EquipMark;

    private Eu_PlayerData p_data;
    private Eu_SkillName skill;
    private MenuView menu;

    private void Awake()
    {
        UpgradeButton.onClick.AddListener(OnUpgradeClick);
    }

    public void SetSkill(Eu_PlayerData data, MenuView menu_view)
    {
        p_data = data;
        skill = (Eu_SkillName)(data - Eu_PlayerData.ArrowLevel);
        menu = menu_view;
        gameObject.SetActive(true);
        Flush();
    }

    public void Flush()
    {
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(skill);
        LevelText.text = "Lv." + PlayerData.Instance.GetPlayerData(p_data);

        bool is_max;
        string[] texts = ConfigManager.Instance.GetOneSkillInfo(skill).GetIncreaseText(p_data, out is_max);
        InfoText[0].text = texts[0];
        InfoText[1].text = texts[1];
        CostText.text = is_max ? "MAX" : PlayerData.Instance.GetUpgradeNeedCoin(p_data).ToString();

        bool unlock = IsUnlock();
        Lock.SetActive(!unlock);
        UpgradeButton.gameObject.SetActive(unlock);
        UpgradeButton.interactable = PlayerData.Instance.IsCanUpgrade(p_data);
        FlushEquipInfo();
    }

    public void FlushEquipInfo()
    {
        EquipMark.SetActive(PlayerData.Instance.GetEquipSkills().Contains(skill));
    }

    private bool IsUnlock()
    {
        return skill == Eu_SkillName.Arrow || GameLoader.Instance.IsSkillUnlock(skill);
    }

    private void OnUpgradeClick()
    {
        if (PlayerData.Instance.Upgrade(p_data))
            menu.UpgradeFlush();
    }

    /// <summary>
    /// 图标按下(场景里由图标上的EventTrigger调用): 开始拖动技能去装备栏
    /// </summary>
    public void OnIconDown()
    {
        if (skill == Eu_SkillName.Arrow || !IsUnlock())
            return;
        GameObjectPool.Instance.GetObject("DragItem").GetComponent<DragItem>().Init(skill);
    }
}
