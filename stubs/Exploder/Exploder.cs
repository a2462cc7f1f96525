// Stand-in for the bought Exploder mesh-cutting asset: no mesh is cut; each object marked Explodable
// within the exploder's radius is turned off and a line tells of the shatter.
using System;
using UnityEngine;

namespace Exploder {
	public class Explodable : MonoBehaviour {
	}

	public class ExploderObject : MonoBehaviour {
		public static ExploderObject instance;
		public float Force = 30f;
		public float Radius = 10f;

		void Awake() {
			instance = this;
		}

		public void Explode(Action callback) {
			foreach (Explodable e in UnityEngine.Object.FindObjectsOfType<Explodable>()) {
				if (e.gameObject.activeInHierarchy && Vector3.Distance(ExploderUtils.GetCentroid(e.gameObject), transform.position) <= Radius) {
					e.gameObject.SetActive(false);
					Console.WriteLine("  shatter " + e.name + " with force " + Force);
				}
			}
			if (callback != null) {
				callback();
			}
		}
	}

	public static class ExploderUtils {
		public static void SetActive(GameObject obj, bool active) {
			obj.SetActive(active);
		}

		// The mean of the object's collider centres, or its position when it has none.
		public static Vector3 GetCentroid(GameObject obj) {
			Collider[] colliders = obj.GetComponentsInChildren<Collider>();
			if (colliders.Length == 0) {
				return obj.transform.position;
			}
			Vector3 sum = Vector3.zero;
			foreach (Collider c in colliders) {
				sum += c.worldCenter;
			}
			return sum / colliders.Length;
		}
	}
}
