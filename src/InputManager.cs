/*
 * Turns left-button input into world-space callbacks for aiming skills. On every frame the button
 * is held, MouseDownlAction gets the pointer's world position unless the pointer is over UI, and
 * on release MouseUpAction fires without that UI check. Setting Disable stops both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
	public static InputManager Instance;

	public Action<Vector3> MouseDownlAction;

	public Action<Vector3> MouseUpAction;

	public bool Disable;

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (Disable)
		{
			return;
		}
		if (Input.GetMouseButton(0) && MouseDownlAction != null && !IsPointerOverUIObject())
		{
			Vector3 position = Input.mousePosition;
			position.z = 0f;
			Vector3 world_pos = Camera.main.ScreenToWorldPoint(position);
			world_pos.z = 0f;
			MouseDownlAction(world_pos);
		}
		if (Input.GetMouseButtonUp(0) && MouseUpAction != null)
		{
			Vector3 position = Input.mousePosition;
			position.z = 0f;
			Vector3 world_pos = Camera.main.ScreenToWorldPoint(position);
			// The release point keeps the camera's z, unlike the held point, which is flattened to
			// 0.
			MouseUpAction(world_pos);
		}
	}

	public bool IsPointerOverUIObject()
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		if (results.Count > 0)
		{
			foreach (RaycastResult result in results)
			{
				// Hits on objects whose name contains "LifeBar" are ignored, so aiming over those
				// bars still passes through to the skill.
				if (!result.gameObject.name.Contains("LifeBar"))
				{
					return true;
				}
			}
		}
		return false;
	}
}
