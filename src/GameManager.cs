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
