/*
 * Lists six tree kinds named after the source-tree path bases in Xcode projects.
 */
namespace UnityEditor {
    namespace XCodeEditor {
        public enum TreeEnum {
            ABSOLUTE,
            GROUP,
            BUILT_PRODUCTS_DIR,
            DEVELOPER_DIR,
            SDKROOT,
            SOURCE_ROOT
        }
    }
}
