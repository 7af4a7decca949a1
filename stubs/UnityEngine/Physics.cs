// Stand-in for the Unity engine's physics components: sphere colliders that EngineLoop checks for
// contacts. No forces and no real physics.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(GameObject i_Other)
        {
            gameObject = i_Other;
        }

        public GameObject gameObject { get; private set; }
    }
}
