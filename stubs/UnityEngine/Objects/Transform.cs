// Stand-in for the Unity engine (UnityEngine): Transform, the hierarchy and local/world maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal virtual Vector3 GetLocalPosition() => lp;
        internal virtual void SetLocalPosition(Vector3 v) => lp = v;

        public Vector3 localPosition { get => GetLocalPosition(); set => SetLocalPosition(value); }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => TransformPoint(Vector3.zero);
            set => localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentT != null ? parentT.rotation * lr : lr;
            set => lr = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This multiplies the scales axis by axis and ignores rotation, whereas Unity derives
        /// lossyScale from the world matrix, so the two differ under a rotated parent that is not
        /// scaled uniformly.
        /// </summary>
        public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, ls) : ls;

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + lr * Vector3.Scale(ls, p);
            return parentT != null ? parentT.TransformPoint(q) : q;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = (parentT != null ? parentT.InverseTransformPoint(p) : p) - localPosition;
            return Divide(Quaternion.Inverse(lr) * q, ls);
        }

        public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);

        static Vector3 Divide(Vector3 a, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT != null ? parentT.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Siblings().IndexOf(gameObject);
        public void SetAsLastSibling() => MoveSibling(int.MaxValue);
        public void SetAsFirstSibling() => MoveSibling(0);
        public void SetSiblingIndex(int index) => MoveSibling(index);

        List<GameObject> Siblings() => gameObject.sceneData?.roots ?? new List<GameObject>();

        void MoveSibling(int index)
        {
            if (parentT != null) Move(parentT.children, this, index);
            else if (gameObject.sceneData != null) Move(gameObject.sceneData.roots, gameObject, index);
        }

        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(System.Math.Min(index, list.Count), item);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>Moves by the offset along the object's own axes (Space.Self), in world units.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        /// <summary>Re-parents; activation follows the new parent (OnEnable/OnDisable as needed).</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (var t = p; t != null; t = t.parentT)
                if (t == this) { Debug.LogError("SetParent: a transform can't be its own ancestor"); return; }
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var scene = root.gameObject.sceneData;
            if (parentT != null) parentT.children.Remove(this);
            else go.MoveToScene(null);
            parentT = p;
            if (p != null) p.children.Add(this);
            else go.MoveToScene(scene ?? (EngineLoop.assetDepth == 0 ? SceneManagement.SceneManager.NewObjectScene() : null));
            if (worldPositionStays)
            {
                rotation = rot;
                localScale = p != null ? Divide(scale, p.lossyScale) : scale;
                position = pos;
            }
            bool now = go.activeInHierarchy;
            if (was && !now) EngineLoop.Deactivate(go);
            else if (!was && now) EngineLoop.Activate(go);
        }

        /// <summary>A child by name, or a path of names ("A/B/C") below this transform; inactive ones too.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        internal IEnumerable<Transform> SelfAndDescendants(bool includeInactive = true)
        {
            if (!includeInactive && !gameObject.ActiveChain) yield break;
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.SelfAndDescendants(includeInactive)) yield return d;
        }

        /// <summary>Takes t's local state (a RectTransform's anchored layout too) as it is, whatever the parents.</summary>
        internal virtual void CopyFrom(Transform t)
        {
            lr = t.lr;
            ls = t.ls;
            lp = t.lp;
        }
    }
}
