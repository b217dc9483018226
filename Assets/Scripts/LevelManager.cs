using System;
using System.Collections;
using System.Linq;

using Assets.Scripts;

using UnityEngine;

/// <summary>
/// Gère le déroulement du jeu.
/// </summary>
public class LevelManager : MonoBehaviour
{
	#region Types

	public class Progress
	{
		public int CurrentProgress;
		public int Goal;
	}

	/// <summary>
	/// Représente les évènements de jeu.
	/// </summary>
	public enum GameEventType
	{
		/// <summary>
		/// Le joueur a gagné.
		/// </summary>
		Win,

		/// <summary>
		/// Le joueur a perdu.
		/// </summary>
		Lose,
		
		/// <summary>
		/// La progression des objectifs a changé.
		/// </summary>
		ProgressUpdated,

		/// <summary>
		/// C'est parti !
		/// </summary>
		MissionStart
		
	}

	/// <summary>
	/// Raison de la défaite du joueur
	/// </summary>
	public enum LoseReason
	{
		/// <summary>
		/// L'avion est rentré dans un obstacle
		/// </summary>
		Crash,

		/// <summary>
		/// Le temps imparti pour le niveau est écoulé.
		/// </summary>
		Timeout
	}

	[Serializable]
	public class Score
	{
		public int RemainingTimePercent;
		public int NbStars;
	}

	/// <summary>
	/// Permet de réagir aux évènements de jeu.
	/// </summary>
	/// <param name="eventType">Le type de l'évènement</param>
	public delegate void GameEventHandler(GameEventType eventType, object data);

	#endregion Types

	#region Properties

	
	/// <summary>
	/// Shared across scene reloads; the CurrentLevel setter keeps _levelToLoad and IsBonusLevel in
	/// step with it.
	/// </summary>
	private static int _currentLevel = 1;
	private static int _levelToLoad = 1;
	public static bool IsBonusLevel;

	public static Controller.ControlType ControlType = Controller.ControlType.Touchi;

	public static int CurrentLevel {
		get {
			return _currentLevel;
		}
		// Odd levels are standard and even levels are bonus, so standard level N loads asset
		// (N/2)+1. For example, level 5 loads Level_3, while level 6 is a bonus level and
		// _levelToLoad becomes 3.
		set {
			_currentLevel = value;
			IsBonusLevel = _currentLevel % 2 == 0;
			_levelToLoad = _currentLevel / 2;
			if (!IsBonusLevel) _levelToLoad++;
			Debug.Log("LEVEL TO LOAD: " + _levelToLoad);
		}
	}

	public bool IsGameOver {
		get {
			return _gameOver;
		}
	}

	/// <summary>
	/// Le numéro de niveau à charger.
	/// </summary>
	public int LevelToLoad = 1;

	/// <summary>
	/// L'éditeur de niveau.
	/// </summary>
	public LeverEditor Editor;

	/// <summary>
	/// A cocher pour afficher l'éditeur de niveau.
	/// </summary>
	public bool CreationMode;

	/// <summary>
	/// Force the load of a bonus (used for debug and balancing)
	/// </summary>
	public bool ForceLoadLevelBonus;

	/// <summary>
	/// Le nombre de niveau
	/// </summary>
	public int LevelCount;

	/// <summary>
	/// Le temps de départ
	/// </summary>
	public float LevelTimeOffset;

	/// <summary>
	/// A cocher pour permettre le choix manuel du niveau
	/// </summary>
	public bool ManualLevelSelection;

	private readonly Progress _progress = new Progress();

	public Controller Controller;

	

	/// <summary>
	/// Evènement slancé lors d'unchangement de la progression du jeu.
	/// </summary>
	public event GameEventHandler GameEvent;

	/// <summary>
	/// Interface de gestion de l'UI.
	/// </summary>
	public UIManager UiManager;

