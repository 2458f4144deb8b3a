// Stand-in for UnityEngine.KeyCode: the keys the scripts read (values as in Unity).
namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        RightArrow = 275,
        LeftArrow = 276,
    }
}
