// Stand-in for Unity's Transform/RectTransform: a flat hierarchy where positions add up the parents' local positions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable<Transform>
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		/// <summary>
		/// World position here just adds up the parents' local positions, ignoring their rotation
		/// and scale, and rotation is the local one; Unity composes both through every parent.
		/// </summary>
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentT != null) parentT.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentT = newParent;
			if (newParent != null) newParent.children.Add(this);
			else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
		}

		// 子を名前（A/B のパスも可）で探す
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public IEnumerator<Transform> GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class RectTransform : Transform { }
}
