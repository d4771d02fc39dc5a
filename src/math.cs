/*
 * Logs coin figures. Start prints 40 values growing from 1100 by a factor of 1.5, and
 * GetCoinByStatePLun computes a coin amount for a stage from per-stage growth of 1.1.
 */
using UnityEngine;

public class math : MonoBehaviour
{
    //做轮数和金币关系

    int State;

    int Lun;

    /// <summary>
    /// 一个轮次几个小阶段
    /// </summary>
    int StatePLun = 5;

    int OneSkillCoin = 200;

    int SkillUpgradeIn = 600;

    void DoMath()
    {
        Debug.Log(GetCoinByStatePLun(State, 11, 5));
        Debug.Log(GetCoinByStatePLun(State, 11, 5) / 11);
    }

    int GetCoinByStatePLun(int state,int skillNumber,int statePLun)
    {
        float value = 0;
        float sub = 1;
        // value becomes the sum of 1.1^j for j below statePLun; for 5 that is 1 + 1.1 + 1.21 +
        // 1.331 + 1.4641 = 6.1051.
        for (int j = 0; j < statePLun; j++)
        {
            for (int i = 0; i < j; i++)
            {
                sub *= 1.1f;
            }
            value += sub;
            sub =1;
        }

        float one_skill_coin_1 = (float)OneSkillCoin * skillNumber / value;
        float  one_skill_coin_n = (float)state / statePLun;
        int all_lun = (int)one_skill_coin_n;

        for (int i = 0; i < state - statePLun * all_lun; i++)
        {
            one_skill_coin_1 *= 1.1f;
        }
        // Integer arithmetic. Example, state 7 with 11 skills and 5 stages per Lun: 2200 / 6.1051
        // ≈ 360.36, times 1.1 twice for the 2 leftover stages ≈ 436.03, plus 1 × 600 × 11 / 5 =
        // 1320, total 1756.03.
        one_skill_coin_1 += all_lun * SkillUpgradeIn * 11 / statePLun;
        int re = (int)one_skill_coin_1;
        // Rounds half up, so 1756.03 gives 1756.
        if(one_skill_coin_1 - re >= 0.5f)
        {
            re++;
        }
        return re;
    }

	// Use this for initialization
	void Start ()
    {
        float x = 1100;

        for (int j = 0; j < 40; j++)
        {
            Debug.Log($"{x}");

            x *= 1.5f;
        }


    }

}
