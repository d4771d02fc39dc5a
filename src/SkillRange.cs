/*
 * Shows the aiming shape for an area skill and casts the skill when the pointer is released.
 * ShowRange pauses tower shooting, sizes the circle, rectangle or line sprite from EnemyManager
 * ranges and subscribes to InputManager. On every held frame OnMouseDown moves the shape and marks
 * the enemies inside it, and the release handler unsubscribes itself, restores the enemies, hides
 * the shape and places the skill's effect. StateEnd tears all of this down when a stage ends.
 */
using UnityEngine;

public class SkillRange : MonoBehaviour
{
	public static SkillRange Instance;

	public bool DrawTest;

	/// <summary>
	/// Set by ShowRange and passed to EnemyManager as the marking range on each held frame.
	/// </summary>
	private float skill_range;

	private Eu_SkillName current_skill;

	public SpriteRenderer CircleRange;

	public SpriteRenderer RectRange;

	public SpriteRenderer LineRange;

	public Transform LineRangeTra;

	public Eff RockSpine;

	public BladeStome BladeStome;

	public SlowDown SlowDown;

	public ArcaneWall ArcaneWall;

	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
		RockSpine.gameObject.SetActive(false);
	}

	public void ShowRange(Eu_SkillName name)
	{
		current_skill = name;
		// All three shapes are zeroed first, so only the one sized below stays visible.
		CircleRange.size = Vector2.zero;
		RectRange.size = Vector2.zero;
		LineRange.size = Vector2.zero;
		Tower.Instance.ChangeShootState(false);
		// Each ShowRange adds one OnMouseDown subscription, which ActCommon or StateEnd removes.
		InputManager.Instance.MouseDownlAction += OnMouseDown;
		gameObject.SetActive(true);
		switch (name)
		{
		case Eu_SkillName.RockSpine:
			skill_range = EnemyManager.RockSpineRange;
			InputManager.Instance.MouseUpAction += ACT_RockSpine;
			CircleRange.size = new Vector2(skill_range * 2f, skill_range * 2f);
			GoToMousePoint();
			break;
		case Eu_SkillName.BladeStome:
			skill_range = EnemyManager.BladeStomeRange;
			InputManager.Instance.MouseUpAction += ACT_BladeStome;
			CircleRange.size = new Vector2(skill_range * 2f, skill_range * 2f);
			GoToMousePoint();
			break;
		case Eu_SkillName.SlowDown:
			skill_range = EnemyManager.SlowDownRange;
			InputManager.Instance.MouseUpAction += ACT_SlownDown;
			// The rectangle skills are two ranges wide, with a fixed height of 8, or 9 for
			// ArcaneWall.
			RectRange.size = new Vector2(skill_range * 2f, 8f);
			GoToMousePoint();
			break;
		case Eu_SkillName.ArcaneWall:
			skill_range = EnemyManager.ArcaneWallBeatBackRange;
			InputManager.Instance.MouseUpAction += ACT_ArcaneWall;
			RectRange.size = new Vector2(skill_range * 2f, 9f);
			GoToMousePoint();
			break;
		case Eu_SkillName.ForceSweep:
			skill_range = EnemyManager.ForceSweepRange;
			InputManager.Instance.MouseUpAction += ACT_ForceSweep;
			LineRange.size = new Vector2(25f, skill_range * 1.8f);
			// ForceSweep is aimed by rotating the line from the origin, not by moving the shape.
			transform.position = Vector3.zero;
			break;
		default:
			Debug.LogError("尝试使用技能" + name + "失败");
			break;
		}
	}

	private void GoToMousePoint()
	{
		Vector3 position = Input.mousePosition;
		position.z = 0f;
		Vector3 world_pos = Camera.main.ScreenToWorldPoint(position);
		world_pos.z = 0f;
		transform.position = world_pos;
	}

	private void LimitPos(float range, Vector3 v3, bool y0 = false)
	{
		// Clamps x to between -7.9 plus range and 11.3 minus range, so the whole shape stays
		// inside; with range 2, x stays between -5.9 and 9.3. The rectangle skills also pin y to
		// 0.
		float max_x = 11.3f - range;
		float min_x = -7.9f + range;
		if (v3.x > max_x)
		{
			v3.x = max_x;
		}
		if (v3.x < min_x)
		{
			v3.x = min_x;
		}
		v3.z = 0f;
		if (y0)
		{
			v3.y = 0f;
		}
		transform.position = v3;
	}

	private void OnMouseDown(Vector3 v3)
	{
		switch (current_skill)
		{
		case Eu_SkillName.RockSpine:
			LimitPos(EnemyManager.RockSpineRange, v3);
			EnemyManager.RangeTrueRed(transform.position, skill_range);
			break;
		case Eu_SkillName.ForceSweep:
		{
			Vector3 v = Tower.Instance.MousePointToWorld(v3);
			v.z = 0f;
			// Directions more than 90 degrees from +x leave the line and the marks unchanged for
			// that frame.
			if (Vector3.Angle(v, Vector3.right) > 90f)
			{
				break;
			}
			EnemyManager.LineTrueRed(LineRangeTra.position, v, EnemyManager.ForceSweepRange);
			v3.z = 0f;
			LookAt2D(LineRangeTra, v3);
			break;
		}
		case Eu_SkillName.BladeStome:
			LimitPos(EnemyManager.BladeStomeRange, v3);
			EnemyManager.RangeTrueRed(transform.position, skill_range);
			break;
		case Eu_SkillName.SlowDown:
			LimitPos(EnemyManager.SlowDownRange, v3, true);
			EnemyManager.RectTrueRed(transform.position, skill_range);
			break;
		case Eu_SkillName.ArcaneWall:
			LimitPos(EnemyManager.ArcaneWallBeatBackRange, v3, true);
			EnemyManager.RectTrueRed(transform.position, skill_range);
			break;
		}
	}

	private void BSCommon()
	{
		EnemyManager.AllTurnNormal();
		gameObject.SetActive(false);
	}

	private void ActCommon()
	{
		BSCommon();
		InputManager.Instance.MouseDownlAction -= OnMouseDown;
		Tower.Instance.OnAppiontSkillEnd();
	}

	private void ACT_RockSpine(Vector3 v3)
	{
		SoundManager.Instance.PlayClip(Eu_SoundEff.ShootRockSpine);
		InputManager.Instance.MouseUpAction -= ACT_RockSpine;
		ActCommon();
		// Turning the effect off and then on restarts it even if an earlier cast is still active.
		RockSpine.transform.position = transform.position;
		RockSpine.gameObject.SetActive(false);
		RockSpine.gameObject.SetActive(true);
	}

	private void ACT_BladeStome(Vector3 v3)
	{
		InputManager.Instance.MouseUpAction -= ACT_BladeStome;
		BSCommon();
		BladeStome.Init();
		BladeStome.transform.position = transform.position;
		BladeStome.gameObject.SetActive(true);
	}

	private void ACT_SlownDown(Vector3 v3)
	{
		InputManager.Instance.MouseUpAction -= ACT_SlownDown;
		ActCommon();
		SlowDown.Init();
		SlowDown.transform.position = transform.position;
		SlowDown.gameObject.SetActive(true);
	}

	private void ACT_ArcaneWall(Vector3 v3)
	{
		InputManager.Instance.MouseUpAction -= ACT_ArcaneWall;
		ActCommon();
		ArcaneWall.transform.position = transform.position;
		ArcaneWall.Init();
	}

	private void ACT_ForceSweep(Vector3 v3)
	{
		SoundManager.Instance.PlayClip(Eu_SoundEff.ShootForceSweep);
		InputManager.Instance.MouseUpAction -= ACT_ForceSweep;
		ActCommon();
		// The sweep projectile comes from the pool, starts at the tower and takes the aimed line's
		// rotation.
		GameObject sweep = GameObjectPool.Instance.GetObject("force_sweep");
		sweep.GetComponent<Bullet_Base>().Init();
		sweep.transform.position = Tower.Instance.transform.position;
		sweep.transform.rotation = LineRangeTra.rotation;
	}

	private void LookAt2D(Transform tra, Vector3 target)
	{
		Vector3 direction = tra.InverseTransformPoint(target);
		direction.Normalize();
		// atan2(x, y) of the target in the line's local space gives its angle, and the line turns
		// by 90 minus its absolute value, so a target straight along local +x gives 90 and no turn.
		float z = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
		z = 90f - Mathf.Abs(z);
		tra.Rotate(0f, 0f, z);
	}

	public void StateEnd()
	{
		BladeStome.TurnOff();
		SlowDown.TurnOff();
		InputManager.Instance.MouseDownlAction -= OnMouseDown;
		// Assigning null drops every MouseUpAction subscriber, not only this class's release
		// handler.
		InputManager.Instance.MouseUpAction = null;
		gameObject.SetActive(false);
	}
}
