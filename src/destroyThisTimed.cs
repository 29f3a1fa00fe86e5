/*
 * Destroys its GameObject destroyTime seconds after Start runs.
 */
using UnityEngine;

public class destroyThisTimed : MonoBehaviour
{
    public float destroyTime;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, destroyTime);
    }
}
