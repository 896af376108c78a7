/*-----------------------------
 
2 massi (sx-dx) spawnano in alto.
Il giocatore deve metterli sulle bilance
oltre una data soglia i massi iniziano a cadere nelle botole.
I massi sono in alto a sx, mentre le bilance in basso a dx
ogni masso ha un peso fisso.
ogni bilancia ha un peso limite: una volta raggiunto
si aprono delle porte l'una dopo l'altra.
 
___________________________*/

using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a weight puzzle from three BilanciaScript scales. Each scale whose sum hits its target
/// (2, 4, 8) opens its door, and the hatch moves through the botolaPos stages in order as the
/// scales are satisfied. Doors close again if a sum leaves its target, while hatch stages go back
/// only through Reset. When all three targets hold at once, the puzzle ends and is saved, so a
/// reload restores the solved layout.
/// </summary>
public class EnigmaPesi : MonoBehaviour {

	public Transform[] massi; //- Massi
	public Vector3[] massiSpawnPoint; //- Punti in cui spawnano i due massi
	public Transform botola; //- Botola che si apre
	public Vector3[] botolaPos; //- Posizioni X che deve prendere la botola
	public ParticleSystem debrisBotola_1;
	public ParticleSystem debrisBotola_2;
	public ParticleSystem debrisBotola_3;
	/// <summary>
	/// Current hatch stage, 0 to 3; Update moves it forward one step at a time, and each step
	/// indexes botolaPos.
	/// </summary>
	public int botolaStatus;
	
	public Transform[] doors; //- Porte finali che si aprono
	public Vector3[] doorsClosed; //- Posizioni Y che prendoono le porte quando sono chiuse
	public Vector3[] doorsOpen; // Posizioni Y che prendono le porte quando sono aperte
	/// <summary>
	/// Set at the start of each open or close, so a running door coroutine sees a reversal and
	/// exits on its next frame.
	/// </summary>
	public bool[] doorOpened; // Bool per valutare se le porte sono aperte o meno
        public ParticleSystem[] doorParticlesOne;
        public ParticleSystem[] doorParticlesTwo;
        public ParticleSystem[] doorParticlesThree;
	
	public bool enigmaEnd; //- Bool per sapere se segnalare il termine dell'enigma
	
	public float velDoorOpen; //- Velocità apertura porte
	public float velDoorClose; //- Velocità chiusura porte
	
	public BilanciaScript[] bilance;	
	
	public void Awake () {
	
		// The hatch starts at stage 0, and the boulders' starting positions are recorded so Reset
		// can put them back.
		botola.position = botolaPos[0];
		
		for(int m = 0; m<massi.Length; m++) {
		
		massiSpawnPoint[m] = massi[m].position;
		
		}
		
		// Enigma giù risolto
		
		if(SaveClass.GetInt("EnigmaPesi") == 1) {
		
		// Saved as solved: the hatch jumps to its last stage and the three doors to their open
		// heights without animation.
		botola.position = botolaPos[3];
		doors[0].position = new Vector3(doors[0].position.x, doorsOpen[0].y, doors[0].position.z);
		doors[1].position = new Vector3(doors[1].position.x, doorsOpen[1].y, doors[1].position.z);
		doors[2].position = new Vector3(doors[2].position.x, doorsOpen[2].y, doors[2].position.z);
	
		EndEnigma();
		
		}
		
	}
	
	public void Start () {
	
		
		
	}
	
