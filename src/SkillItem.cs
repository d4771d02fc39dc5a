/*
 * A skill dropped by an enemy: shown on the UI at the drop point, picked up by a click (one use
 * on its skill bar), taken back to the pool when the stage ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour, IPointerClickHandler
{
    public Image Icon;
    private Eu_SkillName skill_name;

    public void SetSkillId(int id, Vector3 pos)
    {
        skill_name = (Eu_SkillName)id;
        transform.SetParent(GameLoader.Instance.UICanvas.transform, false);
        transform.position = GameLoader.Instance.WorldToUI(pos);
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(skill_name);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayClip(Eu_SoundEff.GetSkill);
        MainViewCtrl.Instance.GetSkill(skill_name);
        GameLoader.Instance.RemoveDropItem(this);
        GameObjectPool.Instance.ReturnObject(gameObject);
    }

    public void OnStateEnd()
    {
        GameObjectPool.Instance.ReturnObject(gameObject);
    }
}
