/*
 * Sets up the boss room for the biome of the previous level. The stored lastBiomeType name, or the
 * biome field itself in debug mode, selects a biome index and a separate light type. The light
 * type goes to the Player as updateLight, and the biome index selects the room's objects, walls
 * and boss. Each cell then gets its walls through bossCellManager, and the boss for the biome is
 * activated unless bossDead is set. lastSeed is reset to -1, and wallCell holds one cell's object
 * and the sides that get walls.
 */
using System;
using UnityEngine;
[Serializable]
public partial class wallCell
{
	public GameObject obj;
	public bool left;
	public bool right;
	public bool up;
	public bool down;
	public bool exit;
}
[Serializable]
public partial class bossWallManager : MonoBehaviour
{
	public wallCell[] cells;
	public GameObject[] biomeObjects;
	public int biome;
	public bool debug;
	public  void Start()
	{
		string biomeName = PlayerPrefs.GetString("lastBiomeType");
		// A name that matches none of the cases leaves type at 0 and biome at its inspector value.
		int type = default(int);
		if(!debug)
		{
			if(biomeName=="dungeonCell")
			{
				biome=0;
				type=0;
			}
			if(biomeName=="templeCell")
			{
				biome=1;
				type=3;
			}
			if(biomeName=="hedgeCell")
			{
				biome=2;
				type=2;
			}
			if(biomeName=="cellarCell")
			{
				biome=3;
				type=1;
			}
			if(biomeName=="caveCell")
			{
				biome=4;
				type=5;
			}
			if(biomeName=="catacombsCell")
			{
				biome=5;
				type=4;
			}
			if(biomeName=="ruinsCell2")
			{
				biome=6;
				type=6;
			}
			if(biomeName=="snowCell")
			{
				biome=7;
				type=7;
				Debug.Log("SET LIGHT TYPE: "+type);
			}
			// corridorCell and jungleCell2 reuse the settings of biomes 0 and 1.
			if(biomeName=="corridorCell")
			{
				biome=0;
				type=0;
			}
			if(biomeName=="jungleCell2")
			{
				biome=1;
				type=3;
			}
		}else
		{
			if(biome==0)type=0;
			if(biome==1)type=3;
			if(biome==2)type=2;
			if(biome==3)type=1;
			if(biome==4)type=5;
			if(biome==5)type=4;
			if(biome==6)type=6;
			if(biome==7)type=7;
		}
		GameObject getPlayer = GameObject.Find("Player");
		if(getPlayer)
		{
			getPlayer.BroadcastMessage("updateLight",type,SendMessageOptions.DontRequireReceiver);
		}
		biomeObjects[biome].SetActive(true);
		int i=0;
		for(i=0; i<cells.Length; i++)
		{
			cells[i].obj.GetComponent<bossCellManager>().spawnWalls(cells[i].left,cells[i].right,cells[i].up,cells[i].down,cells[i].exit,biome);
		}
		GameObject getObj = GameObject.Find("Bosses");
		// bossDead is set by the boss on death, so a defeated boss is not activated again.
		if(getObj && PlayerPrefs.GetInt("bossDead")==0)
		{
			getObj.SendMessage("setBoss",biome,SendMessageOptions.DontRequireReceiver);
		}
		PlayerPrefs.SetInt("lastSeed",-1);
	}
}
