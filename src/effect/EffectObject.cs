/*
 * A class in the effect namespace that declares no members.
 */
namespace effect
{
    public class EffectObject
    {
    }
}
