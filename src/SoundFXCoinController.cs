/*
 * Plays the coin sound each time a GET_COIN message arrives and ignores the coin value it carries.
 */
using UnibusEvent;
using UnityEngine;

public class SoundFXCoinController : SoundFX
{
    protected override void Init()
    {
        this.BindUntilDisable(ShapeController.Identifier + ShapeController.Event.GET_COIN, (int _) => { PlaySound(Sound.GET_COIN); });
    }
}
