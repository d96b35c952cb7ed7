/*
 * Picks distinct random indices for lists.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 随机数
/// </summary>
public static class TitleData
{
    private static System.Random random = new System.Random();
    /// <summary>
    /// Gives wantNum different values in [0, dataCount), in the order they were drawn. If wantNum
    /// is larger than dataCount, the loop never ends.
    /// </summary>
    public static List<int> RandomNum(int wantNum, int dataCount)
    {
        HashSet<int> set = new HashSet<int>();
        List<int> list = new List<int>();//有序列表
       
        while (set.Count < wantNum)
        {
            int num = random.Next(0, dataCount);
            if (set.Add(num))
            {
                list.Add(num);
            }
        }
        return list;
    }
}
