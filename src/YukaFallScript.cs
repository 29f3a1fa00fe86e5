/*
 * Drops a floor piece once a Player-tagged object touches it at or above its height; ResetYuka
 * returns it to its starting local position and makes it kinematic again.
 */
using UnityEngine;

public class YukaFallScript : MonoBehaviour
{
    private Vector3 InitPos;        //初期位置保持

    private bool FallFlg;           //落下起動スイッチ

    // Start is called before the first frame update
    void Start()
    {
        //初期位置保持
        InitPos = gameObject.transform.localPosition;

        FallFlg = false;
    }

    public void ResetYuka()
    {
        //初期位置に戻して、物理挙動をストップ
        gameObject.transform.localPosition = InitPos;
        gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

        FallFlg = false;
    }

    //ユカ接触キャラクターの落下確認処理
    private void OnCollisionStay2D(Collision2D collision)
    {
        //FallFlgがNoのキャラクターと、FallFlgがNoで接触していた場合
        if (!FallFlg && collision.gameObject.tag == "Player")
        {
            //衝突判定
            if (collision.transform.position.y >= gameObject.transform.position.y)
            {
                //物理的な判定を復活させて、重力を受けるように
                gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                // Clearing isKinematic lets gravity act on the piece, and FallFlg stops the
                // contact from triggering again until ResetYuka.
                FallFlg = true;
            }
        }
    }

}
