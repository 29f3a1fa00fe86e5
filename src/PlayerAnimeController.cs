/*
 * Drives the player's Animator from game state passed in each call to UpdateAnimeData, which
 * compares the new jump, ground, vertical-speed, muteki and die values with those from the
 * previous call to detect edges such as a jump press, the apex of a jump, landing, or muteki
 * starting or ending. NowAnime holds the state last requested and BackAnime the state to resume
 * when muteki ends. The attack starters set AtkFlg, which stops jump, fall and landing edges from
 * changing the animation. The NextCheck and AnimeEnd methods then either continue the chain,
 * switch to falling or return to running.
 */
using UnityEngine;

public class PlayerAnimeController : MonoBehaviour
{
    Animator MyAnimator;
    /// <summary>
    /// Once this is DIE, SetAnimation and the Counter and Atk1 starters return without changing
    /// anything.
    /// </summary>
    EN_PLAYER_ANIME NowAnime;
    /// <summary>
    /// State to restore when muteki ends; NON and RUN both resume running.
    /// </summary>
    EN_PLAYER_ANIME BackAnime;
    public MoreMountains.InfiniteRunnerEngine.Jumper PlayerSc;
    /// <summary>
    /// The old_ fields hold the previous UpdateAnimeData arguments for edge detection, and the
    /// attack starters also read old_die and old_muteki.
    /// </summary>
    bool old_jump;
    bool old_ground;
    float old_vspeed;
    bool old_muteki;
    bool old_die;
    /// <summary>
    /// While true, and when neither die nor muteki is set, UpdateAnimeData ignores jump, fall and
    /// landing edges.
    /// </summary>
    bool AtkFlg;
    [HideInInspector]
    public bool AtkAnimeFlg;
    RunGameManagerScript RGameMSc;

    public GameObject AnimeMeshObj;
    public GameObject AnimeBoneObj;

    // Start is called before the first frame update
    void Start()
    {
        MyAnimator = gameObject.GetComponent<Animator>();
        AtkFlg = false;
        AtkAnimeFlg = false;
        RGameMSc = RunGameManagerScript.Instance;
    }

    /// <summary>
    /// Returns to running once a JUMP_END or TYAKUTI state on layer 0 reaches normalizedTime 1,
    /// meaning one full play.
    /// </summary>
    private void CheckAnimeEnd()
    {
        if (NowAnime == EN_PLAYER_ANIME.JUMP_END || NowAnime == EN_PLAYER_ANIME.TYAKUTI) {
            if (MyAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0) {
                RunAnimeStart();
            }
        }
    }

    /// <summary>
    /// Priority is die, then muteki starting, muteki ending, muteki held, and finally normal
    /// movement when not attacking. Example: the previous vspeed was 0.2 and this one is -0.1 while
    /// airborne and not attacking, so the apex branch records the current y through SetJumpMaxY and
    /// marks JUMP_FALL without calling SetAnimation, and the Animator keeps the current jump clip.
    /// </summary>
    public void UpdateAnimeData(bool jump,bool ground,float vspeed,bool muteki,bool die)
    {

        if (die) {
            if (!old_die) {
                DieAnimeStart();
            }
        } else if (muteki && !old_muteki) {
            HitAnimeStart();
        } else if (old_muteki && !muteki) {
            if (BackAnime == EN_PLAYER_ANIME.NON || BackAnime == EN_PLAYER_ANIME.RUN) {
                RunAnimeStart();
            } else if (BackAnime == EN_PLAYER_ANIME.JUMP_FALL) {
                if (vspeed < 0.0f && old_vspeed >=0.0f && !ground) {
                    Debug.Log("Fallのアニメーション");
                    StartAnimation(BackAnime);
                    PlayerSc.SetJumpMaxY(PlayerSc.gameObject.transform.position.y, false);
                } else {
                    RunAnimeStart();
                }
            } else if (jump && !old_jump) {
                JumpAnimeStart();
                Debug.Log("JumpAnimeStart");
            } else if (vspeed<0.0f && old_vspeed>=0.0f && !ground) {
                JumpFallAnimeStart();
                Debug.Log("JumpFallAnimeStart");
            } else if (!old_ground && ground) {
                JumpEndAnimeStart();
                Debug.Log("JumpEndAnimeStart");
            } else {
                StartAnimation(BackAnime);
            }
        } else if(muteki && old_muteki) {
            if (jump && !old_jump) {
                BackAnime = EN_PLAYER_ANIME.JUMP;
            } else if (vspeed < 0.0f && old_vspeed >= 0.0f && !ground) {
                BackAnime = EN_PLAYER_ANIME.JUMP_FALL;
            } else if (!old_ground && ground) {
                BackAnime = EN_PLAYER_ANIME.JUMP_END;
            }
        } else if (!AtkFlg) {
            if (jump && !old_jump) {
                JumpAnimeStart();
            } else if (vspeed < 0.0f && old_vspeed >= 0.0f && !ground) {
                PlayerSc.SetJumpMaxY(PlayerSc.gameObject.transform.position.y, false);
                BackAnime = EN_PLAYER_ANIME.JUMP_FALL;
                NowAnime = EN_PLAYER_ANIME.JUMP_FALL;
            } else if (!old_ground && ground) {
                JumpEndAnimeStart();
            }
        }

        // This must run after every branch, because each edge test compares against these values.
        old_jump = jump;
        old_ground = ground;
        old_vspeed = vspeed;
        old_muteki = muteki;
        old_die = die;

    }

