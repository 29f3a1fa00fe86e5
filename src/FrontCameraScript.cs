/*
 * On each primary click or tap, moves the assigned particle effect to the pressed point in world
 * space and plays it. The Camera must be on the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class FrontCameraScript : MonoBehaviour
{
    public ParticleSystem tapEffect;
    private Camera _camera;

    void Awake()
    {
        _camera = this.GetComponent<Camera>();
    }

    void Update()
    {
        //ここを入れることで、前面カメラで押した場所から波紋がでる
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = _camera.ScreenToWorldPoint(Input.mousePosition + _camera.transform.forward * 10);
            // Whatever depth the conversion gives, the effect is placed at z = -4.
            pos.z = -4;
            tapEffect.transform.position = pos;
            tapEffect.Play();
        }
    }
}
