/*
 * Stand-in for Unity's Transform and RectTransform: parent and children, local and world position,
 * rotation and scale, Translate, Rotate, LookAt and forward; RectTransformUtility.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _pai;
        [NonSerialized] internal List<Transform> _filhos = new List<Transform>();
        private Vector3 _posLocal;
        private Quaternion _rotLocal = Quaternion.identity;
        private Vector3 _escLocal = Vector3.one;

        public Vector3 localPosition { get => _posLocal; set => _posLocal = value; }
        public Quaternion localRotation { get => _rotLocal; set => _rotLocal = value; }
        public Vector3 localScale { get => _escLocal; set => _escLocal = value; }
        public Vector3 lossyScale => _pai == null ? _escLocal : Vector3.Scale(_pai.lossyScale, _escLocal);

        public Vector3 position
        {
            get => _pai == null ? _posLocal : _pai.position + _pai.rotation * Vector3.Scale(_pai.lossyScale, _posLocal);
            set
            {
                if (_pai == null) { _posLocal = value; return; }
                Vector3 local = Quaternion.Inverse(_pai.rotation) * (value - _pai.position), esc = _pai.lossyScale;
                _posLocal = new Vector3(Dividir(local.x, esc.x), Dividir(local.y, esc.y), Dividir(local.z, esc.z));
            }
        }

        private static float Dividir(float a, float b) => Math.Abs(b) < 1e-8f ? 0 : a / b;

        public Quaternion rotation
        {
            get => _pai == null ? _rotLocal : _pai.rotation * _rotLocal;
            set => _rotLocal = _pai == null ? value : Quaternion.Inverse(_pai.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent { get => _pai; set => SetParent(value, true); }
        public Transform root => _pai == null ? this : _pai.root;
        public int childCount => _filhos.Count;
        public Transform GetChild(int index) => _filhos[index];

        public void SetParent(Transform pai, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _pai?._filhos.Remove(this);
            _pai = pai;
            pai?._filhos.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Motor.Acordar(gameObject);
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self)
                _rotLocal = _rotLocal * q;
            else
                rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition - position != Vector3.zero)
                rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here it is simply the local x and y, while Unity measures anchoredPosition from the
        /// anchors' reference point rather than from the parent's origin.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a renderer the screen and the canvas share their units, so the local point is
        /// the screen point less the rectangle's position.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera and the rectangle's rotation and scale are ignored, and the result is
            // always true; Unity projects the point through the camera and returns false when it
            // misses the rectangle's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
