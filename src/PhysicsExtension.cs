/*
 * Finds colliders that overlap an oriented box, given as an axis-aligned Bounds plus a rotation
 * about its center. First it gathers candidates with a sphere cast, then it keeps each one that
 * passes one of two point-containment tests.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class PhysicsExtension 
{	

	static Func<Bounds, Vector3[]> boa;
	/// <summary>
	/// overlap the box.
	/// </summary>
	/// <returns>
	/// The box.
	/// </returns>
	/// <param name='bounds'>
	/// Bounds.
	/// </param>
	/// <param name='rotation'>
	/// Rotation.
	/// </param>
	/// <param name='layerMask'>
	/// Layer mask.
	/// __Layer
	/// </param>
	public static Collider[] OverlapBox( Bounds bounds , Quaternion rotation , int layerMask = ~0 ) 
	{
		//step 1. Use Sphere Collider to detect the target collider candidates.
		float radius = bounds.extents.magnitude;
		
		// The radius is half the box diagonal, so the sphere encloses the box under any rotation;
		// extents (1,2,2) give radius 3.
		var overlapdSpheres = Physics.OverlapSphere(bounds.center, radius , layerMask);
        
		//setp 2. Use OBB to detect the collider with accurate result.

		Vector3[] boundPoints = new Vector3[]
		{
			bounds.center + rotation * new Vector3( -bounds.extents.x , bounds.extents.y , -bounds.extents.z ),
			bounds.center + rotation * new Vector3( -bounds.extents.x , bounds.extents.y ,  bounds.extents.z ),
			bounds.center + rotation * new Vector3(  bounds.extents.x , bounds.extents.y , -bounds.extents.z ),
			bounds.center + rotation * new Vector3(  bounds.extents.x , bounds.extents.y ,  bounds.extents.z ),
			bounds.center + rotation * new Vector3( -bounds.extents.x , -bounds.extents.y , -bounds.extents.z ),
			bounds.center + rotation * new Vector3( -bounds.extents.x , -bounds.extents.y ,  bounds.extents.z ),
			bounds.center + rotation * new Vector3(  bounds.extents.x , -bounds.extents.y , -bounds.extents.z ),
			bounds.center + rotation * new Vector3(  bounds.extents.x , -bounds.extents.y ,  bounds.extents.z ),
			bounds.center,
		};

		// Moves each point relative to the query box center, rotates it by the inverse of br, and
		// tests it against b. This places the point in b's unrotated frame. Example: with br = 90°
		// about y, a point at center + (2,0,0) maps to center + (0,0,2), which extents (1,1,3)
		// contain.
		Func<Bounds, Quaternion, Vector3[], bool> CheckBounds = (Bounds b , Quaternion br , Vector3[] points) =>
		{
			Quaternion revertRotation = Quaternion.Inverse(br);
			foreach(Vector3 p in points)
			{
				Vector3 relativtePosition = p - bounds.center;
				relativtePosition = revertRotation * relativtePosition;
				Vector3 adjustedPosition = bounds.center + relativtePosition;
				if( b.Contains(adjustedPosition))
				{
					return true;
				}
			}
			return false;
		};

		// Returns the eight corners plus the center of an axis-aligned bounds.
		Func<Bounds, Vector3[]> GetBoundsPoints = (Bounds b) => 
		{
			Vector3[] bpoints = new Vector3[]
			{
				b.center + new Vector3( -b.extents.x , b.extents.y , -b.extents.z ),
				b.center + new Vector3( -b.extents.x , b.extents.y ,  b.extents.z ),
				b.center + new Vector3(  b.extents.x , b.extents.y , -b.extents.z ),
				b.center + new Vector3(  b.extents.x , b.extents.y ,  b.extents.z ),
				b.center + new Vector3( -b.extents.x , -b.extents.y , -b.extents.z ),
				b.center + new Vector3( -b.extents.x , -b.extents.y ,  b.extents.z ),
				b.center + new Vector3(  b.extents.x , -b.extents.y , -b.extents.z ),
				b.center + new Vector3(  b.extents.x , -b.extents.y ,  b.extents.z ),
				b.center
			};
			return bpoints;
		};

		List<Collider> result = new List<Collider>();
		
		// A candidate is kept only if one sampled point lies inside the other shape. The first
		// test checks the candidate's world AABB corners and center against the rotated query box.
		// The second checks the query's rotated corners and center against the candidate's AABB.
		foreach( Collider curSphere in overlapdSpheres) {
			if (CheckBounds( bounds , rotation , GetBoundsPoints(curSphere.bounds ) ))
			{
				result.Add(curSphere);
			}
			else if( CheckBounds( curSphere.bounds  , Quaternion.identity, boundPoints ) )
			{
				result.Add(curSphere);
			}
	   }
		return result.ToArray();
	}
}
