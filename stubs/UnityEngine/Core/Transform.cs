// Stand-in for the Unity engine's Transform: plain positions and scales, no rotation maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// Local position and scale under a parent; world position = parent position + parent
	/// lossyScale ⊙ localPosition. Rotations are only stored.
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		/// Stored only (no rotation maths).
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public Vector3 position
		{
			get
			{
				if (parentT == null)
					return localPosition;
				return parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
			}
			set
			{
				localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
			}
		}

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
				throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
			return children[index];
		}

		public void SetAsLastSibling()
		{
			if (parentT != null && parentT.children.Remove(this))
				parentT.children.Add(this);
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		/// With worldPositionStays the world position and scale are kept; else the local values.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (destroyed || (p != null && p.destroyed) || p == parentT)
				return;
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this)
					return; // not under itself
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				localScale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
			}
			World.Sync(gameObject);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
