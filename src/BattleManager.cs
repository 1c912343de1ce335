/*
 * Watches the left mouse button. On each held frame where UtilTools.ClickUI() is false, it stores
 * the mouse position with z 1 and calls the Lua function Battle:ClickScreen. On release it calls
 * Battle:ClickUpScreen with 1 if the last held frame was over UI, else 0. GetMousePosition returns
 * the last stored position, and Reset clears it and both flags.
 */
using UnityEngine;
using SLua;
using LuaInterface;

[CustomExLuaClass]
public class BattleManager : Utils.Singleton<BattleManager>{
    //移动中的点击位置
    private Vector3 mousePosition = new Vector3(0, 0, 0);

    private bool bClicked;

    private bool bClickUI = false;

    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
        // Release is handled before the held block, so ClickUpScreen sees bClickUI from earlier
        // frames; the press frame itself already runs the held block.
        if (Input.GetMouseButtonDown(0)) {
            bClicked = true;
        } else if (Input.GetMouseButtonUp(0))
        {
            bClicked = false;
            ClickUpScreen(bClickUI);
        }

        if (bClicked == true)
        {
            if (!UtilTools.ClickUI())
            {
                bClickUI = false;
                bClicked = true;
                mousePosition = Input.mousePosition;
                mousePosition.z = 1.0f;
                ClickScreen();
            }
            else
            {
                bClickUI = true;
            }
        }
    }

    private void ClickScreen() {
        UI.Controller.UIManager.CallLuaFuncParam("Battle:ClickScreen", "", 0);
    }

    private void ClickUpScreen(bool bClickUI) {
        int iVal = 0;
        if (bClickUI)
        {
            iVal = 1;
        }
        UI.Controller.UIManager.CallLuaFuncParam("Battle:ClickUpScreen", "", iVal);
    }

    public Vector3 GetMousePosition()
    {
        return mousePosition;
    }

    public void Reset() {
        mousePosition = new Vector3(0, 0, 0);

        bClicked = false;
        bClickUI = false;
    }
}
