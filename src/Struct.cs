/*
 * Defines the shared enums and structs that describe enemies and the player: attack pattern,
 * movement and its distance, kind and rank, the grid slot an enemy attacks from, and life-cycle
 * stage. ST_ATK_DATA bundles one attack's pattern, bullet object, pool list index, speed and burst
 * counts. ST_PlayerData carries HP, jumps, attack figures and gauge values. Nothing here has
 * behavior; other code reads these values.
 */
using UnityEngine;

// 敵攻撃パターンEnum
public enum EN_TEKI_ATK_PATARN
{
    /// <summary>
    /// Members after NOT_ATK take implicit values that count up by one, so ATK_LINE is 1 and
    /// ATK_PLAYER is 2. Unity stores enum fields by that number, so inserting a member mid-list
    /// shifts every later value and changes what saved inspector data selects. New patterns are
    /// safest appended after ATK_LINE_2WAY.
    /// </summary>
    NOT_ATK         = 0,        // 通常攻撃無し
    ATK_LINE,                   // 縦ライン攻撃      
    ATK_PLAYER,                 // 自機に向かって
    ATK_PLAYER_3WAY,            // 自機に向かって3way(20度)    
    ATK_LINE_3WAY,              // ライン上３way弾幕
    ATK_LINE_4WAY,              // ライン上4way(20度)     
    ATK_3BALL,                  // ３bならべ弾幕
    ATK_3BALL_PLAYER,           // 自機に向かって3bならべ弾幕
    ATK_BLOCK_OTOSI,            // ブロック落とし攻撃
    ATK_RANDOM_TAMA,            // ランダムポジション   
    ATK_GIZAGIZA_TAMA,          // ギザギザ黒玉攻撃
    ATK_ATK_POS_RANDOM_FIX_TAMA,// ポジション固定タマ
    ATK_FOG,                    // フォグ攻撃（見えない弾）
    ATK_TUKIDASU,               // 敵が遠くから突っ込んでくる  
    ATK_RIGHT_TO_LEFT_5BALL,    // 右から左に5ballをなめらかに攻撃  
    ATK_NANAME_POS_RANDOM,      // 敵の斜め3way( ランダムposから) 
    ATK_NANAME_POS1_3,          // 斜め 1と3のポジション
    ATK_NANAME_POS1_2_3,        // 斜め 1と3のポジションと２
    ATK_NANAME_3BALL_RANDOM,    // ななめ3ball攻撃( ランダムposから)

    ATK_YOKO_LINE_3BALL_POSY_RANDOM,    // 横ライン3ball(Y座標ランダム)
    ATK_YOKO_LINE_3BALL_ATKPOS,         // 横ライン3ball( Y座標指定)
    ATK_TATE_LINE_3BALL_POSY_RANDOM,    // 縦ライン3ball(Y座標ランダム)
    ATK_TATE_LINE_3BALL_ATKPOS,         // 縦ライン3ball( Y座標指定)
    ATK_TATEZURASI_LINE_3BALL_POSY_RANDOM,    // 縦ずらしライン3ball(Y座標ランダム)
    ATK_TATEZURASI_LINE_3BALL_ATKPOS,         // 縦ずらしライン3ball( Y座標指定)

    ATK_UESITA_4BALL,           // 上下4方向

    ATK_3TAMA_SHUTUGEN_LINE,    // X座標を指定して３発出現し止まって弾を出す

    ATK_WAIT_3TAMA_PLAYER,      // X座標を指定して３発出現し止まって弾を出す　プレイヤーに向かって

    ATK_1TAMA_SHUTUGEN_LINE,    // X座標を指定して1発出現し止まって弾を出す

    ATK_WAIT_1TAMA_PLAYER,      // X座標を指定して1発出現し止まって弾を出す　プレイヤーに向かって


    ATK_5TAMA_SHUTUGEN_LINE,    // X座標を指定して5発出現し止まって弾を出す

    ATK_WAIT_5TAMA_PLAYER,      // X座標を指定して5発出現し止まって弾を出す　プレイヤーに向かって
    
    ATK_LINE_4WAY_SEMAI,        // ライン上4way　3度のセマイ



    ATK_3WAY_SEMAI_PLAYER,      // プレイヤーに向かってセマイ弾幕

    ATK_2BALL,                  // ２ならべ弾幕

    ATK_2BALL_PLAYER,           // プレイヤーに向かって２ならべ弾幕

    ATK_LINE_3WAY_SEMAI35,        // ライン上3way　3度と5度のセマイ
    ATK_LINE_3WAY_SEMAI25,        // ライン上3way　2度と5度のセマイ

    ATK_RANDOM_TAMA_WIDE,//敵 敵攻撃　ランダムポジション広げた位置から攻撃

    ATK_2TAMA_SHUTUGEN_LINE,    // X座標を指定して2発出現し止まって弾を出す
    ATK_WAIT_2TAMA_PLAYER,      // X座標を指定して2発出現し止まって弾を出す

    ATK_PLAYER_2WAY,//プレイヤーを狙って2way攻撃　少し広がる
    ATK_LINE_2WAY//ライン上　上から2wayのたま


}

// 敵移動パターンEnum
public enum EN_TEKI_MOVE
{
    NOT_MOVE            = 0,    // 移動無し
    MOVE_Y1,                    // Y-1すすむ
    MOVE_PLAYER_TUIJYUU,        // プレイヤー追従a
    MOVE_PLAYER_TUIJYUU_RANDOM, // プレイヤー追従t
    MOVE_BASEPOS_RANDOM         // 基準ポジション　ランダム

}

