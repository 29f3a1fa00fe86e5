/*
 * The pool of ground pieces for the run. FillObjectPool makes copies of every StageDatas[i].GroundBase
 * prefab, named "<base>-<n>", registers each with the stage controller and sets GroundDataOKFlg when
 * the pool is ready. The pieces are moved, stopped and hidden together.
 * While the run goes on, Update brings the next piece of the current stage in: a free copy is put
 * where the last piece's exit point (LinkedSpawnedObject.Out) will meet its entry point (In) once
 * that exit comes within SpawnLimitX, and GroundPatternScript.SetItem lays its items out.
 * The first piece follows the scene's BaseGroundObj.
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
        public float SpawnLimitX = 12f;                         // 次の地形を出す位置(画面右外)
        [HideInInspector] public bool GroundDataOKFlg;

        protected List<GameObject> PooledObjects = new List<GameObject>();
        protected GameObject LastGround;                        // 最後に出した地形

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

        // 走っている間、次の地形を右から出す
        protected virtual void Update()
        {
            RunGameManagerScript rgm = RunGameManagerScript.Instance;
            if (!GroundDataOKFlg || rgm == null || rgm.StageCtlSc == null) { return; }
            if (rgm.Status != EN_GAME_STATUS.RUN && rgm.Status != EN_GAME_STATUS.RUN_START && rgm.Status != EN_GAME_STATUS.RUN_END) { return; }

            if (LastGround == null || !LastGround.activeInHierarchy)
            {
                LastGround = rgm.BaseGroundObj;
            }
            if (LastGround == null || !LastGround.activeInHierarchy) { return; }

            LinkedSpawnedObject last = LastGround.GetComponent<LinkedSpawnedObject>();
            float exitX = LastGround.transform.position.x + last.Out.x;
            while (exitX < SpawnLimitX)
            {
                List<GameObject> free = rgm.StageCtlSc.StageDatas[rgm.AreaNaiStageNo].GroundObj.FindAll(g => !g.activeSelf);
                if (free.Count == 0) { return; }
                GameObject next = free[Random.Range(0, free.Count)];
                LinkedSpawnedObject link = next.GetComponent<LinkedSpawnedObject>();
                Vector3 pos = next.transform.position;
                pos.x = exitX - link.In.x;
                next.transform.position = pos;
                next.SetActive(true);

                GroundPatternScript pattern = next.GetComponent<GroundPatternScript>();
                if (pattern != null)
                {
                    pattern.SetItem();
                }
                LastGround = next;
                exitX = pos.x + link.Out.x;
            }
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
            LastGround = null;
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
