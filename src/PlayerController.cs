using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's PudgeController; its input comes from the host and is not part of these scripts.
/// </summary>
public class PlayerController : PudgeController {

	public Image boostBarGlow;
}
