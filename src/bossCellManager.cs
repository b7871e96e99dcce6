/*
 * Builds the walls of one boss-room cell. spawnWalls stores the four side flags. For each flagged
 * side it enables that side's collider and activates one randomly chosen wall from the biome entry
 * at index id; sides that are not flagged have their collider disabled. The floor at index id is
 * shown unless the cell is the exit. id must be a valid index into all four wall arrays and into
 * floors, and biomeWalls groups the wall variants for one biome.
 */
using System;
using UnityEngine;
[Serializable]
public partial class biomeWalls
{
	public string name;
	public GameObject[] walls;
}
[Serializable]
public partial class bossCellManager : MonoBehaviour
{
	public biomeWalls[] leftWalls;
	public biomeWalls[] rightWalls;
	public biomeWalls[] upWalls;
	public biomeWalls[] downWalls;
	public Collider leftCollider;
	public Collider rightCollider;
	public Collider upCollider;
	public Collider downCollider;
	public GameObject[] floors;
	public GameObject mapLeft;
	public GameObject mapRight;
	public GameObject mapUp;
	public GameObject mapDown;
	public GameObject mapSquare;
	bool left;
	bool right;
	bool up;
	bool down;
	public  void Start()
	{
	}
	
	public  void spawnWalls(bool leftWall, bool rightWall, bool upWall, bool downWall, bool exit, int id)
	{
		left = leftWall;
		right = rightWall;
		up = upWall;
		down = downWall;
		if(leftWall)
		{
			leftCollider.enabled = true;
			// Integer Random.Range excludes its upper bound, so index is between 0 and Length - 1;
			// an entry with no walls throws here.
			int index = UnityEngine.Random.Range(0,leftWalls[id].walls.Length);
			leftWalls[id].walls[index].SetActive(true);
		}else
		{
			leftCollider.enabled = false;
		}
		if(rightWall)
		{
			rightCollider.enabled = true;
			int index = UnityEngine.Random.Range(0,rightWalls[id].walls.Length);
			rightWalls[id].walls[index].SetActive(true);
		}else
		{
			rightCollider.enabled = false;
		}
		if(upWall)
		{
			upCollider.enabled = true;
			int index = UnityEngine.Random.Range(0,upWalls[id].walls.Length);
			upWalls[id].walls[index].SetActive(true);
		}else
		{
			upCollider.enabled = false;
		}
		if(downWall)
		{
			downCollider.enabled = true;
			int index = UnityEngine.Random.Range(0,downWalls[id].walls.Length);
			downWalls[id].walls[index].SetActive(true);
		}else
		{
			downCollider.enabled = false;
		}
		if(!exit)
		{
			floors[id].SetActive(true);
		}else
		{
			floors[id].SetActive(false);
		}
	}
	
	public  void activateMap()
	{
	}
}
