using UnityEngine;

/// <summary>
/// One phaser shot in flight in a story: its sprite, who fired it at whom, and its attack level
/// (the damage it carries counts in levels). The challenge applies the damage when the story
/// reports the shot arrived (EVENT_PHASER_REACHED).
/// </summary>
public class PhaserFire
{
	public GameObject fireObject;
	public Avatar source;
	public Avatar destination;
	public int attackLevel;
}
