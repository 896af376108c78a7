/*
 * Draws a jittering lightning bolt with a LineRenderer from this object to `target`. Start sizes
 * the renderer and the `pos` buffer to `length` vertices, and hides it unless `dontDisableOnStart`
 * is set. While active and a target exists, each Update aims the object at the target and rebuilds
 * the bolt.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Lightning : MonoBehaviour
{
		public Transform target;
		public float boltWidth = 1;
		public float noise = 30f;
		public int maxLength = 80;
		public Color color = Color.blue;
		public LineRenderer lineRenderer;
		public int length;
		public Vector3[] pos;
		public Transform thisTransform;
		public float dist;
		public bool lightningActive;
		public bool dontDisableOnStart;
		public bool setWorld;
		public bool targetPlayer;

		public virtual void  Start()
		{
				thisTransform = (Transform)GetComponent(typeof(Transform));
				lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
				lineRenderer.SetWidth(boltWidth, boltWidth);
				lineRenderer.SetVertexCount(length);
				// `pos` and the renderer's vertex count must both equal `length`; UpdateLength
				// restores this after `length` changes.
				pos = new Vector3[length];
				if (targetPlayer)
						target = GameObject.Find("Player").transform;
				if (!dontDisableOnStart)
						lineRenderer.enabled = false;
		}

		public virtual void  Update()
		{
				if (lightningActive && target)
						RenderLightning();
		}

		public virtual void  RenderLightning()
		{
				if (target)
						thisTransform.LookAt(target);
				dist = Vector3.Distance(target.position, thisTransform.position);
				// Vertices are spaced evenly along the distance. For example, dist 10 with length
				// 5 gives segment 2, so z is 0, 2, 4, 6, and the last vertex is pinned to 10.
				float segment = dist / length;
				lineRenderer.SetColors(color, color);

				for (int i = 0; i < length; ++i) {
						// Sideways jitter is scaled by frame time, so the same `noise` gives
						// smaller offsets at higher frame rates.
						var offset = new Vector3(UnityEngine.Random.Range(-noise, noise) * Time.deltaTime, UnityEngine.Random.Range(-noise, noise) * Time.deltaTime, segment * i);
						pos[i] = offset;
						// The ends are pinned before SetPosition, so the bolt starts at this
						// object and ends exactly on the target.
						pos[0] = Vector3.zero;
						pos[length - 1] = new Vector3(0, 0, dist);
						lineRenderer.SetWidth(boltWidth, boltWidth);
						// With `setWorld`, local points are converted to world space; otherwise
						// the points are passed through unchanged.
						if (setWorld)
								lineRenderer.SetPosition(i, thisTransform.TransformPoint(pos[i]));
						else
								lineRenderer.SetPosition(i, pos[i]);
				}
		}

		public virtual void  UpdateLength()
		{
				pos = new Vector3[length];
				lineRenderer.SetVertexCount(length);
		}

		/// <summary>
		/// Shows or hides the renderer and turns rendering on or off together; ShotLight does the
		/// same.
		/// </summary>
		public virtual void  SetActive(bool param)
		{
				lineRenderer.enabled = param;
				lightningActive = param;
		}

		public virtual void  ShotLight(bool param)
		{
				lineRenderer.enabled = param;
				lightningActive = param;
		}

		public virtual void  SetTarget(Transform newTarget)
		{
				target = newTarget;
		}

		public virtual void  Main()
		{
		}
}
