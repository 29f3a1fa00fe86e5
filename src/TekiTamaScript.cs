/*
 * Moves a pooled enemy bullet each physics step along a velocity set by SetTamaData. It has three
 * motion modes: a gravity arc, a zigzag that alternates between an up and a down vector, or a
 * straight line. Update advances the arc and zigzag timers and clears the bullet on stage change
 * or game over. It also holds LINE, PLAYER and WAIT bullets in place until a timer or the player's
 * height releases them. A hit on the player or a TamaDestroyTag object, a dead owner for a held
 * bullet, or passing x = -12 deactivates the bullet, and OnDisable parks it at TaikiPos.
 */
using UnityEngine;
using MoreMountains.InfiniteRunnerEngine;
using DG.Tweening;

//敵の弾を制御
public class TekiTamaScript : MonoBehaviour
{
    private Vector3 Speed_vec;
    private Vector3 Speed_DownVec;

    private bool ColliderOnFlg;

    private bool GizaGizaFlg;
    private bool UpFlg;
    private float YTimeCt;

    //FlutterBoyScriptの陸ブトフライ専用の放物線
    private bool HoubutuFlg;

    private EN_TAMADOUSA TamaDousa;     //移動状態

    private float AutoMoveTime;     //自動的に動くまでの時間

    public bool BlockFlg;       //プレイヤーが透明化してるときは、弾を消すフラグ

    private float Speed = 2;

    //弾の位置
    private Vector3 TaikiPos = new Vector3(20, 0, -12);     //右奥のカメラの外

    //親の敵のデータ
    private TekiScript TekiSc;

    //最初のScale保存
    private Vector3 MotoScale;

    /// <summary>
    /// Captured once so that OnEnable and OnDisable can restore the starting scale after any change
    /// made while the bullet was in use.
    /// </summary>
    void Awake()
    {
        MotoScale = this.gameObject.transform.localScale;
    }

    void Start()
    {
        this.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Every activation re-parents the bullet under the pool transform and restores its
        // original scale.
        this.gameObject.transform.parent = PoolScript.GetTransform();
        this.gameObject.transform.localScale = MotoScale;
    }

    private void OnDisable()
    {
        this.gameObject.transform.position = TaikiPos;
        this.gameObject.transform.localScale = MotoScale;
    }

