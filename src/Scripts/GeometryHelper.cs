/*
 * Estimates a bounding radius for an object as the largest scaled mesh half-extent found on it or
 * any of its children, or 0 if it has no mesh filters.
 */
using UnityEngine;

public class GeometryHelper {
         public static float computeRadius (GameObject go)
         {
             Component[] Filters = go.GetComponentsInChildren (typeof(MeshFilter));
             float r = 0;
             foreach (Component f in Filters)
             {
                 
                 MeshFilter mf = f as MeshFilter;
                 

 				Vector3 max = mf.mesh.bounds.extents;
				max.x*=mf.transform.localScale.x;
				max.y*=mf.transform.localScale.y;
				max.z*=mf.transform.localScale.z;
				// Extents (1,2,0.5) with local scale (3,1,1) give 3; Abs drops the sign that a
				// negative scale would produce.
				r = Mathf.Max (r, Mathf.Abs	(max.x),Mathf.Abs (max.y),Mathf.Abs (max.z));
             }
             return r;
         }
     }
