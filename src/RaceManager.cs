using UnityEngine;
using System;

[Serializable]
public class RaceManager:MonoBehaviour
{
	public AICarScript[] racerPrefabs ;
	public Transform spawnPoint ;
	public GameObject buttons;
	public UIPanel panel;
	public bool isRacing = false;
	public bool isAlone = false;
	public bool isLikeARacer = false;
	public bool isLikeADrunk = false;
	public Finish finish ;
	public float laps = 0;
	public VehicleParent[] racers;
	public AICarScript[] racersAI;
	public int racersLenght = 0  ;
	private int racersLenghtDynamic = 0;	
	public UILabel[] labels;
	public GameObject winner1 ; 
	public GameObject winner2 ; 
	public GameObject winner3 ; 
	public GameObject[] lightGUI  ;
	public Texture2D[] lightTexture  ;
	public float cooldown  = 15 ;
	public bool smartCar;
	public bool showScore;
	public string des;
	
	virtual public void Start()
	{

		lightGUI[0].guiTexture.texture = this.lightTexture[0];
		lightGUI[1].guiTexture.texture = this.lightTexture[0];
		lightGUI[2].guiTexture.texture = this.lightTexture[0];
		racersLenghtDynamic = racersLenght ;

		 // Both keys must hold text bool.Parse accepts, or Start throws.
		 smartCar = bool.Parse(PlayerPrefs.GetString("smartCar"));
		 isRacing = bool.Parse(PlayerPrefs.GetString("isRace"));

		isAlone = !smartCar;
		
		if(isAlone == true)return;
		else
		{
			// racersLenght includes the player, so one fewer AI car is spawned. Each car sits a
			// further 2.5 units along x, so the third is at +7.5.
			for (int i = 0;i < racersLenght-1 ; i++) 
			{
				GameObject.Instantiate(racerPrefabs[i].transform ,new Vector3(spawnPoint.position.x + ((i+1) * 2.5f) , spawnPoint.position.y , spawnPoint.position.z) , Quaternion.identity);
			}
		}


	}
	
	
	virtual public void Update()
	{
		// In a solo race there is no AI setup, start lights or finish tracking.
		if(isRacing == true && smartCar == false)return;

		VehicleParent vp = null;

		if(isRacing == false && smartCar == true)
		{
			for(int i = 0;i < racersAI.Length;i++)
			{
				if(isLikeARacer == true)
				{
					racersAI[i].isRacer = true; 
					racersAI[i].isNeedSensor = true;
					if(isLikeADrunk == true)
					{
						racersAI[i].isRandom = true;
					}
					else
					{racersAI[i].isRandom = false;}
				}
				else
				{
					racersAI[i].isRacer = false;
					racersAI[i].isNeedSensor = false;
					racersAI[i].isRandom = true;
				}
			}
		}
		else if(isRacing == true && smartCar == true )
		{
			// These flags are set on the AI cars found in the scene, the ones Start spawned.
			for(int j = 0;j < racersAI.Length;j++)
			{

				racersAI[j].isRacer = true; 
				racersAI[j].isNeedSensor = true;
				racersAI[j].isRandom = false;
			}
		}
		// Keep rescanning the scene each frame until at least racersLenght cars are found.
		if(racers.Length < racersLenght){racers=(VehicleParent[])UnityEngine.Object.FindObjectsOfType(typeof(VehicleParent));}
		if(racersAI.Length < racersLenght){racersAI=(AICarScript[])UnityEngine.Object.FindObjectsOfType(typeof(AICarScript));}

		if(isRacing == true)
		{
			//Start lights countdown
			if(cooldown > 6)
			{
				// With the default 15, cooldown/3 gives index 4, then 3, then 2 before the lights
				// clear at 6. For example, 8.9 shows lightTexture[2], so at least 5 textures are
				// needed.
				cooldown -= Time.deltaTime;
				lightGUI[0].guiTexture.texture = this.lightTexture[(int)(cooldown/3)];
				lightGUI[1].guiTexture.texture = this.lightTexture[(int)(cooldown/3)];
				lightGUI[2].guiTexture.texture = this.lightTexture[(int)(cooldown/3)];
				for (int k = 0; k < racers.Length; k++)
				{
					// Cars are held on z each frame until the countdown ends.
					racers[k].transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
				}
			}
			else
			{
				// After the countdown, the lights and the released constraints are reapplied every
				// frame.
				lightGUI[0].guiTexture.texture = this.lightTexture[0];
				lightGUI[1].guiTexture.texture = this.lightTexture[0];
				lightGUI[2].guiTexture.texture = this.lightTexture[0];
				for (int k = 0; k < racers.Length; k++)
				{
					racers[k].transform.rigidbody.constraints = RigidbodyConstraints.None;
				}
			}

			//Desc
			if(finish.trigged == true)
			{
				vp = (VehicleParent)finish.triggedObj.GetComponent("VehicleParent");


			}
			
			//Show Before "the end" score
			if(finish.trigged == true && racersLenghtDynamic > 0 )
			{
				
				racersLenghtDynamic--;
				
				
				//Desc
				if(winner1 == null)winner1 = finish.triggedObj;//if car is not recorded ,record next one
				// The != checks stop a car that crosses the line again from taking two places.
				if(winner1 != null && winner2 == null && winner1 != finish.triggedObj)winner2 = finish.triggedObj;//if 1st is gone record next one
				if(winner1 != null && winner2 != null && winner3 == null && winner1 != finish.triggedObj && winner2 != finish.triggedObj)winner3 = finish.triggedObj;//if 1st 2nd is gone record next one
				
				//Lap ZERO
				if(laps == 0){
					
					// laps 0 is the only state that shows the score, once the player's car crosses.
					// ShowScore sets laps to -1, so this runs once.
					if(winner1.gameObject != null && vp.ai == false)
					{
						if(showScore == false)
							ShowScore();
					}
				}
				//Lap ZERO


				
			}
			
			
		}//isracing close
		
	}
	
	public virtual void ShowScore()
	{
		
		{
			GameObject[] winners = {winner1, winner2, winner3};
			// Places 1 to 3 give 300, 200 and 100. Update calls this when the player's car crosses,
			// so finish.triggedObj is the player: only its place adds to MaxScore.
			for (int i =0;i < winners.Length ; i++) 
			{
				var myScore = ((3-i) * 100);
				if(showScore == false && winners[i] == finish.triggedObj)
				{
					
					PlayerPrefs.SetFloat("MaxScore" , PlayerPrefs.GetFloat("MaxScore") + myScore);
					PlayerPrefs.Save();
				}
				if(winners[i] != null)labels[i].text = ((VehicleParent)winners[i].GetComponent("VehicleParent")).description + " / +" + myScore + " Skor";
			}
			buttons.SetActive(false);
			panel.alpha = 1;
			// Both of these stop Update from calling ShowScore again.
			laps = -1;
			showScore = true;
		}
		
		
	}
	
	virtual public void Main()
	{}
	
	
	
}
