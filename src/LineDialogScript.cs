/*
 * The LINE dialog opened over the title and result screens. The caller registers one callback and
 * receives the pressed button's index when the dialog closes; the first press reports once and then
 * destroys the dialog.
 */
using UnityEngine;
using System;

public class LineDialogScript : MonoBehaviour
{
    private Action<int> ParentCallBack;             // コールバック
    private bool ButtonTouchFlg;                    // ボタンを押したフラグ

    public void SetButtonCallBack(Action<int> callBack)
    {
        ParentCallBack = callBack;
    }

    // 閉じるボタン（バックボタンも）
    public void CloseButtonOn()
    {
        if (ButtonTouchFlg) return;     // ボタンすでに押されていた
        ButtonTouchFlg = true;

        if (ParentCallBack != null)
        {
            ParentCallBack(0);
        }

        Destroy(gameObject);
    }
}
