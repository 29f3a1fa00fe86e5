using UnityEngine;
//-----------------------------------------------
// 全ステージザコ敵の攻撃行動
public enum EN_STEKI_ATK_PATARN {
  NOT_ATK = 0,   // 攻撃しない
  ATK_LINE,    // 横1列　　　　　 ex-01
  ATK_PLAYER,   // プレイヤーの位置に向けて攻撃
  ATK_PLAYER_3WAY,   // プレイヤーの位置に向けて3方向に攻撃
  ATK_LINE_3WAY,    // 横1列を3方向に攻撃
  ATK_3BALL,        // 3連弾
  ATK_BLOCK_OTOSI,  // ブロック落とし
  ATK_RANDOM_TAMA,  // ランダムに弾を飛ばす
  ATK_GIZAGIZA_TAMA // ざぐざぐ
}

//-----------------------------------------------
// ザコ敵出現パターン
public enum EN_STEKI_SHUTU_PATARN {
  RANDOM_POS = 0,   // 完全ランダム
  KOTEI_POS,        // 固定ポジション
  VER_4,            // ８密集ランダム
  HOL_1,            // __卍__
  HOL_2,            // _卍卍_
  V_KATA,
  NANAME_1,
  NANAME_2,
  UP_DOWN_5_NANAMEMOVE,
  DOWN_UP_5_NANAMEMOVE,
  NANAME_6_CROSS,

}

//-----------------------------------------------
// ここから　ザコ敵出現数
public enum EN_STEKI_SHUTU_KIND {
  SHUTU0 = 0,   // 設定なし
  SHUTU1,
  SHUTU2,
  SHUTU3,
  SHUTU4,
  SHUTU5,
  SHUTU6,
  SHUTU7,
  SHUTU8,
  SHUTU9,
  SHUTU10,
  SHUTU11,
  SHUTU12,
  SHUTU13 // 13 ここで終わり   イベントも入れると17
}
