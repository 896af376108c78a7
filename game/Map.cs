/*
 * Shows and animates the world map overlay. Show turns on the camera and background, fades the
 * background colour and calls ShowMap. ShowMap reveals and colours the zone of each visited level,
 * highlights the current one and then runs MapAnimation. Zones come from the map transform's
 * children through LoadMap, and level data comes from linktoSceneManager, which must be set before
 * ShowMap runs. Each coroutine advances a 0–1 step by deltaTime times a rate, then snaps to the
 * end value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Map : MonoBehaviour
		{
		public Camera thisCamera;
		public GameObject mapObject;
		public GameObject sfondoHUD;
		public Image sfondoHUDImage;
		public Color backColorStart;
		public Color backColorEnd;

		public Transform tvLine;
		
		public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration tvEffect;
		public Transform map;
		public Transform [] zones;
		public Color inZoneColor;
		public Color incompleteColor;
		public Color incompleteColorInZone;

		public Color  colorComplete;
		public SceneManager linktoSceneManager;
		public float changeColorSpeed;


		public ParticleSystem alberamideParticellare;

		public virtual void Start ()
				{
				// The camera is taken from this object, replacing any Inspector value. Once
				// 3_Treevisited is 1, the particle effect is stopped and cleared.
				thisCamera	= GetComponent(typeof(Camera)) as Camera;
				LoadMap();
				if (SaveClass.GetInt("3_Treevisited") == 1) {
					alberamideParticellare.Stop ();
					alberamideParticellare.Clear ();
				}
				}
		
		public virtual void Initialise () 
				{
				// Looks up the object named SceneManager; ShowMap needs this link.
				linktoSceneManager = GameObject.Find("SceneManager").GetComponent("SceneManager") as SceneManager;
				LoadMap();
				}

		public virtual void Hide () {
			// The particles are toggled only while 3_Treevisited is 0, matching Start, which stops
			// them once that flag is 1.
			if (SaveClass.GetInt("3_Treevisited") == 0) {
				alberamideParticellare.Stop ();
				alberamideParticellare.Clear ();
			}
			thisCamera.enabled = false;
				mapObject.SetActive (false);
				sfondoHUD.SetActive (false);
				HideMap();
				}

		public virtual void Show () {
			if (SaveClass.GetInt("3_Treevisited") == 0) {
				alberamideParticellare.Play();
			}
			thisCamera.enabled = true;
				mapObject.SetActive (true);
				sfondoHUDImage.color = backColorStart;
				sfondoHUD.SetActive (true);
				// The background is set to the start colour first, then faded to the end colour at
				// changeColorSpeed.
				StartCoroutine(ColorChange(sfondoHUDImage, backColorStart, backColorEnd, changeColorSpeed));
				ShowMap();
				}

		/// <summary>
		/// Shows the map at its final background colour without the fade, the zone update or the
		/// opening animation, so zones keep whatever state they last had.
		/// </summary>
		public virtual void ShowPause () {
				thisCamera.enabled = true;
				mapObject.SetActive (true);
				sfondoHUDImage.color = backColorEnd;
				sfondoHUD.SetActive (true);
				}

		public virtual void LoadMap (){
				// Collects the direct children of map in hierarchy order, then hides them all;
				// calling it again rebuilds the array.
				zones = new Transform[map.childCount];
				int i = 0;
				foreach (Transform child in map) {
						zones[i++] = child.transform;
						}
				HideMap();
				}

		public virtual void ShowMap () {
				for (int i = 0; i < zones.Length; i++) {
						for (int j = 0; j < linktoSceneManager.allLevels.Length; j++) {
								// A zone is matched to a level by exact name; zones with no
								// matching level are never changed here.
								if (zones[i].name == linktoSceneManager.allLevels [j]) {

										// A visited zone is shown with its own renderer off and
										// its children in colorComplete; an unvisited zone is
										// hidden.
										if (linktoSceneManager.levelVisited [j] == 1) {							
												zones [i].gameObject.SetActive (true);
												(zones[i].GetComponent (typeof(Renderer)) as Renderer).enabled = false;
												
												ChangeChildren(zones[i], colorComplete);
												} else {
														zones[i].gameObject.SetActive (false);
														}
										
										// With subQuestObj at 6, levels that are not yet completed
										// get incompleteColor, replacing the completed colour.
										if (GameClass.subQuestObj == 6) {
												if(linktoSceneManager.levelCompleted[j] != 1) {
														ChangeChildren(zones[i], incompleteColor);
														}
												}

										// Night variants share their day zone: a current level of
										// SECRETnight matches the zone named SECRET, whose
										// renderer is then turned on in inZoneColor.
										if (zones [i].name == linktoSceneManager.currentLevel.Replace("night", string.Empty)) {
												(zones [i].GetComponent (typeof(Renderer)) as Renderer).enabled = true;
												(zones [i].GetComponent (typeof(Renderer)) as Renderer).material.color = inZoneColor;
												if (GameClass.subQuestObj == 6) {
														if(linktoSceneManager.levelCompleted[j] != 1) {
																ChangeChildren(zones[i], incompleteColorInZone);
																}
														}
												}
										}
								}
						}
				StartCoroutine (MapAnimation());
				}

		public virtual void ChangeChildren (Transform zn, Color col) {
				// Colours every Renderer returned by GetComponentsInChildren, including the zone's
				// own, then sets the zone's own back to inZoneColor so only the children keep col.
				Renderer[] myRends = zn.GetComponentsInChildren<Renderer> ();
				for (int r=0;r<myRends.Length;r++) {
						myRends [r].material.color = col;
						
						}
				(zn.GetComponent (typeof(Renderer)) as Renderer).material.color = inZoneColor;
				}

		public virtual void HideMap () {
				for (int i = 0; i < zones.Length; i++) {
						zones[i].gameObject.SetActive (false);
						}
				}

		public virtual IEnumerator MapAnimation () {

				// The TV effect and the line widening run alongside the opening, and only MapOpen
				// is waited on. At rate r a step lasts about 1/r seconds, so the opening to 1.1
				// takes about 0.125 s.
				StartCoroutine(TVEffect(50, 0, 2));
				StartCoroutine(LineAnimation(new Vector3(1.5f, 1.5f, 1.5f), new Vector3(365, 1.5f, 1.5f), 7));
				yield return StartCoroutine(MapOpen(0, 1.1f, 8));
				

				// After the overshoot, the map settles from 1.1 to 1 and the line collapses in
				// height; neither is waited on.
				StartCoroutine(MapOpen(1.1f, 1, 5));
				StartCoroutine(LineAnimation(new Vector3(365, 1.5f, 1.5f), new Vector3(365, 0, 1.5f), 7));
				

				}

		public virtual IEnumerator LineAnimation (Vector3 start, Vector3 end, float t)
				{
				tvLine.localScale = start;
				float i = 0.0f;
				float rate = t;
				while (i < 1.0f) {
						// Each frame adds deltaTime times t to i. At 60 fps and t = 7 that is
						// about 0.117 per frame, so the step ends in about nine frames and then
						// snaps to end.
						i += Time.deltaTime * rate;
						tvLine.localScale = new Vector3 (Mathf.Lerp (start.x, end.x, i),
				                                Mathf.Lerp (start.y, end.y, i),
				                                Mathf.Lerp (start.z, end.z, i));
						if (i >= 1.0f) {
								break; 
								}
						yield return 0;
					}
			tvLine.localScale = end;
		}

		public virtual IEnumerator TVEffect (float start, float end, float t) {
				// The effect is enabled only for the sweep and disabled again when it ends.
				tvEffect.enabled = true;
				tvEffect.chromaticAberration = start;
				float i = 0.0f;
				float rate = t;
				while (i < 1.0f) {
						i += Time.deltaTime * rate;
						tvEffect.chromaticAberration = Mathf.Lerp (start, end, i);
						if (i >= 1.0f) {
								break; 
								}
						yield return 0;
					}
				tvEffect.chromaticAberration = end;
				tvEffect.enabled = false;
				}

		public virtual IEnumerator MapOpen (float start, float end, float t){
				float currStart = start;
				// Only the y scale is animated; x and z keep their current values.
				Vector3 xScale = map.localScale;
				xScale.y = currStart;
				map.localScale = xScale;
				float i = 0.0f;
				float rate = t;
				while (i < 1.0f) {
						i += Time.deltaTime * rate;
						currStart = Mathf.Lerp (start, end, i);
						Vector3 currZscale = map.localScale;
						currZscale.y = currStart;
						map.localScale = currZscale;
						
						if (i >= 1.0f) {
								break; 
								}
						yield return 0;
					}
		currStart = end;
		Vector3 currZscale2 = map.localScale;
		currZscale2.y = currStart;
		map.localScale = currZscale2;
		}

		public virtual IEnumerator ColorChange  (Image img, Color start, Color end, float t)
				{
				float i = 0.0f;
				float rate = t;
				while (i < 1.0f) {
						i += Time.deltaTime * rate;
						img.color =  Color.Lerp(start, end, i);
						if (i >= 1.0f) {
								break; 
								}
					yield return 0;
					}
			// Sets end exactly after the fade, whatever fraction the last frame reached.
			img.color =  end;
		}
}
