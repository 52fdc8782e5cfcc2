/*
 * Draws the editor path gizmo: every descendant transform, in hierarchy order, becomes a waypoint
 * joined to the one before it by a line.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPathScript : MonoBehaviour {
	
	List<Transform> path;
	public Color rayColor = Color.white;
	
	void OnDrawGizmos(){
		
		Gizmos.color = rayColor;
		Transform[] pathTransforms = transform.GetComponentsInChildren<Transform>();
		path = new List<Transform>();
		
		foreach(Transform b in pathTransforms){
			if(b != transform){
				path.Add(b);
			}
		}
		
		for(int i=0;i<path.Count;i++){
			Vector3 cPos = path[i].position;
			// The first waypoint gets no sphere; it only starts the first segment.
			if(i>0){
				Vector3 pPos = path[i-1].position;
				
				
				Gizmos.DrawLine (pPos,cPos);
				Gizmos.DrawWireSphere(cPos, 0.3f);
				
			}
		}
	}
	
	
}
