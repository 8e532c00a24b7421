// Stand-in for Unity's Transform: hierarchy and world pose through the parents' position,
// rotation and (possibly negative) scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform tr_parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		// Direct child by name, inactive ones too.
		public Transform Find(string n)
		{
			// Unity's Find also accepts a path such as a/b that reaches grandchildren. Here the
			// whole string must equal one direct child's name.
			foreach (Transform t in children) if (t.gameObject.name == n) return t;
			return null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return tr_parent == null ? v : tr_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = tr_parent == null ? w : tr_parent.InverseTransformPoint(w);
			Vector3 v = Quaternion.Inverse(localRotation) * (q - localPosition);
			return new Vector3(f_div(v.x, localScale.x), f_div(v.y, localScale.y), f_div(v.z, localScale.z));
		}

		static float f_div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return tr_parent == null ? localPosition : tr_parent.TransformPoint(localPosition); }
			set { localPosition = tr_parent == null ? value : tr_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return tr_parent == null ? localRotation : tr_parent.rotation * localRotation; }
			set { localRotation = tr_parent == null ? value : Quaternion.Inverse(tr_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return tr_parent == null ? localScale : Vector3.Scale(tr_parent.lossyScale, localScale); } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return tr_parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (tr_parent != null) tr_parent.children.Remove(this);
				tr_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(f_div(s.x, ps.x), f_div(s.y, ps.y), f_div(s.z, ps.z));
			}
		}

		// Host helper: places a new object under a parent at a local pose.
		public void f_attach(Transform p) { tr_parent = p; p.children.Add(this); }
	}
}
