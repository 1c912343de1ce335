/*
 * Declares a factory that builds an IFieldValue for a given field modifier.
 */
using SLua;
using System.Runtime.CompilerServices;

namespace sluaAux.proto
{
    interface IValueFactory
    {
        IFieldValue createValue(EFieldModifier modifier);
    }
}
