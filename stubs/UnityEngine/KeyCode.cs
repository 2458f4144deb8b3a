// Stand-in for UnityEngine.KeyCode: the keys the scripts read (values as in Unity), plus None.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        A = 97,
        RightArrow = 275,
        LeftArrow = 276,
    }
}
