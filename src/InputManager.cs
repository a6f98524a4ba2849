using UnityEngine;

/// <summary>
/// The game scene's input, enabled by CameraController once the board has dropped.
/// </summary>
public class InputManager : MonoBehaviour
{
	public bool tapAt7;
}
