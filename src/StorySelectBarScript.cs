/*
 * One row in the story list. It shows a story title and, when pressed, reports its story number to
 * the parent through a callback. Repeat presses within half a second are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class StorySelectBarScript : MonoBehaviour {
  // ---------------------------------------------------
  // Public
  public TextMeshProUGUI  StoryText;

  // ---------------------------------------------------
  // Private
  int StoryNo;
  Action<int> ParentCallBack;

  bool TouchFlg;
  float TouchCt;

  // ---------------------------------------------------
  //---------------------------------------------------------
  // Use this for initialization
  void Start () {
    TouchFlg = false;
    TouchCt = 0;
  }
  //---------------------------------------------------------
  void OnDestroy(){
    ParentCallBack = null;
  }
  //---------------------------------------------------------
  void Update () {
    // Counts the debounce window down; once it reaches zero the button accepts presses again.
    if ( TouchFlg )
    {
      TouchCt = TouchCt - Time.deltaTime;
      if ( TouchCt <= 0 )
      {
        TouchFlg = false;
      }
    }
  }
  //---------------------------------------------------------
  public void SetStoryBar ( int sno , Action<int> callBack )
  {
    StoryNo = sno;
    ParentCallBack = callBack;

    // sno must be a valid index into StoryTitle.
    StoryText.text = GTextDataScript.Instance.StoryTitle[StoryNo];
  }
  //---------------------------------------------------------
  public void Button0(){
    if ( TouchFlg )
    {//★二重防止
      return;
    }
    TouchFlg = true;
    // A second press within 0.5 seconds of this one is ignored.
    TouchCt = 0.5f;

    if ( ParentCallBack != null )
    {
      ParentCallBack( StoryNo );
    }
  }

}