	public void Update () {

		if(!enigmaEnd) {
		
		// Each stage needs its predecessor's scales still satisfied, e.g. stage 2 needs scale 0 at
		// 2 and scale 1 at 4. Since botolaStatus changes at once, the later checks in the same
		// frame can advance further.
		if(botolaStatus == 0 && bilance[0].sum == 2) {
		
		botolaStatus = 1;
		StartCoroutine(BotolaMove(1,1));
		
		}
		
		if(botolaStatus == 1 && bilance[0].sum == 2 && bilance[1].sum == 4) {
		
		botolaStatus = 2;
		StartCoroutine(BotolaMove(2,1));
		
		}
		
		if(botolaStatus == 2 && bilance[1].sum == 4 && bilance[2].sum == 8) {
		
		botolaStatus = 3;
		StartCoroutine(BotolaMove(3,1));
		
		}
		
	
		
		// The door flag is flipped in the coroutine's first synchronous part, so each change of a
		// scale starts one coroutine rather than one per frame.
		if(bilance[0].sum == 2 && !doorOpened[0]) {
			
			StartCoroutine(OpenDoor(0, velDoorOpen));
			
		} else if (bilance[0].sum != 2 && doorOpened[0]) {
			
			StartCoroutine(CloseDoor(0, velDoorClose));
			
		}
		
		if(bilance[1].sum == 4 && !doorOpened[1]) {
			
			StartCoroutine(OpenDoor(1, velDoorOpen));
			
		} else if (bilance[1].sum != 4 && doorOpened[1]) {
			
			StartCoroutine(CloseDoor(1, velDoorClose));
			
		}
		
		if(bilance[2].sum == 8 && !doorOpened[2]) {
					
			StartCoroutine(OpenDoor(2, velDoorOpen));
			
		} else if (bilance[2].sum != 8 && doorOpened[2]) {
			
			StartCoroutine(CloseDoor(2, velDoorClose));
			
		}
		}
		
	
	// This sits outside the enigmaEnd block, but its own !enigmaEnd test keeps EndEnigma from
	// running more than once.
	if(bilance[0].sum == 2 && bilance[1].sum == 4 && bilance[2].sum == 8 && !enigmaEnd) {
			
			// Finita l'apertura delle porte, messaggio di chiusura enigma
				
			EndEnigma();
			
			enigmaEnd = true;
			
		}	
	
	
}
	
	public IEnumerator OpenDoor (int doorNum, float timer) {
		
		doorOpened[doorNum] = true;
		
                if(doorNum == 0) {
                
                   PlayParticlesDoorOne(true);
                   
                }
                
                if(doorNum == 1) {
                
                    PlayParticlesDoorTwo(true);
                }
                
                if(doorNum == 2) {
                
                    PlayParticlesDoorThree(true);
                }
        
		// Turns the duration into a rate: a timer of 2 seconds gives rate 0.5, so i reaches 1
		// after about two seconds of frames.
		float rate = 1.0f/timer;
		float i = 0.0f;
		// Lerp starts from the current height, so a door reversed halfway moves on from where it
		// stopped.
		float startPos = doors[doorNum].position.y;
		while (i < 1.0f) {
			// Exits without stopping the particles when CloseDoor has taken over; CloseDoor plays
			// them itself.
			if(!doorOpened[doorNum]) yield break;
			i += Time.deltaTime * rate;
			Vector3 doorPos = doors[doorNum].position;
			doorPos.y = Mathf.Lerp(startPos, doorsOpen[doorNum].y, i);
			doors[doorNum].position = doorPos;
			// On the last step, continue skips the yield and the loop ends in the same frame. Lerp
			// clamps i above 1, so the door ends exactly at the target.
			if(i >= 1.0f) { 
			
			continue;
			
			}
			else yield return null;
		}
			
			
                if(doorNum == 0) {
                
                   PlayParticlesDoorOne(false);
                }
                
                if(doorNum == 1) {
                
                    PlayParticlesDoorTwo(false);
                }
                
                if(doorNum == 2) {
                
                    PlayParticlesDoorThree(false);
                }
                
		

	}
	
