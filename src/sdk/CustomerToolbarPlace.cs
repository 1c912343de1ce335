using UnityEngine;
using UnityEngine.UI;

#if UNITY_ANDROID
using QuickSDKHelper.Android;
#elif UNITY_IOS
using QuickSDKHelper.Ios;
#endif

namespace sdk
{
    public enum CustomerToolbarPlace
    {
        QUICK_SDK_TOOLBAR_TOP_LEFT = 1,                //浮动工具条位于顶部左边
        QUICK_SDK_TOOLBAR_TOP_RIGHT = 2,                //浮动工具条位于顶部右边
        QUICK_SDK_TOOLBAR_MID_LEFT = 3,                //浮动工具条位于中部左边
        QUICK_SDK_TOOLBAR_MID_RIGHT = 4,                //浮动工具条位于中部右边
        QUICK_SDK_TOOLBAR_BOT_LEFT = 5,                //浮动工具条位于底部左边
        QUICK_SDK_TOOLBAR_BOT_RIGHT = 6,                //浮动工具条位于底部右边
    };
}