    /// <summary>
    /// JUMP_FALL sets Status to JUMP and starts JumpStart at 0.99, near its end. JUMP_END and
    /// TYAKUTI restart their clips from 0. Other values only change the Status integer.
    /// </summary>
    private void SetAnimation(EN_PLAYER_ANIME ani)
    {
        if (NowAnime == EN_PLAYER_ANIME.DIE) { return; }
        NowAnime = ani;
        if (ani == EN_PLAYER_ANIME.JUMP_FALL)
        {
            MyAnimator.SetInteger("Status", (int)EN_PLAYER_ANIME.JUMP);
            MyAnimator.Play("JumpStart", 0, 0.99f);
        } else if(ani == EN_PLAYER_ANIME.JUMP_END) {
            MyAnimator.SetInteger("Status", (int)EN_PLAYER_ANIME.JUMP_END);
            MyAnimator.Play("JumpEnd", 0, 0.0f);
        } else if (ani == EN_PLAYER_ANIME.TYAKUTI) {
            MyAnimator.SetInteger("Status", (int)EN_PLAYER_ANIME.TYAKUTI);
            MyAnimator.Play("Tyakuti", 0, 0.0f);
        } else {
            MyAnimator.SetInteger("Status", (int)ani);
        }
    }


    /// <summary>
    /// Values without a branch here, such as NON or TYAKUTI, leave the animation unchanged.
    /// </summary>
    private void StartAnimation(EN_PLAYER_ANIME ac)
    {
        if(ac == EN_PLAYER_ANIME.RUN) {
            RunAnimeStart();
        } else if (ac == EN_PLAYER_ANIME.JUMP) {
            JumpAnimeStart();
        } else if (ac == EN_PLAYER_ANIME.DIE) {
            DieAnimeStart();
        } else if (ac == EN_PLAYER_ANIME.DAMAGE) {
            HitAnimeStart();
        } else if (ac == EN_PLAYER_ANIME.JUMP_FALL) {
            JumpFallAnimeStart();
        } else if (ac == EN_PLAYER_ANIME.JUMP_END) {
            JumpEndAnimeStart();
        }
    }


    public void RunAnimeStart()
    {
        SetAnimation(EN_PLAYER_ANIME.RUN);
        BackAnime = EN_PLAYER_ANIME.RUN;
        AtkAnimeFlg = false;
    }

    private void JumpAnimeStart()
    {
        AtkAnimeFlg = false;
        SetAnimation(EN_PLAYER_ANIME.JUMP);
        BackAnime=EN_PLAYER_ANIME.JUMP;
    }

    private void JumpFallAnimeStart()
    {
        SetAnimation(EN_PLAYER_ANIME.JUMP_FALL);
        BackAnime = EN_PLAYER_ANIME.JUMP_FALL;
        AtkAnimeFlg = false;
    }

    private void JumpEndAnimeStart()
    {

        // Hard landing if the recorded peak is more than 3 above the current y. Example: JumpMaxY
        // 5.0 landing at 1.5 gives 5.0 > 4.5, so TYAKUTI; landing at 2.5 gives 5.0 > 5.5 false, so
        // JUMP_END.
        if (PlayerSc.JumpMaxY> PlayerSc.gameObject.transform.position.y + 3.0f) {

            SetAnimation(EN_PLAYER_ANIME.TYAKUTI);
            BackAnime = EN_PLAYER_ANIME.TYAKUTI;
        } else {
            SetAnimation(EN_PLAYER_ANIME.JUMP_END);
            BackAnime = EN_PLAYER_ANIME.JUMP_END;
        }
        AtkAnimeFlg = false;
    }

    /// <summary>
    /// BackAnime is untouched, but NowAnime becomes DIE, so later SetAnimation calls do nothing.
    /// </summary>
    private void DieAnimeStart()
    {
        SetAnimation(EN_PLAYER_ANIME.DIE);
        AtkFlg = false;
        AtkAnimeFlg = false;
    }

