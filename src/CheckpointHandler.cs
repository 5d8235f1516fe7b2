/*
 * Declares an empty component with no fields or callbacks of its own.
 */
using UnityEngine;

public class CheckpointHandler : MonoBehaviour { }
