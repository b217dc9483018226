/*
 * Shows the level's state in four text meshes: LevelManager's GameEvent updates progress and
 * result, UpdateTimer sets the time, and StartCountdown counts 3, 2, 1 before unpausing the
 * LevelManager and raising UiEvent with CountdownDone.
 */
using System.Collections;

using UnityEngine;

// Affiche l'état de la partie et le compte à rebours.
public class UIManager : MonoBehaviour
{
	public enum UiEventType
	{
		CountdownDone
	}

	public delegate void UiEventHandler(UiEventType eventType);

	public event UiEventHandler UiEvent;

	public LevelManager LevelManager;

	public TextMesh ProgressText;
	public TextMesh TimerText;
	public TextMesh CountdownText;
	public TextMesh ResultText;

	private void Awake()
	{
		// This class never removes the handler it adds here.
		LevelManager.GameEvent += HandleGameEvent;
	}

	public void UpdateTimer(float remainingTime)
	{
		// Format 0 rounds to a whole number, so 12.6 shows 13.
		TimerText.text = remainingTime.ToString("0");
	}

	public void StartCountdown()
	{
		StartCoroutine(Countdown());
	}

	private void HandleGameEvent(LevelManager.GameEventType eventType, object data)
	{
		switch (eventType)
		{
			case LevelManager.GameEventType.ProgressUpdated:
				// For this event the data must be a LevelManager.Progress, or the cast throws.
				var progress = (LevelManager.Progress)data;
				ProgressText.text = progress.CurrentProgress + "/" + progress.Goal;
				break;
			case LevelManager.GameEventType.Win:
				ResultText.text = "Win: " + data + " stars";
				break;
			case LevelManager.GameEventType.Lose:
				ResultText.text = "Lose: " + data;
				break;
		}
	}

	// Le jeu est en pause pendant le compte à rebours : il se mesure en temps réel.
	private IEnumerator Countdown()
	{
		for (int i = 3; i > 0; i--)
		{
			CountdownText.text = i.ToString();
			float end = Time.realtimeSinceStartup + 1;
			while (Time.realtimeSinceStartup < end)
				yield return null;
		}

		CountdownText.text = "";
		LevelManager.UnPauseGame();
		// Raised with no null check, so a handler must be subscribed by the time the countdown
		// ends.
		UiEvent(UiEventType.CountdownDone);
	}
}
