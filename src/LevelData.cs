using UnityEngine;

/// <summary>
/// What one group of nine maps uses: resource names of its atlases, the fruit burst sprite,
/// the player's perk sprites and its music.
/// </summary>
[System.Serializable]
public class LevelData
{
    [SerializeField]
    public string pushed_name = string.Empty;
    [SerializeField]
    public string pinky_atlas = string.Empty;
    [SerializeField]
    public string linky_atlas = string.Empty;
    [SerializeField]
    public string dinky_atlas = string.Empty;
    [SerializeField]
    public string minky_atlas = string.Empty;
    [SerializeField]
    public string fruit_atlas = string.Empty;
    [SerializeField]
    public string perk_1_name = string.Empty;
    [SerializeField]
    public string perk_2_name = string.Empty;
    [SerializeField]
    public string sound_bg = string.Empty;
}
