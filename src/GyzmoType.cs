public enum GyzmoType
{
    Sphere,
    Box
}
