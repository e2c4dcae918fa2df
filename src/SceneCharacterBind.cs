using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Binds one character of a playing story to what shows it: its id in the story, the avatar (or,
/// for a screen or generic animation, a plain sprite object), the animation it plays, where it
/// walks from and to in this scene, and, for frame-by-frame animations, the frames still to show
/// and the timer of the current frame.
/// </summary>
public class SceneCharacterBind
{
	public string ObjectCode;
	public Avatar ObjectAvatar;
	public GameObject Object;
	public STAnimation ObjectAnimation;
	public Vector3 StartPosition;
	public Vector3 TargetPosition;
	public List<Sprite> AnimationFrames;
	public Timer AnimationTimer;
	public float TimerDuration;
}
