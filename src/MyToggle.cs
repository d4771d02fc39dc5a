/*
 * A Toggle that raises OnClick after the base class has handled the pointer click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyToggle : Toggle
{
    public Action OnClick;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (OnClick != null)
        {
            OnClick();
        }
    }
}
