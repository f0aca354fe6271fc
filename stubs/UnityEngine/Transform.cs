// Stand-in for the Unity engine (UnityEngine): Transform, with Unity's left-handed, y-up axes (forward +z,
// right +x). Scale is kept but not applied to children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Transform parent => parentTransform;

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);
		public Vector3 right => rotation * new Vector3(1f, 0f, 0f);

		// keeps the world position and rotation, as Unity does by default
		public void SetParent (Transform newParent) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			return Quaternion.Inverse(rotation) * (point - position);
		}

		// turns forward to the point, keeping world up
		public void LookAt (Vector3 point) {
			Vector3 dir = point - position;
			double pitch = -Math.Asin(dir.y / dir.magnitude), yaw = Math.Atan2(dir.x, dir.z);
			rotation = Quaternion.Euler((float)(pitch * 180.0 / Math.PI), (float)(yaw * 180.0 / Math.PI), 0f);
		}

		public Transform FindChild (string name) {
			return children.Find(child => child.name == name);
		}

		public IEnumerator GetEnumerator () {
			return children.GetEnumerator();
		}
	}
}
