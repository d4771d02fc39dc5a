using UnityEngine;

/// <summary>
/// 游戏开发中一些常量性的东西
/// 也用来保存一些游戏需要用到的变量
/// </summary>
public class GameConst
{
}
