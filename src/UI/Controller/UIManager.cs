using SLua;

namespace UI {
    namespace Controller {
        public class UIManager {
            /// <summary>
            /// "Table:Func" calls Lua's Table.Func(Table, s, i) on the main state.
            /// </summary>
            public static void CallLuaFuncParam(string funcName, string s, int i) {
                string[] names = funcName.Split(':');
                LuaState.main.callMethod(names[0], names[1], s, i);
            }
        }
    }
}
