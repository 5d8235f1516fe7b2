/*
 * Holds per-level settings: start transform, points needed to complete, start speed in [-1,1], and
 * checkpoint handler.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
	public Transform StartPosition;
	public int RequirePoints;
	[Range(-1,1)]
	public float planeStartSpeed;
	public CheckpointHandler levelCheckpointHandler;
	
}
