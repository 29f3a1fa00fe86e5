/*
 * Controls the layered scrolling background. It pauses and resumes every Background layer by
 * rewriting its ParallaxSpeed and swaps layer materials by index. It keeps at most one spawned
 * background particle object, destroying the old one before each new set.
 */
using UnityEngine;

//背景スクロール

public class BGImageManagerScript : MonoBehaviour
{
    public Background[] Backgrounds;
    public float[] ParallaxSpeed;
    public MeshRenderer[] BGMeshRenderer;
    
    //背景パーティクル
    private GameObject BackParticleObj; // 背景用パーティクル


    void Awake()
    {
        BackParticleObj = null;
    }

    public void StopBackGround()
    {
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            Backgrounds[i].ParallaxSpeed = 0;
        }
    }

    public void StartBackGround()
    {
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            // ParallaxSpeed is read in step with Backgrounds, so it needs at least as many
            // entries; a stored 0 leaves that layer still.
            Backgrounds[i].ParallaxSpeed = ParallaxSpeed[i];
        }
    }

    //背景のマテリアルをセット 0:遠景 1:中景 2:前景
    public void SetBackGround(int no, Material mat)
    {
        BGMeshRenderer[no].material = mat;
    }

    //背景パーティクルをセット nullで解除
    public void SetBackParticle(GameObject go)
    {
        // 既にあるなら削除
        if (BackParticleObj != null)
        {
            Destroy(BackParticleObj);
        }
        
        // パーティクルをセット
        if (go != null)
            BackParticleObj = Instantiate(go, Vector3.zero, Quaternion.identity);
        else
            BackParticleObj = null;
    }
}
