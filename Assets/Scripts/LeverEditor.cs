/*
 * A level-authoring tool. Start builds an empty "Level" object with child containers and a Level
 * or LevelBonus component, then spawns a ship with shooting off and its ShipCollision removed.
 * Update lets three buttons drop objects at the ship's current pose: a start point (or a player
 * spawn in Bonus mode), game elements chosen by Mode, and an end point that ends editing.
 * SaveLevel writes the Level hierarchy as a prefab under Assets/Resources/Levels, numbered by
 * LevelManager.LevelToLoad, which is the same path LevelManager loads with Resources.Load. Outside
 * Bonus mode, the start point must come first, and the time from start to end sets the level's
 * time limit.
 */
using UnityEngine;
using UnityEditor;

using Assets.Scripts;

public class LeverEditor : MonoBehaviour
{
	#region Properties

	public GameObject StartPoint;
	public GameObject EndPoint;

	public GameObject Arch;
	public GameObject Balloon;
	public GameObject BonusBalloon;

	#endregion Properties

	#region Fields

	/// <summary>
	/// Chooses the container names, the component type, which prefab GetGameElement returns, and
	/// how each button behaves.
	/// </summary>
	public GameMode Mode;

	private Ship _player;
	private GameObject _level;
	private bool _startPointSet;
	private float _startTime;
	private float _totalTime;


	private LevelManager _levelManager;

	/// <summary>
	/// Only used in log messages.
	/// </summary>
	private int _bonusBallonsCount;

	#endregion Fields

	#region MonoBehaviour functions

	private void Start()
	{
		_levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		_level = new GameObject("Level") {tag = "Level"};

		// These child names must match the FindChild lookups in LevelManager ("GameElements",
		// "BonusBalloonSpawns", "PlayerSpawns"), or the saved level can't be played.
		var gameElements = new GameObject(Mode == GameMode.Bonus ? "BonusBalloonSpawns" : "GameElements");
		gameElements.transform.parent = _level.transform;
		if (Mode == GameMode.Bonus)
		{
			var playerSpawns = new GameObject("PlayerSpawns");
			playerSpawns.transform.parent = _level.transform;
		}

		_level.AddComponent(Mode != GameMode.Bonus ? typeof(Level) : typeof(LevelBonus));
		// LevelManager casts Level to LevelBonus, so GetComponent<Level> also finds the LevelBonus
		// component added in Bonus mode.
		_level.GetComponent<Level>().Mode = Mode;

		_player = ((GameObject)Instantiate(Resources.Load<GameObject>("Ship"), transform.Find("StartPos").position, Quaternion.identity)).GetComponent<Ship>();
		_player.ShipShooting.Enabled = false;
		// The editor ship keeps no ShipCollision component while levels are being built.
		Destroy(_player.ShipCollision);
	}

	private void Update()
	{
		//Début du niveau
		if (Input.GetButtonDown("SetStartPoint"))
		{
			// Bonus levels can have several spawns, one of which LevelManager picks at random, and
			// they have no start time.
			if (Mode == GameMode.Bonus)
			{
				var startPoint = new GameObject("PlayerSpawn");
				startPoint.transform.position = _player.transform.position;
				startPoint.transform.rotation = _player.transform.rotation;
				startPoint.transform.parent = _level.transform.Find("PlayerSpawns");
				Debug.Log("Spawn d'avion placé");
			}
			else
			{
				var startPoint = (GameObject) Instantiate(StartPoint, _player.transform.position, _player.transform.rotation);
				startPoint.transform.parent = _level.transform;
				_startPointSet = true;
				// Needed for the time limit computed when the end point is placed.
				_startTime = Time.time;
				Debug.Log("Point de départ placé");
			}
		}
		//Fin du niveau
		else if (Input.GetButtonDown("SetEndPoint"))
		{
			if (Mode == GameMode.Bonus)
			{
				Debug.Log(string.Format("Fin d'edition (Total de spawner de ballons: {0}. Sauvegarde du niveau...", _bonusBallonsCount));
				SaveLevel();
			}
			else
			{
				// Without a start point, _startTime is still 0 and the time limit would be
				// measured from the start of the scene.
				if (!_startPointSet)
				{
					Debug.LogError("Aucun point de départ détecté");
					return;
				}

				//Point d'arrivé
				var endPoint = (GameObject) Instantiate(EndPoint, _player.transform.position, _player.transform.rotation);
				endPoint.transform.parent = _level.transform;

				//Sauvegarde
				_totalTime = (Time.time - _startTime);
				// The limit is 1.5 times the authored run. For example, a 40 s flight gives a 60 s
				// limit.
				_level.GetComponent<Level>().Time = (_totalTime + _totalTime / 2) ;
				Debug.Log(string.Format("Point d'arrivé placé (Durée : {0}). Sauvegarde du niveau...", _totalTime));
				SaveLevel();
			}
		}
		//Elément de jeu
		else if (Input.GetButtonDown("SetGameElement"))
		{
			if (Mode == GameMode.Bonus)
			{
				_bonusBallonsCount++;
				Debug.Log(string.Format("Ballon bonus placé: {0}", _bonusBallonsCount));

				var gameElement = (GameObject) Instantiate(GetGameElement(), _player.transform.position, Quaternion.identity);
				gameElement.transform.parent = _level.transform.Find("BonusBalloonSpawns"); 
			}
			else
			{
				if (!_startPointSet)
				{
					Debug.LogError("Aucun point de départ détecté");
					return;
				}
				// Arch elements take the ship's heading. Balloons are placed with identity
				// rotation.
				var rotation = Mode == GameMode.Arch ? _player.transform.rotation : Quaternion.identity;
				var gameElement = (GameObject)Instantiate(GetGameElement(), _player.transform.position, rotation);
				gameElement.transform.parent = _level.transform.Find("GameElements");


				Debug.Log("Element de jeu placé");
			}
		}
	}
	#endregion MonoBehaviour functions

	#region Utility functions

	private void SaveLevel()
	{
		PrefabUtility.CreatePrefab(string.Format("Assets/Resources/Levels/Level_{0}.prefab", _levelManager.LevelToLoad), _level);
	}

	/// <summary>
	/// Retourne le prefab de la ressource en cours.
	/// </summary>
	/// <returns>Le prefab.</returns>
	private GameObject GetGameElement()
	{
		// An unsupported mode logs an error and returns null.
		switch (Mode)
		{
			case GameMode.Arch:
				return Arch;
			case GameMode.Balloon:
				return Balloon;
			case GameMode.Bonus:
				return BonusBalloon;
			default:
				Debug.LogError("Mode de jeu non supporté");
				return null;
		}
	}
	#endregion
}