	/// <summary>
	/// Effet de particules lors de l'arrivé du joueur.
	/// </summary>
	public GameObject ArrivalReachedEffect;

	/// <summary>
	/// Prefab du niveau bonus
	/// </summary>
	public Level BonusLevel;

	public Score[] TabScores;

	public int[] BalloonToShootTab;

	#endregion Properties

	#region Fields

	private Transform PauseWindow;

	public Transform MissionFly;
	public Transform MissionShoot;

	private Ship _player;
	private Level _level;
	private Transform _gameElements;
	private int _currentGameElement;

	private GameObject _startPoint;
	private GameObject _endPoint;

	private float _remainingTime;

	private bool _gameOver;


	#endregion Fields

	public void PauseGame(){
		Time.timeScale = 0;
	}

	public void UnPauseGame(){
		Time.timeScale=1;
	}
	public void UnPauseGameAndHide(string objectName){
		Debug.Log(" UnPause with "+ objectName );
		GameObject.Find(objectName).SetActive(false);
		Time.timeScale=1;

	}

	/// <summary>
	/// Mutes audio, hides the controls and freezes time. UnPauseScreen reverses each of these
	/// steps.
	/// </summary>
	public void PauseScreen(){
		Controller.Configuration.HideControls();
		AudioListener.volume = 0;
		PauseWindow.gameObject.SetActive(true);
		Time.timeScale=0;
	}

	public void UnPauseScreen(){
		Controller.Configuration.ShowControls();
		PauseWindow.gameObject.SetActive(false);
		Time.timeScale=1;
		AudioListener.volume = 1;
	}

	#region MonoBehaviour functions

	private void Start()
	{
		// The window is looked up by name, so the scene must contain an object called
		// "PauseWindows". It starts hidden.
		PauseWindow = GameObject.Find("PauseWindows").transform;
		PauseWindow.gameObject.SetActive(false);
		if (CreationMode)
		{
			// In creation mode the ship must fly through placed elements without colliding, and no
			// level is built or started.
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ShipLayer"), LayerMask.NameToLayer("IgnoreInCreationMode"));
			Editor.gameObject.SetActive(true);
		}
		else
		{
			// Subscribe before StartGame, because StartGame starts the UI countdown whose
			// CountdownDone event starts the timer.
			UiManager.UiEvent += HandleUiEvent;

			CreateLevel();
			StartGame();
		}

		if(GameManager.CurrentLevel%4==0)GameObject.Find("_RatePop").SendMessage("rateplease", "market://details?id=com.pridera.toy_plane_simulator");

		GameManager.AdCache();
		GameManager.LogPage("Level"+GameManager.CurrentLevel);
		AudioListener.volume = 1;

	}



	private void StopGame(){
		StopAllCoroutines();
	}

	private void ResetGame(){
		AudioListener.volume = 1;
		StartCoroutine(ad("agr"));
		StartCoroutine(waitAndSwitch(Application.loadedLevelName));
	}

	private void HomeGame(){
		StartCoroutine(ad("agr"));
		GameManager.LevelToLoad = "Home";
		StartCoroutine(waitAndSwitch("Loading"));
	}

	/// <summary>
	/// IsBonusLevel is toggled here, but the CurrentLevel setter then recomputes it from the new
	/// level's parity.
	/// </summary>
	private void NextLevel(){
		IsBonusLevel = !IsBonusLevel;
		CurrentLevel++;
		GameManager.CurrentLevel = CurrentLevel;
		// Past the last level the flow goes back to Home instead of reloading the game scene.
		GameManager.LevelToLoad = CurrentLevel > LevelCount ? "Home" : Application.loadedLevelName;
		StartCoroutine(ad("ok"));
		StartCoroutine(waitAndSwitch("Loading"));

	}

	/// <summary>
	/// The 1.5 s delay uses scaled time, so it stalls while Time.timeScale is 0.
	/// </summary>
	private IEnumerator waitAndSwitch(string scene){
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel(scene);
	} 

