using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Smoke line of up to numberOfPoints points. Point 0 stays on the transform and the others drift
/// along their own directions. Each tick, every point moves one slot back.
/// </summary>
[Serializable]
[RequireComponent(typeof(LineRenderer))]
public class SmokeEffect : MonoBehaviour
{
	private LineRenderer line;
	private Transform tr;
	private Vector3[] positions;
	private Vector3[] directions;
	private int i;
	private float timeSinceUpdate;
	private Material lineMaterial;
	private float lineSegment;

	private int currentNumberOfPoints = 2;
	private bool allPointsAdded = false;

	//--Settings---
	//number of smoke points allowed
	public int numberOfPoints = 10;
	//delay before new smoke point is added
	public float updateSpeed = 0.25f;
	//controls how fast the smoke rises
	public float riseSpeed = 0.25f;	
	//controls smoke spread
	public float spread = 0.2f;
	//controls the color over an individual smoke trial
	public Color colorStart = Color.red, colorEnd = Color.yellow;
	// controls how fast the smoke turns color
	public float duration = 0.5f;

	public float lerp;
	public bool smokeActive = false;

	private Vector3 tempVec;

	public virtual void Start()
	{
		tr = transform;
		line = GetComponent(typeof(LineRenderer)) as LineRenderer;
		lineMaterial = line.material;
		// Share of the texture per segment; 10 points give 0.1.
		lineSegment = 1f/numberOfPoints;

		//Set up positions and directions arrays based on number of points chosen
		positions = new Vector3[numberOfPoints];
		directions = new Vector3[numberOfPoints];

		//Set your starting vertex amount based on the starting number of points (in this case 2)
		line.SetVertexCount(currentNumberOfPoints);

		//Make sure the first line in sequence is all together
		for (i=0; i<currentNumberOfPoints; i++)
		{
			tempVec = getSmokeVec();
			directions[i] = tempVec;
			positions[i] = tr.position;
			line.SetPosition(i, positions[i]);
		}
	}

	/// <summary>
	/// Gathers the current points back onto the transform. The point count and allPointsAdded are
	/// kept.
	/// </summary>
	public virtual void ResetSmoke() 
	{
		//Make sure the first line in sequence is all together
		for (i=0; i<currentNumberOfPoints; i++)
		{
			tempVec = getSmokeVec();
			directions[i] = tempVec;
			positions[i] = tr.position;
			line.SetPosition(i, positions[i]);
		}

		// this STARTS the lines color at WHITE when it resets.
		line.SetColors(Color.white, Color.white);
	}

	public virtual void Update()
	{
		//increases time since last add.
		timeSinceUpdate+=Time.deltaTime;

		//When SUS is greater than US, the last point is added and movement of smoke is updated.
		if (timeSinceUpdate > updateSpeed)
		{
			// Subtracting instead of zeroing carries the leftover time, so ticks stay on schedule.
			timeSinceUpdate-=updateSpeed;	

			if (!allPointsAdded)
			{
				// Adds one vertex per tick. With the defaults, 2 grows to 10 in 8 ticks, which is
				// 2 s.
				currentNumberOfPoints+=1;
				line.SetVertexCount(currentNumberOfPoints);
				tempVec = getSmokeVec();
				directions[0] = tempVec;
				positions[0] = tr.position;
				line.SetPosition(0, positions[0]);
			}
			
			// This equality is only reached when numberOfPoints is 3 or more.
			if (!allPointsAdded && currentNumberOfPoints == numberOfPoints)
			{
				allPointsAdded = true;
			}

			// Walks from the back so each slot copies its predecessor before that one is
			// overwritten.
			for (i=currentNumberOfPoints-1; i>0; i--)
			{
				tempVec = positions[i-1];
				positions[i] = tempVec;
				tempVec = directions[i-1];
				directions[i] = tempVec;
			}
			tempVec = getSmokeVec();
			directions[0] = tempVec;
		}

		//Update smoke positions so the smoke rises
		for (i=1; i<currentNumberOfPoints; i++)
		{
			tempVec = positions[i];
			tempVec += directions[i]*Time.deltaTime;
			positions[i] = tempVec;
			line.SetPosition(i, positions[i]);
		}

		//Make sure the start of the trail is attatched to smoke and is clear to mesh
		positions[0] = tr.position;
		line.SetPosition(0, tr.position);

		//Offsets the line material so it look like the mesh is being wiped
		if (allPointsAdded)
		{
			// Moves the offset from 0 to one segment across each tick. With 10 points at half a
			// tick, it is 0.05.
			float lerp = lineSegment*(timeSinceUpdate/updateSpeed);
			Vector2 dummyVec = lineMaterial.mainTextureOffset;
			dummyVec.x = lerp;
			lineMaterial.mainTextureOffset = dummyVec;
		}
	}

	/// <summary>
	/// Picks a random direction with y ≥ 0 and scales it to spread, then adds riseSpeed. With the
	/// defaults, y falls in 0.25 to 0.45.
	/// </summary>
	public virtual Vector3 getSmokeVec() 
	{
		Vector3 vec =  new Vector3();
		vec.x = UnityEngine.Random.Range(-1f, 1f);
		vec.y = UnityEngine.Random.Range(0f, 1f);
		vec.z = UnityEngine.Random.Range(-1f, 1f);

		vec.Normalize();
		vec*=spread;
		vec.y=vec.y+riseSpeed;
		return vec;
	}

	public virtual IEnumerator ColorLerp(Color startColor, Color endColor, float time)
	{
		float i = 0;
		// Color.Lerp clamps t, so overshooting 1 on the last frame still ends on endColor.
		float rate = 1f/time;
		while (i < 1)
		{
			i += Time.deltaTime * rate;
			line.SetColors(Color.Lerp(startColor, endColor, i), Color.Lerp(startColor, endColor, i));
			yield return null;
		}
		
	}

	public virtual void FadeOut()
	{
		StartCoroutine(ColorLerp(colorStart, colorEnd, duration));
	}
}
