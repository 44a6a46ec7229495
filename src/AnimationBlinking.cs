/*
 * Fades a sprite's alpha back and forth with DOTween: Play starts a fade down, and each finished
 * tween starts the opposite fade.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AnimationBlinking : BaseAnimation {

	public float Delay;

    private SpriteRenderer sprite;
	public float Speed = 1f ;
	public float Transparent = 0.2f;
	public float Opaque = 1f;

    private void Start() {
        sprite = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        if (PlayOnAwake)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        Stop();
    }

    public void Play()
    {
        active = true;
        fadeIn();
    }

    void fadeIn()
	{
		// This check runs before each half-cycle, so clearing active ends the loop once the
		// current half-second tween completes.
		if( active )
            DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, Transparent, 0.5f).OnComplete(fadeOut);
	}

	void fadeOut()
	{
		if( active )
            DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, Opaque, 0.5f).OnComplete(fadeIn);
	}
}