	private IEnumerator ad(string placement){
		yield return new WaitForSeconds(.1f);
		StartCoroutine(GameManager.ShowAd(placement));
	} 

	/// <summary>
	/// Gestionnaire d'event d'élément de jeu passé
	/// </summary>
	private void GameElementPassed()
	{
		//Si on est à fond et que l'arrive a été dévoilée, le niveau est complété
		if (_currentGameElement >= _gameElements.childCount - 1)
		{
			_progress.CurrentProgress = _gameElements.childCount;
			RaiseGameEvent(GameEventType.ProgressUpdated, _progress);
			ShowArrival();

			_player.BroadcastMessage("UpdateTarget", _endPoint.transform);
			return;
		}

		//Sinon, passage à l'élément d'après
		_progress.CurrentProgress++;
		RaiseGameEvent(GameEventType.ProgressUpdated, _progress);
		_currentGameElement++;

		//Dévoilement des élements de jeu
		UpdateVisibleGameElements();

		//Mise à jour de la fléche pour indiquer un nouvel objectif
		_player.BroadcastMessage("UpdateTarget", _gameElements.GetChild(_currentGameElement));
	}

	/// <summary>
	/// Gestionnaire d'event de ballon bonus détruit
	/// </summary>
	private void BonusBalloonDestroyed()
	{
		Debug.Log("Ballon bonus détruit.");
		_progress.CurrentProgress++;
		RaiseGameEvent(GameEventType.ProgressUpdated, _progress);

		// A bonus level is won as soon as the destroyed-balloon count reaches the goal. There is
		// no arrival point.
		if (_progress.CurrentProgress >= _progress.Goal)
			GameOver(true, OnWin);
	}

