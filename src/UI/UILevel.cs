/*
 * Numbers UI levels from BACKGROUND (0) to TOP_TOP (5), marked for SLua binding.
 */
namespace UI {
    namespace Controller {
        [SLua.CustomLuaClassAttribute]
        public enum UILevel {
            BACKGROUND = 0,
            NORMAL = 1,
            HIGHT = 2,
            TOP = 3,
            TOP_HIGHT = 4,
            TOP_TOP = 5
        }
    }
}
