/*
 * Lists proto field modifiers (required, optional and repeated) plus none.
 */
namespace sluaAux.proto
{
    public enum EFieldModifier
    {
        none,
        required,
        optional,
        repeated,
    }
}
