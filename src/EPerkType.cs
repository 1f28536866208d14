public enum EPerkType
{
    none,
    invulnerability,
    life_death,
    invulnerability_life_death
}
