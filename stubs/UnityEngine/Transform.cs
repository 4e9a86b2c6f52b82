// Stand-in for the engine (UnityEngine): the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
			}
			gameObject.AwakeTree();
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}
	}
}