	/// <summary>
	/// Gestionnaire d'event d'arrivé terminé
	/// </summary>
	private void ArrivalReached()
	{
		//Mise à jour de la progression
		if (GameOver(true, OnWin))
		{
			//Un effet de particle ? why not les potes ?
			Instantiate(ArrivalReachedEffect, _player.transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Gestionnaire d'event de collision de l'avion
	/// </summary>
	private void Crash(){
		GameOver(false, () => RaiseGameEvent(GameEventType.Lose, LoseReason.Crash));
		GameObject.Find("AudioManager").SendMessage("Crash");
	} 

	/// <summary>
	/// Chargement du niveau
	/// </summary>
	private void CreateLevel()
	{
		// A bonus prefab is used either when forced in manual selection or when the current level
		// is even.
		if ((ManualLevelSelection && ForceLoadLevelBonus) || IsBonusLevel)
		{
			_level = (Level) Instantiate(BonusLevel);
			CreateBonusLevel();
		}
		else
		{
			// Level prefabs are loaded from Resources as "Levels/Level_N". Manual selection uses
			// the inspector's LevelToLoad instead of the computed value.
			_level = (Level) Instantiate(Resources.Load<Level>(string.Format("Levels/Level_{0}", ManualLevelSelection ? LevelToLoad : _levelToLoad)));
			CreateStandardLevel();
		}

		RaiseGameEvent(GameEventType.ProgressUpdated, _progress);
	}

	private void CreateStandardLevel()
	{
		//Masquage du point de départ et d'arrivé
		_startPoint = GameObject.FindGameObjectWithTag("StartPoint");
		// Start and end markers are found by tag in the whole scene, so each standard level must
		// supply exactly one of each.
		_startPoint.renderer.enabled = false;

		_endPoint = GameObject.FindGameObjectWithTag("EndPoint");
		_endPoint.collider.enabled = false;

		_endPoint.transform.FindChild("Arch").renderer.enabled = false;

		//Masquage des élements de jeu sauf le premier
		_gameElements = _level.transform.FindChild("GameElements");
		// Only child 0 stays active. The others are revealed one by one as they are passed.
		for (int i = 1; i < _gameElements.childCount; i++)
		{
			_gameElements.GetChild(i).transform.gameObject.SetActive(false);
		}

		// The goal equals the number of game elements. The end arch itself is not counted.
		_progress.Goal = (_gameElements.childCount);
	}

	/// <summary>
	/// Arrivé du joueur, le niveau est terminé avec succès
	/// </summary>
	private void OnWin()
	{
		//Sauvegarde de la progression
		int score = CalculateScore();
		RaiseGameEvent(GameEventType.Win, score);
		SaveProgress(score);
	}

	private void SaveProgress(int score)
	{
		Debug.Log("Save Level: " + CurrentLevel);
		// LevelStars stores stars+1 per level, with 0 meaning locked. Writing 1 into the next slot
		// unlocks it with zero stars.
		if (CurrentLevel < LevelCount && GameManager.LevelStars[CurrentLevel] == 0)
		{
			//Le niveau suivant doit être débloqué
			GameManager.LevelStars[CurrentLevel] = 1;
		}

		// Stored value = stars+1. It only increases, so a worse replay never lowers the record.
		if (GameManager.LevelStars[CurrentLevel-1] < score + 1)
		{
			GameManager.LevelStars[CurrentLevel-1] = score + 1;
		}

		GameManager.SaveProgress();
	}

	private void CreateBonusLevel()
	{
		//Spawn aléatoire de l'avion
		_startPoint = ChoseRandomPlayerSpawn().gameObject;
		//Spawn aléatoire des ballons bonus
		int nbballoonToSpawn = ((LevelBonus)_level).BalloonsToShoot;

		//CurrentLevel / 2 to deal with the new order
		_progress.Goal = BalloonToShootTab[ManualLevelSelection && ForceLoadLevelBonus ? LevelToLoad - 1: CurrentLevel / 2 - 1];
		Debug.Log("LEVEL BONUS: " + _progress.Goal);

		SpawnBonusBalloons();
	}

	private Transform ChoseRandomPlayerSpawn()
	{
		Transform spawns = _level.transform.FindChild("PlayerSpawns");
		// Random.Range with ints excludes the max, so any spawn child can be picked.
		return spawns.GetChild(UnityEngine.Random.Range(0, spawns.childCount));
	}

	private void SpawnBonusBalloons()
	{
		Transform spawner = _level.transform.FindChild("BonusBalloonSpawns");
		
		var spawnLocations = spawner.Cast<Transform>().ToList();
		GameObject prefab = ((LevelBonus)_level).BonusBalloonPrefab;

		Debug.Log(spawnLocations.Count + " / " + ((LevelBonus) _level).BalloonsCount);

		// Each used location is removed so that no two balloons share a spawn. BalloonsCount must
		// not exceed the number of spawn children.
		for (int i = 0; i < ((LevelBonus)_level).BalloonsCount; i++)
		{
			Transform location = spawnLocations[UnityEngine.Random.Range(0, spawnLocations.Count)];
			Instantiate(prefab, location.position, Quaternion.identity);
			spawnLocations.Remove(location);
		}

		//Masquage des spawn pour les ballons
		for (int i = 0; i < spawner.childCount; i++)
		{
			spawner.GetChild(i).gameObject.SetActive(false);
		}
	}

	private void StartGame()
	{
		//Instandciation du joueur
		_player = (Ship)Instantiate(Resources.Load<Ship>("Ship"), _startPoint.transform.position,_level.Mode==GameMode.Bonus?_startPoint.transform.rotation: Quaternion.LookRotation(_gameElements.GetChild(0).position - _startPoint.transform.position));

		if (_level.Mode != GameMode.Bonus)
		{
			_player.transform.FindChild("Arrow").gameObject.SetActive(true);
			_player.BroadcastMessage("UpdateTarget", _gameElements.GetChild(0));
		}

		//Si c'est un niveau de course, on ne tire pas
		if (_level.Mode == GameMode.Arch && !IsBonusLevel)
		{
			_player.GetComponent<ShipShooting>().Enabled = false;
			Controller.Configuration.DisableShootButton();
		}
		else {
			Controller.Configuration.EnableShootButton();
			_player.GetComponent<ShipShooting>().Enabled = true;
		}

		RaiseGameEvent(GameEventType.MissionStart, new object[] {_level.Mode, _progress.Goal});

		//Disable controls during countdown
		DisablePlayerControl();
		Controller.Configuration.HideControls();

		//Pause du jeu
		PauseGame();

		//Configuration du timer
		_remainingTime = _level.Time;
		UiManager.UpdateTimer(_remainingTime);
		UiManager.StartCountdown();
	}


	private void UpdateVisibleGameElements()
	{
		_gameElements.GetChild(_currentGameElement).gameObject.SetActive(true);
	}

	private void ShowArrival()
	{
		_endPoint.collider.enabled = true;
		_endPoint.transform.FindChild("Arch").renderer.enabled = true;
	}

	/// <summary>
	/// Runs at most once per level. Later win or lose triggers are ignored and return false.
	/// StopAllCoroutines also halts the Timer.
	/// </summary>
	private bool GameOver(bool win, Action gameOverCallback)
	{
		if (_gameOver)
			return false;
		_gameOver = true; 
		StopAllCoroutines();

		if (win)
		{
			//Interface de victoire
			gameOverCallback.Invoke();
		}
		else
		{
			//Interface de défaite
			gameOverCallback.Invoke();
		}
		Controller.Configuration.HideControls();
		return true;
	}

	private int CalculateScore()
	{
		// Stars are picked from TabScores, which must be sorted by ascending RemainingTimePercent.
		// The last threshold reached wins. For example, with thresholds {0:1, 40:2, 70:3}, 55%
		// left gives 2 stars, and below the first threshold gives 0.
		float percentRemaining = _remainingTime / _level.Time * 100;
		Debug.Log("Pourcentage Temps restant :" + percentRemaining);
		Score score = null;

		foreach (Score s in TabScores)
		{
			if (percentRemaining < s.RemainingTimePercent)
				break;

			score = s;
		}

		return score == null?0:score.NbStars;
	}

	#endregion MonoBehaviour function

	#region Utility functions
	private void DisablePlayerControl()
	{
		_player.GetComponent<ShipInput>().enabled = false;
	}
	private void EnablePlayerControl()
	{
		_player.GetComponent<ShipInput>().enabled = true;
	}
	#endregion

	#region Event

	/// <summary>
	/// Raises the game event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	private void RaiseGameEvent(GameEventType eventType)
	{
		// This throws if nothing has subscribed to GameEvent.
		GameEvent(eventType, null);
	}

	private void RaiseGameEvent(GameEventType eventType, object data)
	{
		GameEvent(eventType, data);
	}

	private void OnCountdownDone()
	{
		// Started by name so it can be stopped by name. The timer only counts down after the
		// countdown finishes.
		StartCoroutine("Timer");
		EnablePlayerControl();
		Controller.Configuration.ShowControls();
	}

	// Interface event hanler
	private void HandleUiEvent(UIManager.UiEventType eventType)
	{
		switch (eventType)
		{
			case UIManager.UiEventType.CountdownDone:
				OnCountdownDone();
				break;
		}
	}

	#endregion

	#region Coroutines
	private IEnumerator Timer()
	{
		while (_remainingTime > 0)
		{
			UiManager.UpdateTimer(_remainingTime);
			// Time is subtracted after each frame's yield and the loop stops at or below zero,
			// which then triggers the timeout loss.
			yield return 0;
			_remainingTime -= Time.deltaTime;
		}

		GameOver(false, () => RaiseGameEvent(GameEventType.Lose, LoseReason.Timeout));
	}
	#endregion
}
