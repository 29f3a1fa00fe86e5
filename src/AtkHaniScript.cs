/*
 * Opens a brief hit window for an attack. The BoxCollider2D starts disabled, SetAtkHani picks its
 * height, and SetDamage stores the damage values. HaniOn then enables the collider for 0.05
 * seconds. Any TekiTag object entering it during that window receives the stored Damage,
 * DamageKeisuu and AtkNo through its TekiHitBaiScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtkHaniScript : MonoBehaviour
{
    private double Damage;
    private int DamageKeisuu;
    private BoxCollider2D MyCollider;
    private int AtkNo; // 攻撃のタイプ　0:ボンバー 1:ブーメラン 2:ミサイル 3:電気

    void Awake()
    {
        MyCollider = this.gameObject.GetComponent<BoxCollider2D>();
        // Disabled from the start, so nothing is hit until HaniOn opens the window.
        MyCollider.enabled = false;
    }

    //体力減らせる範囲を変える
    public void SetAtkHani(bool p_flg)
    {
        if(p_flg)
        {
            MyCollider.size = new Vector2(15.0f, 3.0f);
        }
        else
        {
            MyCollider.size = new Vector2(15.0f, 1.2f);
        }
    }

    // ダメージ設定
    public void SetDamage(double da, int kei)
    {
        Damage = da;
        DamageKeisuu = kei;
    }

    public void HaniOn(int ano)
    {
        StartCoroutine(HaniOnCoroutine(ano));
    }
    // コライダー　範囲オン
    IEnumerator HaniOnCoroutine(int ano)
    {
        // AtkNo is stored before the collider turns on, so the trigger callback reports the type
        // passed to this activation.
        AtkNo = ano;
        MyCollider.enabled = true;
        yield return new WaitForSeconds(0.05f);
        MyCollider.enabled = false;
    }

    // 当たり判定
    private void OnTriggerEnter2D(Collider2D other)
    {
        // 敵に当たった
        if(other.gameObject.CompareTag("TekiTag"))
        {
            TekiHitBaiScript HitSc = other.gameObject.GetComponent<TekiHitBaiScript>();

            // The base-script link is checked first, and StageTekiScript is used only when that
            // link is null. If both are null, the hit is ignored.
            if(HitSc.MyBaseTekiScript != null)
            {
                TekiScript TekiSc = HitSc.MyBaseTekiScript.MyTekiSc;
                TekiSc.AtariTama(Damage, DamageKeisuu, AtkNo, other.gameObject, 0.0f);
            }
            else if (HitSc.MyStageTekiScript != null)
            {
                StageTekiScript TekiSc = HitSc.MyStageTekiScript;
                TekiSc.AtariTama(Damage, DamageKeisuu, AtkNo, other.gameObject, 0.0f);
            }
        }
    }
}
