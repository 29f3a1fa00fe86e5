/*
 * Holds stage-scene data records. STekiShutuSt describes one spawn entry: its pattern, how many
 * enemies spawn, the interval between them, which enemy number to use and one extra parameter.
 * StageTekiDataSt describes a single enemy's object, pool index, attack, spawn kinds, movement and
 * size settings.
 */
using JetBrains.Annotations;
using UnityEngine;
//======================
//==ステージシーンで使用する構造体
//======================
[System.Serializable]

//======================
// 敵出現データ構造体
//=====================
// 敵出現パターン
public struct STekiShutuSt
{
    /// <summary>
    /// The System.Serializable attribute above the banner comments still applies to this struct,
    /// because comments between an attribute and its target are ignored.
    /// </summary>
    public EN_STEKI_SHUTU_PATARN StageTekiShutugenP;
    public int RenzokuCt;//出現数
    public float RenzokuTime;//出現間隔
    public int STekiNum;//敵の種別番号 どのEnumを使用するか
    public float fPara1;//特殊番号
}

//=========
// 敵一体ごとの構造体
// 敵一人一人のデータ
//========

[System.Serializable]
public struct StageTekiDataSt
{
    // 敵番号
    public int No;

    // 敵種類
    public EN_STAGETEKI_KIND STekiKind;

    // 敵ゲームオブジェクト
    public GameObject TekiObj;
    public int PoolNum;//リスト番号

    // 敵攻撃種類パターン
    public EN_STEKI_ATK_PATARN STekiAtkPatarn;
    public float fnum1;//汎用数字

    // 敵攻撃ゲームオブジェクト
    public GameObject AtkObj;
    public int AtkPoolNum;
    
    // 敵出現データ
    public EN_STEKI_SHUTU_KIND[] ShutuKind;
     
    //========
    // 移動タイプ
    //======
    public EN_STAGE_TEKI_MOVE MoveKind;

    //======
    // 移動用速度等の数字
    //========
    public float MovePara;

    //==========
    // ランダムの敵移動時X座標移動速度の変動
    //==============
    public float RandomSpeed;

    //==========
    // ジグザグ移動時 X座標の移動ケイスウ
    //=========
    public float MoveXNum;//移動速度のケイスウ
       
  
    // 次のキャラまでのWaitケイスウ
    public float NextTekiWaitBai;

    // 攻撃までの回数
    public int AtkNum;

    // 攻撃の範囲決め(縦の範囲の指定)
    public EN_STAGETEKI_ATK_RANGE AtkRange;

    // 敵が小さくなるケイスウ
    public float SizeBai;

}//構造体終わり
