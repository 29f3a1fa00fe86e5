/*
 * Scrolls this renderer's main texture sideways each frame while CheckHaikeiMove allows it and
 * ParallaxSpeed is positive, at a rate scaled by the LevelManager speed.
 */
using UnityEngine;
using MoreMountains.InfiniteRunnerEngine; // スピードを取得するため

public class Background : MonoBehaviour {

    private Vector2 TempVec2;
    public float ParallaxSpeed = 0.1f;

	// Use this for initialization
	void Start ()
    {
        TempVec2 = new Vector2(0.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(!RunGameManagerScript.Instance.CheckHaikeiMove())
        {
            return;
        }

        if (ParallaxSpeed <= 0.0f)
        {
            return;
        }

        //LevelManagerが取れない場合は10で処理。
        float SpeedF;
        if (LevelManager.Instance != null)
        {
            // 基準の速さ（ParallaxSpeed）に対して、実際の移動速度LevelManager.Speedを割合でザラを少なめに。
            SpeedF = ParallaxSpeed * LevelManager.Instance.Speed;
        }
        else
        {
            SpeedF = ParallaxSpeed * 10.0f;
        }
        // Example: ParallaxSpeed 0.1 at speed 10 gives 1/30, so the offset moves about 0.033 per
        // second; Mathf.Repeat keeps it between 0 and 1.
        SpeedF = SpeedF / 30.0f; 
        var wrappedValue = Mathf.Repeat(TempVec2.x + Time.deltaTime * SpeedF, 1f);

        TempVec2.x = wrappedValue;
        // sharedMaterial is changed, so every renderer sharing that material scrolls with it.
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", TempVec2);
    }
}
