/*
 * Pooled block that waits until a downward line of length RaySize hits MaskLayer, then enables
 * MovingObject so it scrolls. It returns to the pool on STAGE_CHANGE_INIT or past x −12, and
 * whenever it is disabled it is moved to TaikiPos.
 */
using UnityEngine;
using MoreMountains.InfiniteRunnerEngine;
public class TekiBlockScript : MonoBehaviour
{
    bool FirstGroundFlg;
    public LayerMask MaskLayer;

    MovingObject MyMovingObj;

    Vector3 TaikiPos = new Vector3(20, 0, -12);

    public float RaySize = 1.2f;

    // Start is called before the first frame update
    void Start()
    {
        MyMovingObj = gameObject.GetComponent<MovingObject>();

        FirstGroundFlg = false;

        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Re-arms the ground check on each reuse.
        FirstGroundFlg = false;
    }

    private void OnDisable()
    {
        gameObject.transform.position = TaikiPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (FirstGroundFlg == false)
        {
            // Casts from the block's position RaySize units along its own down axis; the first hit
            // starts the scrolling.
            bool GroundFlg = Physics2D.Linecast(
                transform.position, //ブロック位置
                transform.position - transform.up * RaySize,
                MaskLayer);

            if (GroundFlg)
            {
                MyMovingObj.enabled = true;
                FirstGroundFlg = true;
            }
        }

        if (RunGameManagerScript.Instance != null)
        {
            if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.STAGE_CHANGE_INIT)
            {
                gameObject.SetActive(false);
            }
        }

        if (gameObject.transform.position.x < -12.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