    /// <summary>
    /// Resets all motion state for a reuse of the pooled bullet; a null teki_obj leaves TekiSc
    /// null, which skips the owner-death check in Update.
    /// </summary>
    public void SetTamaData(GameObject teki_obj, Vector3 sp_vec, 
        float sp, bool collider_on = true, bool gizagiza = false, EN_TAMADOUSA dousa = EN_TAMADOUSA.NON, 
        float auto_time = 0, bool houbutu = false)
    {
        if(teki_obj != null)
        {
            TekiSc = teki_obj.GetComponent<TekiScript>();
        }
        else
        {
            TekiSc = null;
        }
        Speed_vec = sp_vec;
        Speed = sp;

        ColliderOnFlg = collider_on;

        GizaGizaFlg = gizagiza;

        TamaDousa = dousa;

        HoubutuFlg = houbutu;

        if (GizaGizaFlg)
        {
            // The int overload of Random.Range excludes its upper bound, so this is a 50/50 pick
            // of the starting zigzag direction.
            int x = UnityEngine.Random.Range(0, 2);
            if(x == 0)
            {
                UpFlg = true;
            }
            else
            {
                UpFlg = false;
            }

            // The first leg lasts 0.3 s, and Update then flips direction every 0.2 s.
            YTimeCt = 0.3f;


            // The zigzag slope is always twice the horizontal speed: for sp_vec (-1, 0, 0) the up
            // vector becomes (-1, 2, 0) and the down vector (-1, -2, 0).
            Vector3 up_vec = Speed_vec;
            up_vec.y = Mathf.Abs(Speed_vec.x) * 2f;
            Speed_vec = up_vec;

            up_vec.y *= -1;
            Speed_DownVec = up_vec;
        }



        // Held modes disable the destroyThisTimed and MovingObject components if present and store
        // auto_time as the delay before Update launches the bullet; MovingObject is enabled again
        // at launch.
        if (dousa == EN_TAMADOUSA.LINE || dousa == EN_TAMADOUSA.PLAYER || dousa == EN_TAMADOUSA.WAIT)
        {
            //弾の動きがフルオートの場合は、ここで止める
            if (this.GetComponent<destroyThisTimed>() != null)
            {
                this.GetComponent<destroyThisTimed>().enabled = false;
            }
            if(this.GetComponent<MovingObject>() != null)
            {
                this.GetComponent<MovingObject>().enabled = false;
            }
            AutoMoveTime = auto_time;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // With ColliderOnFlg false the bullet passes through everything, including the player.
        if(!ColliderOnFlg) { return; }

        //プレイヤー
        if (other.gameObject.CompareTag("Player"))
        {
            // The Jumper is looked up on the parent of the touching object; if that parent has
            // none, the bullet stays active and nothing happens.
            Jumper charac = other.transform.parent.gameObject.GetComponent<Jumper>();
            if(charac == null) { return; }
            // An invincible player is not killed, but the bullet is still consumed.
            if(!charac.GetMutekiFlg())
            { 
                RunGameManagerScript.Instance.KillCharacter(charac);
            }

            this.gameObject.SetActive(false);

        }
        //壊すオブジェクト
        else if (other.gameObject.CompareTag("TamaDestroyTag"))
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (HoubutuFlg)
        {
            // A gravity of 6 units/s² pulls the arc's y velocity down each frame, and FixedUpdate
            // applies the result.
            Speed_vec.y -= 6f * Time.deltaTime;
        }

        if (GizaGizaFlg)
        {
            YTimeCt -= Time.deltaTime;
            if (YTimeCt <= 0)
            {
                if (UpFlg)
                {
                    UpFlg = false;
                }
                else
                {
                    UpFlg = true;
                }
                // Adding the leftover (zero or negative) time keeps the 0.2 s rhythm from
                // drifting: with YTimeCt at -0.03 the next leg lasts 0.17 s.
                YTimeCt = 0.2f + YTimeCt;
            }
        }

        //ステージクリアなどで消す
        if (RunGameManagerScript.Instance != null
            && (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.STAGE_CHANGE
                || RunGameManagerScript.Instance.Status == EN_GAME_STATUS.STAGE_CHANGE_INIT
                || RunGameManagerScript.Instance.GameStatus_GameOver()))
        {
            this.gameObject.SetActive(false);
            return;
        }

        //TamaDousaの中身で処理する旋回
        if(TamaDousa == EN_TAMADOUSA.LINE || TamaDousa == EN_TAMADOUSA.PLAYER || TamaDousa == EN_TAMADOUSA.WAIT)
        {
            // A held bullet disappears as soon as its owner's status reaches WAIT or later.
            if (TekiSc != null && TekiSc.Teki_Status >= EN_TEKI_STATUS.WAIT)
            {
                //敵が死んだとき
                TamaDousa = EN_TAMADOUSA.NON;
                gameObject.SetActive(false);
                return;
            }

            bool auto_on = false;

            AutoMoveTime -= Time.deltaTime;
            if(AutoMoveTime <= 0)
            {
                auto_on = true;
            }
            //ライン上に並んだ時
            if(TamaDousa == EN_TAMADOUSA.LINE && !auto_on)
            {
                if(RunGameManagerScript.Instance.CurrentPlayableCharacters != null)
                {
                    float charactor_y = RunGameManagerScript.Instance.CurrentPlayableCharacters.transform.position.y;
                    float my_y = this.gameObject.transform.position.y;
                    // LINE launches early once the player's y is within 0.5 of the bullet's y; for
                    // example, a bullet at y 1.0 fires for any player y between 0.5 and 1.5.
                    if(my_y - 0.5f < charactor_y && charactor_y < my_y + 0.5f)
                    {
                        auto_on = true;
                    }
                }
            }

            if(auto_on)
            {
                if(TamaDousa == EN_TAMADOUSA.LINE || TamaDousa == EN_TAMADOUSA.WAIT)
                {
                    //単純に左に飛ばす
                    Speed_vec = Vector3.left;
                }
                else
                {
                    if (RunGameManagerScript.Instance.CurrentPlayableCharacters != null)
                    {
                        // PLAYER aims its velocity straight at the player at the bullet's own z.
                        // It rotates the sprite from a left-facing default toward a point 3 units
                        // further right, and 2 units lower when the player is below y = 0.
                        Vector3 point_vec = RunGameManagerScript.Instance.CurrentPlayableCharacters.transform.position;
                        point_vec.z = this.gameObject.transform.position.z;
                        Speed_vec = (point_vec - this.gameObject.transform.position).normalized;

                        point_vec.x += 3f;
                        if (point_vec.y < 0)
                        {
                            point_vec.y -= 2f;
                        }

                        Vector3 look_vec = (point_vec - this.gameObject.transform.position).normalized;
                        this.gameObject.transform.rotation = Quaternion.FromToRotation(Vector3.left, look_vec);
                    }
                    else
                    {
                        Speed_vec = Vector3.left;
                    }
                }
                // Switching to NON ends the held phase, so this launch block runs only once per
                // use.
                TamaDousa = EN_TAMADOUSA.NON;
                this.gameObject.transform.parent = PoolScript.GetTransform();
                if(this.GetComponent<MovingObject>() != null)
                {
                    this.GetComponent<MovingObject>().enabled = true;
                }
            }
        }

        //弾のX位置が現在のステージ位置よりも遠くに行ったら、弾を削除
        if (this.gameObject.transform.position.x < -12f)
        {
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step; the arc takes priority over the
        // zigzag when both flags are set.
        if(HoubutuFlg)
        {
            transform.position += Speed_vec * Speed * Time.deltaTime;
        }
        else if(GizaGizaFlg)
        {
            if (UpFlg)
            {
                transform.position += Speed_vec * Speed * Time.deltaTime;
            }
            else
            {
                transform.position += Speed_DownVec * Speed * Time.deltaTime;
            }

        }
        else
        {
            transform.position += Speed_vec * Speed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Clears ColliderOnFlg before deactivating; on reuse only SetTamaData turns it back on.
    /// </summary>
    public void CounterDestroy()
    {
        ColliderOnFlg = false;
        gameObject.SetActive(false);
    }
}
