/*
 * Moves a shot to the right after SetPlayerTamaData configures it, and deactivates it at x >= 10
 * or on a stage change. OnEnable clears the flags so a reactivated object stays still until
 * configured again.
 */
using UnityEngine;

public class PlayerTamaScript : MonoBehaviour
{
    public float Speed = 2f;

    Vector3 Speed_vec;
    bool MoveFlg;
    bool HitFlg;
    double Damage;
    int Da_Keisuu;

    void Awake()
    {
        HitFlg = false;
        MoveFlg = false;
    }

    void OnEnable()
    {
        HitFlg = false;
        MoveFlg = false;
    }

    /// <summary>
    /// Detaches from its parent so the shot moves in world space, independent of what spawned it.
    /// </summary>
    public void SetPlayerTamaData(double da,int keisuu)
    {
        Damage = da;
        Da_Keisuu = keisuu;
        if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.RUN) {
            float x = 0f;
            float y = 0f;

            Speed_vec = Vector3.right;

            transform.parent = null;
            MoveFlg = true;

        } else {
            transform.parent = null;
            Speed_vec = Vector3.right;
            MoveFlg = true;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if(RunGameManagerScript.Instance!=null)
        {
            if(RunGameManagerScript.Instance.Status== EN_GAME_STATUS.STAGE_CHANGE)
            {
                this.gameObject.SetActive(false);
            }

        }

        if (this.transform.position.x >= 10 ) {
            gameObject.SetActive(false);
        }

    }

    void FixedUpdate()
    {
        if (MoveFlg) {
            // Moves Speed units per second along +x; with the default 2 this is 2 units per
            // second.
            transform.position += (Speed_vec) * Speed * Time.deltaTime;
        }
    }
}
