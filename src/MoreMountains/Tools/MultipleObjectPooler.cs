/*
 * The pool of ground pieces for the run. FillObjectPool makes copies of every StageDatas[i].GroundBase
 * prefab, named "<base>-<n>", registers each with the stage controller and sets GroundDataOKFlg when
 * the pool is ready. The pieces are moved, stopped and hidden together.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.InfiniteRunnerEngine;

namespace MoreMountains.Tools
{
    public class MultipleObjectPooler : MonoBehaviour
    {
        public static MultipleObjectPooler Instance;

        public int PoolSize = 2;                                // 地形ごとのコピー数
        [HideInInspector] public bool GroundDataOKFlg;

        protected List<GameObject> PooledObjects = new List<GameObject>();

        protected virtual void Awake()
        {
            Instance = this;
            GroundDataOKFlg = false;
        }

        public virtual void FillObjectPool(StageControllerScript stage)
        {
            GroundDataOKFlg = false;
            foreach (StageDataClass data in stage.StageDatas)
            {
                foreach (GameObject ground in data.GroundBase)
                {
                    for (int i = 0; i < PoolSize; i++)
                    {
                        GameObject go = Instantiate(ground, transform);
                        go.name = ground.name + "-" + i;
                        go.SetActive(false);
                        PooledObjects.Add(go);
                        stage.SetStageGround(go, ground.name);
                    }
                }
            }
            stage.MakeGoundObj();
            GroundDataOKFlg = true;
        }

        public virtual void SetAllPoolObjectActive(bool flg)
        {
            foreach (GameObject go in PooledObjects)
            {
                go.SetActive(flg);
            }
        }

        public virtual void AllPoolObject_NotActive()
        {
            SetAllPoolObjectActive(false);
        }

        public virtual void AllPoolObject_MoveStop()
        {
            foreach (GameObject go in PooledObjects)
            {
                MovingObject mo = go.GetComponent<MovingObject>();
                if (mo != null)
                {
                    mo.Speed = 0;
                }
            }
        }
    }
}
