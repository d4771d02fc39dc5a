/*
 * Holds one skill bar whose child objects carry SkillBarItem components, and forwards add, clear,
 * release and count requests to every item. Awake sizes the array to the child count and passes
 * each item, with its child index, to InitCallBack, an empty hook that derived bars override to
 * wire up their own callbacks.
 */
using UnityEngine;

public class SkillBar : MonoBehaviour
{
	internal SkillBarItem[] item_list;

	private void Awake()
	{
		item_list = new SkillBarItem[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{
			SkillBarItem skillBarItem = transform.GetChild(i).GetComponent<SkillBarItem>();
			if (skillBarItem != null)
			{
				InitCallBack(i, skillBarItem);
			}
		}
	}

	public GameObject GetItem(int id)
	{
		return item_list[id].gameObject;
	}

	internal virtual void InitCallBack(int i, SkillBarItem si)
	{
	}

	public void AddSkill(Eu_SkillName name)
	{
		foreach (SkillBarItem skillBarItem in item_list)
		{
			if (skillBarItem.SkillName == name)
			{
				// Only the first item showing that skill gains one; a skill with no slot on this
				// bar is ignored.
				skillBarItem.ChangeSkillNumber(1);
				break;
			}
		}
	}

	public void ClearAllSkill()
	{
		foreach (SkillBarItem skillBarItem in item_list)
		{
			skillBarItem.ClearSkill();
		}
	}

	public void RelaseCallBack()
	{
		foreach (SkillBarItem skillBarItem in item_list)
		{
			skillBarItem.RelaseCallBack();
		}
	}

	public int GetSkillOwnNumber()
	{
		int number = 0;
		foreach (SkillBarItem skillBarItem in item_list)
		{
			number += skillBarItem.GetSkillNumber();
		}
		return number;
	}
}
