/*
 * Keeps a static handle to the last awoken controller, a running token total and the tutorial
 * image. DisplayTutorial shows a sprite there, and any left-button release in Update hides it,
 * after which IsTutorialDisplayed reports false.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControllerScript : MonoBehaviour
{
	public Image tutorialImage;

	public static GameControllerScript instance { get; private set; }
	public int tokens { get; private set; }

	protected void Awake()
	{
		instance = this;
	}

	protected void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			tutorialImage.gameObject.SetActive(false);
		}
	}

	public void DisplayTutorial(Sprite sprite)
	{
		tutorialImage.sprite = sprite;
		tutorialImage.gameObject.SetActive(true);
	}

	public bool IsTutorialDisplayed()
	{
		return tutorialImage.gameObject.activeSelf;
	}

	public void SetTimeScale(float timeScale)
	{
		Time.timeScale = timeScale;
	}

	public void AwardTokens(int count, string text)
	{
		tokens += count;
	}
}
