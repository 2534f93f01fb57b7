using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Security.Cryptography;

/// <summary>
/// Serializable lets Unity show and save these fields as a nested Inspector group.
/// </summary>
[System.Serializable]
public class LevelDebugging
{
	[Header("Load Level")]
	public int levelNumber;
	
	[Header("Level Objectives")]
	public int objectivesLeft;
	
	/// <summary>
	/// Hidden from the Inspector but still serialized by Unity.
	/// </summary>
	[HideInInspector]
	public float levelTime;
}

[System.Serializable]
public class PlayerSelectionUI
{
	[Header("UI")]
	public GameObject loadingScreen;
	public GameObject nextPlayerButton;
	public GameObject previousPlayerButton;
	public GameObject purchaseButton;
	public GameObject lockIcon;
	public GameObject alertMessage;
	
	public Button playButton;
	
	public Text totalCoinsText;
	public Text playerCoinsRequiredText;
	
	[Header("Statistics Objects")]
	public Image speedBar;
	public Image handlingBar;
	public Image accelerationBar;
}

/// <summary>
/// The level's state: which level is loaded, the objectives left, the driving controls and the
/// end-of-level panels.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region Singleton
	public static GameManager Instance;
	#endregion
	
	public LevelDebugging levelDebugging;
	public GameObject player;
	
	[Header("UI")]
	public CanvasGroup controlCanvas;
	public GameObject levelCompletePanel;
	public GameObject levelFailedPanel;
	
	[HideInInspector]
	public int currentLevel;
	[HideInInspector]
	public int objectives;
	
	void Awake()
	{
		Instance = this;
		currentLevel = levelDebugging.levelNumber;
		objectives = levelDebugging.objectivesLeft;
	}
	
	public GameObject ReturnPlayer()
	{
		return player;
	}
	
	/// <summary>
	/// Shows (1, true) or hides (0, false) the driving controls.
	/// </summary>
	public void HandleControlCanvas(int alpha, bool interactable)
	{
		controlCanvas.alpha = alpha;
		controlCanvas.interactable = interactable;
	}
	
	/// <summary>
	/// Counts one objective done; the level is complete when none is left.
	/// </summary>
	public void TaskComplete()
	{
		objectives--;
		if (objectives <= 0)
		{
			levelCompletePanel.SetActive(true);
		}
	}
	
	public void GameLoose()
	{
		levelFailedPanel.SetActive(true);
	}
}
