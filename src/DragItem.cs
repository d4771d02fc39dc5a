/*
 * Drags a skill icon with the pointer across the UI canvas and equips its skill onto a SkillGrid
 * when the mouse button is released. Init parents it to the canvas and loads its sprites from
 * GameObjectPool. Update then tracks the pointer each frame and keeps at most one grid highlighted
 * in target_grid. On release it equips the skill there and returns the object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragItem : MonoBehaviour
{
    Canvas canvas;
    SkillGrid target_grid;
    Eu_SkillName s_name;
    public Image Icon;
    public Image BG;

    public void Init(Eu_SkillName p_name)
    {
        BG.gameObject.SetActive(false);
        Transform temp = GameLoader.Instance.UICanvas.transform;
        transform.SetParent(temp, false);
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        s_name = p_name;
        canvas = GameLoader.Instance.UICanvas;
        if (canvas != null)
        {
            transform.SetParent(canvas.transform, false);
        }
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(s_name);
        Icon.SetNativeSize();
        Icon.rectTransform.anchoredPosition = Vector3.zero;
        BG.sprite = GameObjectPool.Instance.GetSkillBackGroundIcon(s_name);
        BG.SetNativeSize();
    }

    private void Update()
    {
        // Release ends the drag whether or not a grid is targeted; with no target the skill is
        // dropped without equipping.
        if (Input.GetMouseButtonUp(0))
        {
            if (target_grid != null)
            {
                target_grid.TurnNormal();
                target_grid.EquipSkill(s_name);
                target_grid = null;
            }
            GameObjectPool.Instance.ReturnObject(gameObject);
            return;
        }
        Vector2 position = new Vector2();
        // Converts the screen pointer into canvas-local space so the icon sits under it.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            Input.mousePosition,
            canvas.worldCamera,
            out position);

        transform.localPosition = position;
        //检测碰撞
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        // The first SkillGrid among the UI hits becomes the highlighted target, un-highlighting
        // the previous one; if the current target is met first, nothing changes.
        if (results.Count > 0)
        {
            foreach (RaycastResult result in results)
            {
                if (target_grid != null && result.gameObject == target_grid.gameObject)
                {
                    return;
                }
                SkillGrid grid = result.gameObject.GetComponent<SkillGrid>();
                if (grid != null)
                {
                    if (target_grid != null)
                    {
                        target_grid.TurnNormal();
                    }
                    target_grid = grid;
                    target_grid.TurnHightLight();
                    return;
                }
            }
        }
        // BG, hidden by Init, is first shown once the pointer is over no grid, and the highlight
        // is cleared then.
        if (target_grid != null)
        {
            target_grid.TurnNormal();
            target_grid = null;
        }
        BG.gameObject.SetActive(true);
    }
}
