/*
 * Holds the on-screen controls and their shoot button; other code shows or hides them through
 * Configuration, whose methods only set a GameObject's active state.
 */
using System;

using UnityEngine;

// Les commandes à l'écran.
public class Controller : MonoBehaviour
{
	public enum ControlType
	{
		Touchi
	}

	[Serializable]
	public class ControlConfiguration
	{
		public GameObject Controls;
		public GameObject ShootButton;

		public void HideControls()
		{
			Controls.SetActive(false);
		}

		public void ShowControls()
		{
			Controls.SetActive(true);
		}

		public void DisableShootButton()
		{
			ShootButton.SetActive(false);
		}

		public void EnableShootButton()
		{
			ShootButton.SetActive(true);
		}
	}

	public ControlConfiguration Configuration = new ControlConfiguration();
}
