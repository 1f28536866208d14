/*
 * Holds one map's normal and hard scores and its two unlock flags, and turns them into a
 * '#'-separated record and back; GetProgressFromStr reads the field order GetString writes.
 */
using UnityEngine;

internal class MapProgress
{
    public string name = string.Empty;
    public int scores;
    public int scoresHard;
    public bool isOpen;
    public bool isOpenInHard;

    public MapProgress() { }

    /// <summary>
    /// 变为可传的字符串
    /// </summary>
    internal string GetString() {
        string str = string.Format("{0}#{1}#{2}#{3}#{4}", name, scores, scoresHard,
            isOpen ? 1 : 0, isOpenInHard ? 1 : 0);
        return str;
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    internal static MapProgress GetProgressFromStr(string str) {
        MapProgress progress = new MapProgress();
        // An empty string, or fewer than five fields, returns an all-default progress; a
        // non-numeric field makes int.Parse throw.
        if (str != string.Empty)
        {
            string[] strs = str.Split('#');
            if (strs != null && strs.Length > 4) {
                progress.name = strs[0];
                progress.scores = int.Parse(strs[1]);
                progress.scoresHard = int.Parse(strs[2]);
                // Any nonzero value counts as open, not just 1.
                progress.isOpen = int.Parse(strs[3])==0?false:true;
                progress.isOpenInHard = int.Parse(strs[4])==0?false:true;
            }
        }
        return progress;
    }
}
