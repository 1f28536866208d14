public enum EScreenType
{
    map,
    galery,
    death,
    win
}
