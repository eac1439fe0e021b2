/*
 * The click handler and UnPauseGame both just call GameManager.Instance.Pause.
 */
using UnityEngine;

public class Pause : MonoBehaviour 
{
void OnClick()
{
	GameManager.Instance.Pause();
}

void UnPauseGame()
{
	GameManager.Instance.Pause();
}
}
