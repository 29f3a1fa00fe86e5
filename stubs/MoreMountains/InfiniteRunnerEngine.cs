// Stand-in for the Infinite Runner Engine classes src uses but does not hold (LevelManager, MovingObject, PickableObject, MoreMountains.Tools).
using System.Collections;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InfiniteRunnerEngine
{
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager Instance { get; private set; }
        public float Speed = 10f;
        public Bounds RecycleBounds = new Bounds(Vector3.zero, new Vector3(30f, 30f, 100f));
        public Bounds DeathBounds = new Bounds(Vector3.zero, new Vector3(18f, 14f, 100f));

        protected virtual void Awake() => Instance = this;

        // Out of the death bounds: the two no longer overlap on the screen plane.
        public virtual bool CheckDeathCondition(Bounds objectBounds) =>
            !(objectBounds.min.x <= DeathBounds.max.x && objectBounds.max.x >= DeathBounds.min.x &&
              objectBounds.min.y <= DeathBounds.max.y && objectBounds.max.y >= DeathBounds.min.y);

        public virtual bool CheckRecycleCondition(Bounds objectBounds, float destroyDistanceBehindBounds) =>
            objectBounds.max.x + destroyDistanceBehindBounds < RecycleBounds.min.x;

        public virtual void TemporarilyMultiplySpeed(float factor, float duration) => StartCoroutine(MultiplySpeed(factor, duration));
        IEnumerator MultiplySpeed(float factor, float duration)
        {
            float saved = Speed;
            Speed *= factor;
            yield return new WaitForSeconds(duration);
            Speed = saved;
        }
    }

    // Moves each frame along Direction at Speed tenths of the level's speed (Speed 10 keeps pace with
    // the level); enabling it again restores the speed last given to SetInitialSpeed.
    public class MovingObject : MonoBehaviour
    {
        public float Speed;
        public Vector3 Direction = Vector3.left;
        protected float _initialSpeed;

        protected virtual void Awake() => _initialSpeed = Speed;
        protected virtual void OnEnable() => Speed = _initialSpeed;
        protected virtual void Update()
        {
            float level = LevelManager.Instance != null ? LevelManager.Instance.Speed : 1f;
            transform.Translate(Direction * (Speed / 10f) * level * Time.deltaTime, Space.World);
        }
        public virtual void SetInitialSpeed(float speed) => _initialSpeed = speed;
    }

    // Picked when a collider tagged Player touches it: ObjectPicked, then it leaves (back to its pool).
    public class PickableObject : MonoBehaviour
    {
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (!collider.CompareTag("Player")) return;
            ObjectPicked();
            var poolable = GetComponent<PoolableObject>();
            if (poolable != null) poolable.Destroy(); else gameObject.SetActive(false);
        }
        protected virtual void ObjectPicked() { }
    }
}

namespace MoreMountains.Tools
{
    public class ObjectBounds : MonoBehaviour
    {
        public virtual Bounds GetBounds()
        {
            var c = GetComponent<Collider2D>();
            if (c != null) return c.bounds;
            var r = GetComponent<Renderer>();
            if (r != null) return r.bounds;
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    public class PoolableObject : ObjectBounds
    {
        public virtual void Destroy() => gameObject.SetActive(false);
    }

    public class RigidbodyInterface : MonoBehaviour
    {
        Rigidbody2D Body => GetComponent<Rigidbody2D>();
        public bool Is2D => Body != null;
        public bool Is3D => false;   // the stand-in has no 3D physics
        public Vector3 Velocity
        {
            get => Body.velocity;
            set => Body.velocity = value;
        }
        public virtual void AddForce(Vector3 force) => Body.AddForce(force, ForceMode2D.Impulse);
    }

    public static class MMDebug
    {
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug = false, Color color = default, bool drawGizmo = false) =>
            Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
        public static RaycastHit Raycast3D(Vector3 rayOriginPoint, Vector3 rayDirection, float rayDistance, LayerMask mask, bool debug = false, Color color = default, bool drawGizmo = false) =>
            new RaycastHit();   // no 3D colliders exist here, so nothing is hit
    }
}
