/*
 * One slot of a skill bar: shows a skill's icon and its uses. Pointer down spends one: an
 * immediate skill goes to the Tower (no use is spent while the tower runs another); an aimed
 * skill shows SkillRange and is cast where the pointer is released in the field. With no use
 * left a press does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillBarItem : MonoBehaviour, IPointerDownHandler
{
    public Image Icon;
    public Text NumberText;

    public Eu_SkillName SkillName { get; private set; }
    private Eu_SkillFireType fire_type;
    private int skill_number;

    public void SetSkillName(Eu_SkillName name, Eu_SkillFireType type)
    {
        SkillName = name;
        fire_type = type;
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(name);
        ClearSkill();
    }

    public void ChangeSkillNumber(int value)
    {
        skill_number += value;
        NumberText.text = skill_number.ToString();
    }

    public void ClearSkill()
    {
        ChangeSkillNumber(-skill_number);
    }

    public int GetSkillNumber()
    {
        return skill_number;
    }

    /// <summary>
    /// 界面关闭时调用; 本格只响应自己的按下事件, 没有向外注册回调, 无需释放
    /// </summary>
    public void RelaseCallBack()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (skill_number <= 0)
            return;

        if (fire_type == Eu_SkillFireType.Immediate)
        {
            if (Tower.Instance.UseSkill(SkillName))
                ChangeSkillNumber(-1);
        }
        else
        {
            ChangeSkillNumber(-1);
            SkillRange.Instance.ShowRange(SkillName);
        }
    }
}
