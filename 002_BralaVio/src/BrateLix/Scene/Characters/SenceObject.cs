/*
 * Base for scene objects that carry an integer Id. Destroy routes through OnDestroy, which hands
 * the GameObject to ResourcesManager for removal, so subclasses can extend cleanup by overriding
 * either method.
 */
using BrateLix.Resources;
using BrateLix.Scene.Common;

namespace BrateLix.Scene.Characters
{
    public abstract class SenceObject:GameBehaviour
    {
        protected int _id;
        public int Id {
            get { return _id; }
            set { _id = value; }
        }
        public virtual string Name{ get; set; }
        public UnityEngine.Renderer SkinRenderer  { get; set; }
        protected MovementState State { get; private set; }

        protected MovementDirection Direction { get; private set; }

        public virtual void Destroy()
        {
            OnDestroy();
        }
        protected virtual void OnDestroy()
        {
            ResourcesManager.Instance.DestoryGameObject(gameObject);
        }
    }
}
