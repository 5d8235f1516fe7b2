/*
 * Keeps the game state, and the sound from its last change, behind a static Instance set in Awake.
 * The plain ChangeState clears the sound, and the two-argument one then sets it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public Gameplayscript gameplayScript;
	public enum GameState { GAMEPLAY, LEVELCOMPLETE, CRASHED, LEVELOUTOFTIME }
	public enum SoundState { LEVELSUCCESSSOUND, LEVELFAILSOUND }
	public SoundState? currentSound;
	GameState currentState;

	void Awake()
	{
		Instance = this;
	}

	public GameState GetCurrentGameState()
	{
		return currentState;
	}

	public void ChangeState(GameState state)
	{
		currentState = state;
		currentSound = null;
		Debug.Log("GameState: " + state);
	}

	public void ChangeState(SoundState sound, GameState state)
	{
		ChangeState(state);
		currentSound = sound;
	}
}
