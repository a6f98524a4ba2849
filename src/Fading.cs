/*
 * Drives a screen-fade Animator by setting named bool parameters: Start, Flashback, Credits, or
 * one the caller gives, such as Option. BlockFadeMenu also makes the attached CanvasGroup block
 * raycasts while the state is on, so input cannot reach the UI behind it.
 */
using UnityEngine;

/// <summary>
/// Black Fading
/// </summary>
public class Fading : MonoBehaviour 
{
    private Animator _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    public void StartGame()
    {
        _anim.SetBool("Start", true);
    }

    public void BlockFadeMenu(string purpose,bool block)
    {
        _anim.SetBool(purpose,block);
		GetComponent<CanvasGroup>().blocksRaycasts = block;
    }

    public void ShowFlashback(bool blacken)
    {
		Debug.Log("flashback show");
        _anim.SetBool("Flashback",blacken);
    }

    public void ShowCredits(bool show)
    {
		_anim.SetBool("Credits", show);
    }
}
