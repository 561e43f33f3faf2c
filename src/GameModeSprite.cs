/*
 * Sets the sprite on the same object to AdventureSprite or TimeAttackSprite for the current game
 * mode, then makes it pixel perfect.
 */
using UnityEngine;

public class GameModeSprite : MonoBehaviour 
{
    public string AdventureSprite;
    public string TimeAttackSprite;
    private UISprite localSprite;

	private void Start()
    {
        localSprite = GetComponent<UISprite>();
        switch(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
        {
            // Any mode other than TimeAttack falls through to the adventure sprite.
            default: //adventure
                localSprite.spriteName = AdventureSprite;
                break;
            case GameMode.TimeAttack:
                localSprite.spriteName = TimeAttackSprite;
                break;
        }
        // Runs after the sprite name changes so the size follows the chosen sprite.
        localSprite.MakePixelPerfect();
	}
}
