/*
 * Six values named after Unity MonoBehaviour callbacks, from Awake to OnDestroy.
 */
namespace sluaAux
{
    /// <summary>
    /// lua脚本可实现的虚函数
    /// </summary>
    public enum ELuaMonoFunc
    {
        Awake,
        Start,
        Update,
        OnEnable,
        OnDisable,
        OnDestroy,
    }
}
