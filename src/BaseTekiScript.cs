/*
 * Holds the per-object side of a TekiKind: its attack data, animator, sprite meshes, colliders and
 * the PoolScript pools for its shots. SetTekiScript links the TekiScript from the given object and
 * then builds pools only for the AtkData indices listed in that script's AtkPatarn. Both arrays
 * must therefore be filled first. The animation methods drive the AtkTrig trigger and the DieFlg
 * bool through hashes made in Start. DamageRed tints every sprite mesh red for 0.3 seconds, and
 * ColliderOnOff toggles whatever colliders have been added to MyColliders.
 */
using Anima2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//敵のアクション

public class BaseTekiScript : MonoBehaviour
{
    public EN_TEKI_KIND TekiKind; // 敵の種類
    public ST_ATK_DATA[] AtkData; // 弾データ

    public Transform AtkPointTransform; // 弾発射位置座標Y
    [SerializeField] private Animator MyAnimator;
    [SerializeField] private SpriteMeshInstance[] SpMeshArray;
    [HideInInspector] public List<Collider2D> MyColliders;
    [HideInInspector] public TekiScript MyTekiSc; //敵のシナリオの TekiScript参照
    private int[] AnimaID;
    [HideInInspector] public PoolScript[] TekiTamaPoolObj; // 敵の弾


    void Awake()
    {
        MyColliders = new List<Collider2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        //弾発射位置のZ座標は-12
        Vector3 v = AtkPointTransform.position;
        // The launch point's world z is fixed at -12 once here, before any shot reads it.
        v.z = -12.0f;
        AtkPointTransform.position = v;

        // AnimaID is only filled here, so IdleAnime, DieAnime and AtkAnimePlay need Start to have
        // run whenever MyAnimator is set.
        AnimaID = new int[2];
        AnimaID[0] = Animator.StringToHash("AtkTrig");
        AnimaID[1] = Animator.StringToHash("DieFlg");
        IdleAnime();
    }

    //弾オブジェクトのプール
    void SetPoolData()
    {
        // One slot per AtkData entry; a slot stays null when its attack is not in AtkPatarn or has
        // no AtkObj.
        TekiTamaPoolObj = new PoolScript[AtkData.Length];
        GameObject TempGo;

        //初回だけ射出ループのカウントするために中心に弾を置く
        Vector3 pos = new Vector3(20.0f, 0.0f, 0.0f);
        bool LoopFlg = false;

        for (int i = 0; i < AtkData.Length; i++)
        {
            LoopFlg = false;
            for (int j = 0; j < MyTekiSc.AtkPatarn.Length; j++)
            {
                // AtkPatarn values are cast to int and matched against the AtkData position, so
                // each pattern value addresses AtkData by index.
                if (i == (int)MyTekiSc.AtkPatarn[j])
                {
                    LoopFlg = true;
                    break;
                }
            }

            // 指定した攻撃なら
            if (LoopFlg)
            {
                // 弾はあるとき
                if (AtkData[i].AtkObj != null)
                {
                    TekiTamaPoolObj[i] = PoolScript.GetObjectPool(AtkData[i].AtkObj, AtkData[i].PoolNum + 10, AtkData[i].PoolNum, 5);

                    //初回だけ射出ループのカウントするために中心に弾を置く
                    TempGo = TekiTamaPoolObj[i].GetInstance();
                    if (TempGo != null)
                        TempGo.transform.position = pos;
                }

                //弾の数の分ループ
                for (int j = 0; j < AtkData[i].PoolNum; j++)
                {
                    //射出
                    if (AtkData[i].AtkObj != null)
                    {
                        // Each instance drawn here is moved to (20, 0, 0). Together with the one
                        // above, setup draws PoolNum + 1 instances; for example, PoolNum 3 draws
                        // 4.
                        TempGo = TekiTamaPoolObj[i].GetInstance();
                        if (TempGo != null)
                            TempGo.transform.position = pos;
                    }
                }
            }
        }
    }

    public void SetTekiScript(GameObject go)
    {
        //自分のTekiScript取得
        MyTekiSc = go.GetComponent<TekiScript>();

        //弾セット
        SetPoolData();
    }


    /* 以下、アニメーション  */

    // Idle表示
    public void IdleAnime()
    {
        if (MyAnimator != null)
        {
            MyAnimator.SetBool(AnimaID[1], false);
        }
    }
    // ダメージ色
    public void DamageRed()
    {
        StartCoroutine(MeshTenmetuCoroutine());
    }
    IEnumerator MeshTenmetuCoroutine()
    {
        // With no meshes, the coroutine ends at once and skips the wait.
        if (SpMeshArray.Length == 0)
        {
            yield break;
        }

        for (int i = 0; i < SpMeshArray.Length; i++)
        {
            SpMeshArray[i].color = Color.red;
        }
        yield return new WaitForSeconds(0.30f);

        for (int i = 0; i < SpMeshArray.Length; i++)
        {
            SpMeshArray[i].color = Color.white;
        }

    }
    // 倒されたら
    public void DieAnime()
    {
        if (MyAnimator != null)
        {
            MyAnimator.SetBool(AnimaID[1], true);
        }
    }

    // 攻撃したら
    public void AtkAnimePlay()
    {
        if (MyAnimator != null)
        {
            MyAnimator.SetTrigger(AnimaID[0]); //攻撃アニメーション
        }
    }

    public void ColliderOnOff(bool tb)
    {
        for (int i = 0; i < MyColliders.Count; i++)
        {
            MyColliders[i].enabled = tb;
        }
    }
}
