/*
 * Serializable record pairing an item ID with a position (default origin).
 */
using System;
using UnityEngine;
/// <summary>
/// Lets Unity serialize instances nested in other objects.
/// </summary>
[Serializable]
public class FruitInfo
{
    //物品
    [SerializeField]
    public int ID;

    //位置
    [SerializeField]
    public Vector3 m_Pos = Vector3.zero;
}
