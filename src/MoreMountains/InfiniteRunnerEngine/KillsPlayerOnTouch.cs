/*
 * A contact object (layer 25) that kills the playable character when it touches it, unless the
 * character is invincible. A successful counter attack removes it with CounterDestroy.
 */
using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
    public class KillsPlayerOnTouch : MonoBehaviour
    {
        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.gameObject.CompareTag("Player")) { return; }

            Jumper charac = other.transform.parent.gameObject.GetComponent<Jumper>();
            if (charac == null) { return; }
            if (!charac.GetMutekiFlg())
            {
                RunGameManagerScript.Instance.KillCharacter(charac);
            }
        }

        // カウンターで消す
        public void CounterDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
