using UnityEngine;

/// <summary>
/// One skin under GameManager.skinsHead; a two-part skin has skinSprite1.
/// </summary>
public class SkinController : MonoBehaviour {

	public Sprite skinSprite;
	public Sprite skinSprite1;
	public Sprite skinSpriteHook;
}
