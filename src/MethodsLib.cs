/*
 * Static helper that picks the nearest object from a list within a distance limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class MethodsLib{

	public static GameObject FindMinDistance(GameObject This, List<GameObject> listTargets, float distanceFloor){
		float minDistance = Mathf.Infinity;
		GameObject searchEnemy = null;
		if (listTargets.Count > 0) {
			foreach (GameObject enemy in listTargets) {
				if (enemy != null) {
					Vector3 distanceToTarget = This.transform.position - enemy.transform.position;
					float distance = distanceToTarget.magnitude;
					// The minimum of the three equals distance only when the target is no farther
					// than distanceFloor and the best so far; with a floor of 24, targets at 30
					// and 10 give the one at 10, null entries are skipped, and if none qualify the
					// result is null.
					if (Mathf.Min (distance, distanceFloor, minDistance) == distance) {
						minDistance = distance;
						searchEnemy = enemy;
					}
				}
			}
		}
		return searchEnemy;
	}

}
