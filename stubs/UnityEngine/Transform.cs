// Stand-in for the engine's Transform and RectTransform: a parent/child hierarchy with local
// position, rotation and scale. A RectTransform's anchored position is its local x and y, and its
// rect is centred on it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }

        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => parentT == null ? _localPosition : parentT.TransformPoint(_localPosition);
            set => _localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? _localRotation : parentT.rotation * _localRotation;
            set => _localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// Multiplies scales axis by axis and ignores parent rotation, whereas Unity derives
        /// lossyScale from the full world matrix, so the two differ under a rotated parent with
        /// unequal scale.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? _localScale : Vector3.Scale(parentT.lossyScale, _localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public int childCount => children.Count;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(q.x / _localScale.x, q.y / _localScale.y, q.z / _localScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentT) return;
            bool was = go.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentT != null) parentT.children.Remove(this);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                _localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            Scene.ActiveChanged(go, was);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }

        public Rect rect => new Rect(-_sizeDelta.x / 2, -_sizeDelta.y / 2, _sizeDelta.x, _sizeDelta.y);
    }
}