    /// <summary>
    /// BackAnime NON means running resumes after muteki unless an edge during muteki records
    /// another state.
    /// </summary>
    private void HitAnimeStart()
    {
        SetAnimation(EN_PLAYER_ANIME.DAMAGE);
        BackAnime = EN_PLAYER_ANIME.NON;
        AtkFlg = false;
        AtkAnimeFlg = false;
    }


    /// <summary>
    /// Uses Play directly instead of SetAnimation so the Counter clip restarts from its first
    /// frame.
    /// </summary>
    public void CounterAtkAnimeStart()
    {
        if (old_die || old_muteki) { return; }
        if (NowAnime == EN_PLAYER_ANIME.DIE) { return; }
        NowAnime = EN_PLAYER_ANIME.COUNTER;
        MyAnimator.SetInteger("Status", (int)EN_PLAYER_ANIME.COUNTER);
        MyAnimator.Play("Counter", 0, 0.0f);
        BackAnime = EN_PLAYER_ANIME.NON;
        AtkFlg = true;
        AtkAnimeFlg = true;
    }

    public void Atk1AnimeStart()
    {
        if (old_die || old_muteki) { return; }
        if (NowAnime == EN_PLAYER_ANIME.DIE) { return; }
        NowAnime = EN_PLAYER_ANIME.ATK;
        MyAnimator.SetInteger("Status", (int)EN_PLAYER_ANIME.ATK);
        MyAnimator.Play("Atk", 0, 0.0f);
        BackAnime = EN_PLAYER_ANIME.NON;
        AtkFlg = true;
        AtkAnimeFlg = true;
    }

    /// <summary>
    /// Only changes the Status integer through SetAnimation and keeps the attack flags set by Atk1.
    /// </summary>
    public void Atk2AnimeStart()
    {
        if (old_die || old_muteki) { return; }
        SetAnimation(EN_PLAYER_ANIME.ATK2);
    }

    public void Atk3AnimeStart()
    {
        if (old_die || old_muteki) { return; }
        SetAnimation(EN_PLAYER_ANIME.ATK3);
    }

    private void Jump2AnimeEnd()
    {
        RunAnimeStart();
    }

    /// <summary>
    /// Clears the muteki animation flag on PlayerSc.
    /// </summary>
    private void DamageAnimeEnd()
    {
        PlayerSc.SetMutekiAnimeFlg(false);
    }

    /// <summary>
    /// If the manager allows a second attack it starts; otherwise the attack ends. In the air this
    /// switches to falling, while on the ground AtkAnimeFlg stays true so Atk1AnimeEnd later
    /// returns to running.
    /// </summary>
    private void Atk1NextCheck()
    {
        if (!AtkAnimeFlg){ return; }
        if (RunGameManagerScript.Instance.CheckNextAtk(1)) {
            Atk2AnimeStart();
        } else {
            AtkFlg = false;
            if (!old_ground)
            {
                JumpFallAnimeStart();
                AtkAnimeFlg = false;
            } else {
            }
        }
    }

    /// <summary>
    /// Does nothing if a NextCheck already switched to falling, since that cleared AtkAnimeFlg.
    /// </summary>
    private void Atk1AnimeEnd()
    {
        if (!AtkAnimeFlg) { return; }
        AtkAnimeFlg = false;
        RunAnimeStart();
    }

    private void Atk2NextCheck()
    {
        if (!AtkAnimeFlg) { return; }
        if (RunGameManagerScript.Instance.CheckNextAtk(2)) {
            Atk3AnimeStart();
        } else {
            AtkFlg = false;
            if (!old_ground)
            {
                JumpFallAnimeStart();
                AtkAnimeFlg = false;
            } else {
            }
        }
    }

    private void Atk2AnimeEnd()
    {
        if (!AtkAnimeFlg) { return; }
        AtkAnimeFlg = false;
        RunAnimeStart();
    }


    /// <summary>
    /// Third attack has no follow-up check and only ends the chain.
    /// </summary>
    private void Atk3NextCheck()
    {
        if (!AtkAnimeFlg) { return; }
        AtkFlg = false;
        if (!old_ground)
        {
            JumpFallAnimeStart();
            AtkAnimeFlg = false;
        }
    }

    private void Atk3AnimeEnd()
    {
        if (!AtkAnimeFlg) { return; }
        AtkAnimeFlg = false;
        RunAnimeStart();
    }


    /// <summary>
    /// Sets the Animator float parameter "Speed".
    /// </summary>
    public void SetAtkSpeed(float speed)
    {
        MyAnimator.SetFloat("Speed", speed);
    }

}
