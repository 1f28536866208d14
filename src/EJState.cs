public enum EJState
{
    none
}