	public IEnumerator CloseDoor (int doorNum, float timer) {
		
		doorOpened[doorNum] = false;
		
                if(doorNum == 0) {
                
                   PlayParticlesDoorOne(true);
                   
                }
                
                if(doorNum == 1) {
                
                    PlayParticlesDoorTwo(true);
                }
                
                if(doorNum == 2) {
                
                    PlayParticlesDoorThree(true);
                }
        
		float rate = 1.0f/timer;
		float i = 0.0f;
		float startPos = doors[doorNum].position.y;
		while (i < 1.0f) {
			if(doorOpened[doorNum]) yield break;
			i += Time.deltaTime * rate;
			Vector3 doorPos = doors[doorNum].position;
			doorPos.y = Mathf.Lerp(startPos, doorsClosed[doorNum].y, i);
			doors[doorNum].position = doorPos;
			if(i >= 1.0f) { 
			
			continue;
			
			}
			else yield return null;
		}
			
			
                if(doorNum == 0) {
                
                   PlayParticlesDoorOne(false);
                }
                
                if(doorNum == 1) {
                
                    PlayParticlesDoorTwo(false);
                }
                
                if(doorNum == 2) {
                
                    PlayParticlesDoorThree(false);
                }
		
		

	}
	
	/// <summary>
	/// Moves the hatch along x only, to botolaPos[pos] over timer seconds, with the debris
	/// particles playing during the move.
	/// </summary>
	public IEnumerator BotolaMove(int pos, float timer) {
	
		debrisBotola_1.Play();
		debrisBotola_2.Play();
		debrisBotola_3.Play();
	
		float rate = 1.0f/timer;
		float i = 0.0f;
		float startPos = botola.position.x;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			Vector3 botolaPosition = botola.position;
			botolaPosition.x = Mathf.Lerp(startPos, botolaPos[pos].x, i);
			botola.position = botolaPosition;
			if(i >= 1.0f) { 
			
			continue;
			
			}
			else yield return null;
		}
		
		debrisBotola_1.Stop();
		debrisBotola_2.Stop();
		debrisBotola_3.Stop();

	}
	
	/// <summary>
	/// Marks the puzzle done, stores it in SaveClass and sends EndPuzzle to every boulder and
	/// scale. These SendMessage calls require a receiver, so Unity logs an error for any object
	/// without EndPuzzle.
	/// </summary>
	public void EndEnigma() {
	
	enigmaEnd = true;
	
	SaveClass.SetInt("EnigmaPesi",1);
	
	for(int i = 0; i<massi.Length; i++) {
		
	massi[i].gameObject.SendMessage("EndPuzzle");
	
	}
	
	for(int i = 0; i<bilance.Length; i++) {
		
	bilance[i].gameObject.SendMessage("EndPuzzle");
	
	}
	
	}
	
	public void Change (float val) {
	
	}
	
	public void Reset () {
	
	// Puts the hatch back at stage 0 and each boulder at the position recorded in Awake.
	botola.position = botolaPos[0];
	
		for(int m = 0; m<massi.Length; m++) {
		
		massi[m].position = massiSpawnPoint[m];
		
		}
	
	}
	
	public void ChangeDirection () {
		
		Reset();
		
	}
        /// <summary>
        /// Starts (true) or stops (false) every particle system for door 0; the Two and Three
        /// versions do the same for doors 1 and 2.
        /// </summary>
        public void PlayParticlesDoorOne(bool val) {
                int i = 0;
                
                if(val) {
                        for(i = 0; i<doorParticlesOne.Length; i++) {
                                doorParticlesOne[i].Play();
                        
                        }
                }
                else {
                        for(i = 0; i<doorParticlesOne.Length; i++) {
                                doorParticlesOne[i].Stop();
                        
                        }
                
                }
        }
                
        public void PlayParticlesDoorTwo(bool val) {
                int i = 0;
                
                if(val) {
                        for(i = 0; i<doorParticlesTwo.Length; i++) {
                                doorParticlesTwo[i].Play();
                        
                        }
                }
                else {
                        for(i = 0; i<doorParticlesTwo.Length; i++) {
                                doorParticlesTwo[i].Stop();
                        
                        }
                
                }
        }
                
        public void PlayParticlesDoorThree(bool val) {
                int i = 0;
                
                if(val) {
                        for(i = 0; i<doorParticlesThree.Length; i++) {
                                doorParticlesThree[i].Play();
                        
                        }
                }
                else {
                        for(i = 0; i<doorParticlesThree.Length; i++) {
                                doorParticlesThree[i].Stop();
                        
                        }
                
                }
        }
}
