/*
 * Drives level-specific animation for two doors and a gong. Reset calls reattach the gong to this
 * object's parent and slide the doors open. ScoreCard slides them shut. A trigger plays the gong
 * sound and particles when sound is enabled in PlayerPrefs.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class LotusLevel : MonoBehaviour
{
    public GameObject LeftDoor;
    public GameObject RightDoor;
    public GameObject GongSound;
    public GameObject Gong;
    public GameObject GongShaker;
    public ParticleSystem GongFX;
    public bool EnableSound;

    private Vector3 GongDefPosition;

    /// <summary>
    /// ResetPlayer and ResetFrame do the same thing: they re-enable the gong sound, restore the
    /// gong's parent and reopen the doors.
    /// </summary>
    public virtual void ResetPlayer()
    {
        EnableSound = true;
        if (Gong.transform.parent != transform.parent)
            Gong.transform.parent = transform.parent;

        OpenDoors();
    }

    public virtual void ResetFrame()
    {
        EnableSound = true;
        if (Gong.transform.parent != transform.parent)
            Gong.transform.parent = transform.parent;


        OpenDoors();
    }

    public virtual void Awake()
    {
        GongFX.Stop();
        // Awake stores the shaker's starting local position so that ResetParticle can put it back.
        GongDefPosition = GongShaker.transform.localPosition;
    }

    public virtual void ScoreCard()
    {
        CloseDoors();
    }

    public virtual void OpenDoors()
    {
        // iTween tweens the doors' x to +150 and -150 over 4 seconds with a sine ease-out.
        Hash leftArgs = new Hash();
        leftArgs.Add("x", 150);
        leftArgs.Add("easetype", "easeOutSine");
        leftArgs.Add("time", 4);
        iTween.MoveTo(LeftDoor, leftArgs);

        Hash rightArgs = new Hash();
        rightArgs.Add("x", -150);
        rightArgs.Add("easetype", "easeOutSine");
        rightArgs.Add("time", 4);
        iTween.MoveTo(RightDoor, rightArgs);
    }

    public virtual void CloseDoors()
    {
        // Both doors return to x 0 over 5 seconds with a bounce ease-out.
        Hash leftArgs = new Hash();
        leftArgs.Add("x", 0);
        leftArgs.Add("easetype", "easeOutBounce");
        leftArgs.Add("time", 5);
        iTween.MoveTo(LeftDoor, leftArgs);

        Hash rightArgs = new Hash();
        rightArgs.Add("x", 0);
        rightArgs.Add("easetype", "easeOutBounce");
        rightArgs.Add("time", 5);
        iTween.MoveTo(RightDoor, rightArgs);
    }

    public virtual void DoActivateTrigger()
    {
        // Effects run only when the "SOUND" preference is exactly 1 and EnableSound is set.
        if (PlayerPrefs.GetInt("SOUND") == 1 && EnableSound)
        {
            GongSound.audio.Play();
            GongFX.Play();
            // Invoke calls the method by its string name, so renaming StopParticle would silently
            // stop the particles from being stopped after 3 seconds.
            Invoke("StopParticle", 3.0F);
        }
    }

    public virtual void ResetParticle()
    {
        GongShaker.transform.localPosition = GongDefPosition;
    }

    public virtual void StopParticle()
    {
        GongFX.Stop();
    }
}
