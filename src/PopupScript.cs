/*
 * Fills a dialog prefab's title, body and up to three button labels. The caller registers one
 * callback and receives the index of the pressed button. Whichever button is pressed first reports
 * once and then destroys the dialog. Later presses in the same frame are ignored.
 */
using UnityEngine;
using System;
using TMPro;

public class PopupScript : MonoBehaviour
{
    public TextMeshProUGUI TitleLabel;              // タイトル
    public TextMeshProUGUI SetumeiLabel;            // 説明文

    public TextMeshProUGUI Button1Label;            // ボタン１
    public TextMeshProUGUI Button2Label;            // ボタン２
    public TextMeshProUGUI Button3Label;            // ボタン３

    private System.Action<int> ParentCallBack;      // コールバック

    /// <summary>
    /// Guards against double taps, because Destroy takes effect only at the end of the frame and
    /// another button handler could still run.
    /// </summary>
    private bool ButtonTouchFlg;                    // ボタンを押したフラグ

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        ButtonTouchFlg = false;
    }

    /// <summary>
    /// Drops the callback so the destroyed dialog keeps no reference to its caller.
    /// </summary>
    private void OnDestroy()
    {
        ParentCallBack = null;
    }

    public void SetTitle(string title)
    {
        TitleLabel.text = title;
    }
    public void SetSetumei(string setumei,float fsize = 34)
    {
        SetumeiLabel.text = setumei;
        // Every call resets the body font size, to 34 unless a size is given.
        SetumeiLabel.fontSize = fsize;
    }

    public void SetDialog(string title,string setumei,string b1,string b2,string b3,float fsize = 34)
    {
        TitleLabel.text = title;
        SetumeiLabel.text = setumei;
        // Button labels are optional, so prefabs with fewer buttons can use the same call; title
        // and body labels must be assigned.
        if(Button1Label != null)
        {
            Button1Label.text = b1;
        }
        if (Button2Label != null)
        {
            Button2Label.text = b2;
        }
        if (Button3Label != null)
        {
            Button3Label.text = b3;
        }
        SetumeiLabel.fontSize = fsize;
    }

    /// <summary>
    /// コールバック設定
    /// </summary>
    /// <param name="callBack">CallBack.</param>
    public void SetButtonCallBack(Action<int> callBack)
    {
        ParentCallBack = callBack;
    }

    /// <summary>
    /// Wired to the dialog's buttons; each reports its own fixed index, 0 to 3. The callback runs
    /// before Destroy, so it still sees the dialog alive.
    /// </summary>
    public void Button0()
    {
        if (ButtonTouchFlg) return;     // ボタンすでに押されていた
        ButtonTouchFlg = true;

        // 親に戻り値を返す
        if (ParentCallBack != null)
        {
            // With no callback set, a press just closes the dialog.
            ParentCallBack(0);
        }

        Destroy(gameObject);
    }

    public void Button1()
    {
        if (ButtonTouchFlg) return;     // ボタンすでに押されていた
        ButtonTouchFlg = true;

        // 親に戻り値を返す
        if (ParentCallBack != null)
        {
            ParentCallBack(1);
        }

        Destroy(gameObject);
    }

    public void Button2()
    {
        if (ButtonTouchFlg) return;     // ボタンすでに押されていた
        ButtonTouchFlg = true;

        // 親に戻り値を返す
        if (ParentCallBack != null)
        {
            ParentCallBack(2);
        }

        Destroy(gameObject);
    }

    public void Button3()
    {
        if (ButtonTouchFlg) return;     // ボタンすでに押されていた
        ButtonTouchFlg = true;

        // 親に戻り値を返す
        if (ParentCallBack != null)
        {
            ParentCallBack(3);
        }

        Destroy(gameObject);
    }
}