// 敵移動の距離
public enum EN_TEKI_MOVE_KYORI
{
    S,      // 少し移動  
    M,      // 中位移動  
    L,      // 遠くまで移動  
}
// 敵KindEnum
public enum EN_TEKI_KIND
{
    NON     = 0,    // なし
    KIERU,          // Hpが０になると消える
}


// 敵の種類
public enum EN_TEKI_TYPE
{
    ZAKO        = 0,    // 雑魚敵
    TYUUBOSS    = 1,    // 中ボス
    BOSS        = 2,    // ボス
    TAMA        = 3,    // たま
}


// 敵攻撃X位置パターン
public enum EN_TEKI_POS_X
{
    /// <summary>
    /// The eleven X slots are numbered 0 to 10 from left to right. Slots 0–2 lie beyond the left
    /// edge, 3–7 are on screen with 5 at the center, and 8–10 lie beyond the right edge. Ten minus
    /// a value mirrors a slot across the center, so POS_LL 3 maps to POS_RR 7.
    /// </summary>
    POS_HL_L = 0,   // 画面左の左の範囲外   Home Left Left
    POS_HL_C = 1,   // 画面左の中央範囲外   Home Left Center
    POS_HL_R = 2,   // 画面左の右の範囲外   Home Left Right
    POS_LL = 3,   // 画面左左の位置   L Left
    POS_LR = 4,   // 画面左右の位置   L Right
    POS_C = 5,   // 画面の中央の位置 Center
    POS_RL = 6,   // 画面右左の位置   R Left
    POS_RR = 7,   // 画面右右の位置   R Right
    POS_HR_L = 8,   // 画面右の左の範囲外   Home Right Left
    POS_HR_C = 9,   // 画面右の中央範囲外   Home Right Center
    POS_HR_R = 10,   // 画面右の右の範囲外   Home Right Right


}
// 敵攻撃Y位置パターン
public enum EN_TEKI_POS_Y
{
    /// <summary>
    /// The Y slots are numbered 0 to 12 from top to bottom. Slots 0–2 are above the screen, 3–9 are
    /// on screen with POS_CC 6 at the center, and 10–12 are below it.
    /// </summary>
    POS_HT_T = 0,   // 画面上の上の範囲外   Home Top
    POS_HT_C = 1,   // 画面上中央の範囲外   Home Top Center
    POS_HT_B = 2,   // 画面上の下の範囲外   Home Top Bottom
    POS_TT = 3,   // 画面上上の位置       T Top
    POS_TB = 4,   // 画面上下の位置       T Bottom
    POS_CT = 5,   // 画面中央上の位置     Center Top
    POS_CC = 6,   // 画面中央の位置       Center Center
    POS_CB = 7,   // 画面中央下の位置     Center Bottom
    POS_BT = 8,   // 画面下上の位置       B Top
    POS_BB = 9,   // 画面下下の位置       B Bottom
    POS_HB_T = 10,   // 画面下の上の範囲外   Home Bottom Top
    POS_HB_C = 11,   // 画面下の中央範囲外   Home Bottom Center
    POS_HB_B = 12,   // 画面下の下の範囲外   Home Bottom Bottom
}

// 敵ステータス
public enum EN_TEKI_STATUS
{
    INIT            = 0,    // 初期化            
    START_MOVE,             // はじめの移動
    BASE_MOVE,              // 通常移動
    BATTLE,                 // 攻撃中
    COUNTER_HIT,            // 一時ヒットステータス
    WAIT,                   // これ未満が生存
    DIE,                    // 死亡ステータス
    DIE_MOVE,               // 死亡移動
    DESTROY,                // 削除

}
//=============================
// 敵の構造体
//=============================
[System.Serializable]
public struct ST_ATK_DATA
{
    // 攻撃種類
    public EN_TEKI_ATK_PATARN   AtkKind;

    // 攻撃ゲームObj
    public GameObject           AtkObj;

    // 攻撃オブジェクトプールリスト番号
    public int                  PoolNum;

    // 攻撃速度
    public float                Speed;

    // 攻撃次の攻撃までのHOLD時間
    [Header("次の攻撃までの待ち時間無しでの回数")]
    public int                  RenzokuAtkCt;

    // 特殊
    [Header("特殊")]
    public float                fnum1;

    /// <summary>
    /// Header attributes only label fields in the Unity inspector and change no values. Because the
    /// struct is Serializable, these fields appear as one editable group wherever a component
    /// exposes an ST_ATK_DATA field.
    /// </summary>
    [Header("１回の攻撃での連射")]
    public int RenshaCt;//一回の攻撃での連射

    public float RenshaWait;//連射時の待ち時間


}

//=============================
// プレイヤー構造体
//=============================
public struct ST_PlayerData
{
    // HP
    public int HpNum;

    // ジャンプ回数
    public int JumpCt;

    // 攻撃力（２倍ずつアップ）
    public double Atk;

    // 攻撃ケイスウ（２（＋１倍ずつアップ））
    public int AtkKeisuu;

    // 初撃の攻撃力
    public double FirstAtk;

    // 連射時の攻撃力
    public double RenzokuAtk;

    // LuckLv
    public int LuckLv;

    // アイテムの時間
    public float ItemTime;

    /// <summary>
    /// Unlike ST_ATK_DATA, this struct lacks System.Serializable, so Unity neither shows nor saves
    /// it in the inspector.
    /// </summary>
    public float MaxAtkGage;//MaxAtk　ゲージ
    public float AtkGage1SUp;//1秒で攻撃ゲージアップ
}

namespace MsgPack.Compiler
{
    /// <summary>
    /// This enum has just two members, Local as 0 and Arg as 1. It sits in its own namespace, so
    /// users must import MsgPack.Compiler or qualify the name.
    /// </summary>
    public enum VariableType
    {
        Local,
        Arg
    }
}
