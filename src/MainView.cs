/*
 * Shows the in-game HUD: a state bar, a wall HP bar, an energy bar and two skill bars. Skills go
 * to the appoint bar or the immediate bar according to their configured fire type. Each open
 * rebuilds both bars from the player's equipped skills, and closing calls RelaseCallBack on both
 * bars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainView : BaseView
{
    public AppointSkillBar AppointSkillBar;
    public ImmediateSkillBar ImmediateSkillBar;
    public Slider StateBar;
    public Slider HPBar;
    public Slider EnergyBar;
    public GameObject[] SkillBarMask;//1= 指定释放条，2= 立即释放条

    /// <summary>
    /// Id 0 gives the position of item 2 of the immediate bar and id 1 gives item 0 of the appoint
    /// bar. Any other id yields Vector3.zero.
    /// </summary>
    public Vector3 GetSkillUIPos(int id)
    {
        if (id == 0)//立即释放锁定
            return ImmediateSkillBar.GetItem(2).transform.position;
        if (id == 1)
            return AppointSkillBar.GetItem(0).transform.position;

        return Vector3.zero;
    }

    /// <summary>
    /// Code 0 shows both masks, code 1 shows only SkillBarMask[0], code 2 shows only
    /// SkillBarMask[1], and any other code hides both.
    /// </summary>
    public void DisableSkillBar(int code)
    {
        if (code == 0)
        {
            SkillBarMask[0].SetActive(true);
            SkillBarMask[1].SetActive(true);
        }
        else if (code == 1)
        {
            SkillBarMask[0].SetActive(true);
            SkillBarMask[1].SetActive(false);
        }
        else if (code == 2)
        {
            SkillBarMask[0].SetActive(false);
            SkillBarMask[1].SetActive(true);
        }
        else
        {
            SkillBarMask[0].SetActive(false);
            SkillBarMask[1].SetActive(false);
        }
    }

    internal override void OpenCallBack()
    {
        // Each open starts with the energy bar hidden and the state bar at 0.
        EnergyBar.gameObject.SetActive(false);
        ReadEquipSkill();
        SetStateProcess(0);
    }

    public void ShowEnergyBar(float process)
    {
        // Exactly 0 hides the bar; any other value shows it with that value.
        if (process == 0)
            EnergyBar.gameObject.SetActive(false);
        else
        {
            EnergyBar.gameObject.SetActive(true);
            EnergyBar.value = process;
        }
    }

    public void GetSkill(Eu_SkillName name)
    {
        Eu_SkillFireType fire_type = ConfigManager.Instance.GetSkillFireType(name);

        if (fire_type == Eu_SkillFireType.Appoint)
            AppointSkillBar.AddSkill(name);
        else
            ImmediateSkillBar.AddSkill(name);
    }

    public void SetStateProcess(float process)
    {
        StateBar.value = process;
    }

    public void ClearAllSkill()
    {
        ImmediateSkillBar.ClearAllSkill();
        AppointSkillBar.ClearAllSkill();
    }

    public int GetSkillOwnNumber()
    {
        return ImmediateSkillBar.GetSkillOwnNumber() + AppointSkillBar.GetSkillOwnNumber();
    }

    internal override void CloseCallBack()
    {
        AppointSkillBar.RelaseCallBack();
        ImmediateSkillBar.RelaseCallBack();

    }


    public void SetWallHPBar(float process)
    {
        HPBar.value = process;
    }

    ///在MainView初始化，
    public void ReadEquipSkill()
    {
        // Clearing first keeps a reopen from adding the equipped skills a second time.
        ClearAllSkill();

        List<Eu_SkillName> equip_list = PlayerData.Instance.GetEquipSkills();
        if(equip_list.Count>0)
        {
            for (int i = 0; i < equip_list.Count; i++)
            {
                GetSkill(equip_list[i]);
            }
        }
    }
}
