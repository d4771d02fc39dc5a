using UnityEngine;

public class PauseUI : MonoBehaviour
{
    /// <summary>
    /// 倍速
    /// </summary>
    /// <param name="value"></param>
	public void PauseChange(int value)
    {
        Time.timeScale = value;
    }
}
