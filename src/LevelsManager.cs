/*
 * Only carries LevelData, which Play.Load adds with RequirePoints set to 100.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour
{
	public LevelData levelData;
}
