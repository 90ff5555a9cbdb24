using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// The battle's controller. Players and Enemys are filled by the scene, the hero first; units
/// remove themselves as they die. _bIsFinish stops the fight.
/// </summary>
public class GameController : MonoBehaviour {

	public static GameController instance;

	public List<GameObject> Players = new List<GameObject>();
	public List<GameObject> Enemys = new List<GameObject>();
	public bool _bIsFinish;

	public GameObject WindowsResult;
	public GameObject water_player_sword_clone;

	private void Awake()
	{
		instance = this;
	}

	public void OpenWindowsResult()
	{
		WindowsResult.SetActive(true);
	}

	/// <summary>
	/// Spawns the water-sword ally from the "Pool" at x, on the prefab's line, and adds it to
	/// Players.
	/// </summary>
	public GameObject sumon_water_player_sword_clone(float x)
	{
		Transform clone = PoolManager.Pools["Pool"].Spawn(water_player_sword_clone);
		clone.position = new Vector3(x, water_player_sword_clone.transform.position.y, water_player_sword_clone.transform.position.z);
		clone.rotation = Quaternion.identity;
		clone.GetComponent<AIPlayer>().ResetAI();
		Players.Add(clone.gameObject);
		return clone.gameObject;
	}
}
