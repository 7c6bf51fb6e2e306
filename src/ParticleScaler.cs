/*
 * Rescales the particle effects on one GameObject by a single factor and switches them off and
 * back on. Awake and Start find the ParticleSystem, ParticleEmitter, TrailRenderer,
 * TimedTrailRenderer and PositionConstraint on the same object when they are not assigned, and
 * record their unscaled sizes, speeds and widths as defaults. ScaleParticleEmitter multiplies
 * those defaults by the factor and stores it in AppliedScale, which Start reads to decide whether
 * defaults may still be recorded and to size the ParticleSystem. ParticlesTurnOff disables each
 * emitter it holds and schedules ParticlesTurnOn after TurnBackOn seconds, which re-enables them
 * and restores the recorded trail time.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleScaler : MonoBehaviour
{
    /// <summary>
    /// When true, the transform's local scale is recorded as a default and multiplied along with
    /// the particle sizes; when false, the transform is left alone.
    /// </summary>
    public bool ScaleMesh;

    public ParticleSystem SystemEmitter;

    public ParticleEmitter MeshEmitter;

    public TrailRenderer TrailEmitter;

    public TimedTrailRenderer TimedTrailEmitter;

    /// <summary>
    /// Trail length in seconds, recorded from TrailRenderer.time; ParticlesTurnOff zeroes the trail
    /// time and ParticlesTurnOn writes this value back.
    /// </summary>
    private float DefaultTrailTime;

    private float DefaultTrailLifeTime;

    private Vector3 DefMeshScale;

    private float DefMinSize;

    private float DefMaxSize;

    private float DefAngularVelocity;

    private Vector3 DefWorldVelocity;

    private Vector3 DefLocalVelocity;

    private float DefStartWidth;

    private float DefEndWidth;

    public bool UpdateScale;

    private PositionConstraint PosContraint;

    private float DefStartSize;

    private float DefStartSpeed;

    private Vector3 DefaultTrailScale;

    private float TimedTrailTime;

    /// <summary>
    /// Delay in seconds between ParticlesTurnOff and the scheduled ParticlesTurnOn.
    /// </summary>
    public float TurnBackOn = 0.5f;

    /// <summary>
    /// Factor last passed to ScaleParticleEmitter; it stays 1 until then, and Start treats a value
    /// of 1 as unscaled.
    /// </summary>
    private float AppliedScale = 1;

    public virtual void DisableMeshScaling ()
    {
        // Only later ScaleParticleEmitter calls are affected; a scale already written to the
        // transform is not undone.
        this.ScaleMesh = false;
        return;
    }

    /// <summary>
    /// Awake and Start do the same lookup and recording. Start repeats it while no scale is applied,
    /// so defaults reflect any changes other components made between the two calls.
    /// </summary>
    public virtual void Awake ()
    {
        // GetComponent by type name returns null when the component is absent, and the Unity
        // object check also treats a destroyed component as missing, so later methods look it up
        // again.
        if (!this.MeshEmitter) {
            this.MeshEmitter = this.GetComponent("ParticleEmitter") as ParticleEmitter;
        }
        if (!this.TrailEmitter) {
            this.TrailEmitter = this.GetComponent("TrailRenderer") as TrailRenderer;
        }
        if (!this.TimedTrailEmitter) {
            this.TimedTrailEmitter = this.GetComponent("TimedTrailRenderer") as TimedTrailRenderer;
        }
        if (!this.SystemEmitter) {
            this.SystemEmitter = this.GetComponent("ParticleSystem") as ParticleSystem;
        }
        if (!this.PosContraint) {
            this.PosContraint = this.GetComponent("PositionConstraint") as PositionConstraint;
        }
        if (this.ScaleMesh) {
            this.DefMeshScale = this.transform.localScale;
        }
        if (this.MeshEmitter) {
            this.DefMinSize = this.MeshEmitter.minSize;
            this.DefMaxSize = this.MeshEmitter.maxSize;
            this.DefAngularVelocity = this.MeshEmitter.angularVelocity;
            this.DefWorldVelocity = this.MeshEmitter.worldVelocity;
            this.DefLocalVelocity = this.MeshEmitter.localVelocity;
        }
        if (this.TrailEmitter) {
            this.DefStartWidth = this.TrailEmitter.startWidth;
            this.DefEndWidth = this.TrailEmitter.endWidth;
            this.DefaultTrailTime = this.TrailEmitter.time;
        }
        if (this.SystemEmitter) {
            this.DefStartSize = this.SystemEmitter.startSize;
            this.DefStartSpeed = this.SystemEmitter.startSpeed;
        }
        return;
    }

    public virtual void Start ()
    {
        float emitterScale;
        float constraintScale;
        if (!this.MeshEmitter) {
            this.MeshEmitter = this.GetComponent("ParticleEmitter") as ParticleEmitter;
        }
        if (!this.TrailEmitter) {
            this.TrailEmitter = this.GetComponent("TrailRenderer") as TrailRenderer;
        }
        if (!this.TimedTrailEmitter) {
            this.TimedTrailEmitter = this.GetComponent("TimedTrailRenderer") as TimedTrailRenderer;
        }
        if (!this.SystemEmitter) {
            this.SystemEmitter = this.GetComponent("ParticleSystem") as ParticleSystem;
        }
        if (!this.PosContraint) {
            this.PosContraint = this.GetComponent("PositionConstraint") as PositionConstraint;
        }
        // A scale applied before Start (spawn, then scale) has changed the sizes, so they are
        // not taken as defaults.
        if (this.ScaleMesh && this.AppliedScale == 1) {
            this.DefMeshScale = this.transform.localScale;
        }
        if (this.MeshEmitter && this.AppliedScale == 1) {
            this.DefMinSize = this.MeshEmitter.minSize;
            this.DefMaxSize = this.MeshEmitter.maxSize;
            this.DefAngularVelocity = this.MeshEmitter.angularVelocity;
            this.DefWorldVelocity = this.MeshEmitter.worldVelocity;
            this.DefLocalVelocity = this.MeshEmitter.localVelocity;
        }
        if (this.TrailEmitter && this.AppliedScale == 1) {
            this.DefStartWidth = this.TrailEmitter.startWidth;
            this.DefEndWidth = this.TrailEmitter.endWidth;
            this.DefaultTrailTime = this.TrailEmitter.time;
        }
        if (this.SystemEmitter && this.AppliedScale == 1) {
            this.DefStartSize = this.SystemEmitter.startSize;
            this.DefStartSpeed = this.SystemEmitter.startSpeed;
        }
        // Start sets the ParticleSystem from its recorded defaults at the scale applied so far.
        if (this.SystemEmitter) {
            emitterScale = this.AppliedScale;
            this.SystemEmitter.startSize = this.DefStartSize * emitterScale;
            this.SystemEmitter.startSpeed = this.DefStartSpeed * emitterScale;
            // Without a PositionConstraint the factor is 1, so the clip time depends only on the X
            // scale.
            constraintScale = 1;
            if (this.PosContraint) {
                constraintScale = this.PosContraint.DefaultScale;
            }
            // The ParticleScale clip is played, frozen with speed 0 and parked at a time derived
            // from the X scale, so the clip acts as a pose chosen by scale. Example: localScale.x
            // 2 with constraint DefaultScale 1 gives time 2 × 0.5 × 1 = 1 second.
            this.gameObject.animation.Play();
            this.gameObject.animation["ParticleScale"].speed = 0;
            this.gameObject.animation["ParticleScale"].time = this.transform.localScale.x * 0.5f * constraintScale;
        }
        return;
    }

    public virtual void ScaleParticleEmitter (float scale)
    {
        float scaledX;
        float constraintScale;
        Vector3 scaleX;
        Vector3 scaleY;
        Vector3 scaleZ;
        // Components found only now get their defaults recorded before any scaled value is
        // written, so the multiplication below starts from their unscaled sizes.
        if (!this.MeshEmitter) {
            this.MeshEmitter = this.GetComponent("ParticleEmitter") as ParticleEmitter;
            if (this.MeshEmitter) {
                this.DefMinSize = this.MeshEmitter.minSize;
                this.DefMaxSize = this.MeshEmitter.maxSize;
                this.DefAngularVelocity = this.MeshEmitter.angularVelocity;
                this.DefWorldVelocity = this.MeshEmitter.worldVelocity;
                this.DefLocalVelocity = this.MeshEmitter.localVelocity;
            }
        }
        if (!this.SystemEmitter) {
            this.SystemEmitter = this.GetComponent("ParticleSystem") as ParticleSystem;
            if (this.SystemEmitter) {
                this.DefStartSize = this.SystemEmitter.startSize;
                this.DefStartSpeed = this.SystemEmitter.startSpeed;
            }
        }
        if (!this.PosContraint) {
            this.PosContraint = this.GetComponent("PositionConstraint") as PositionConstraint;
        }
        // Stored before anything is scaled, so a Start that runs after this call skips recording
        // already-scaled values and sizes the ParticleSystem with this factor.
        this.AppliedScale = scale;
        if (this.SystemEmitter) {
            // Each value is computed from the recorded default, not the current one, so calls do
            // not compound: scale 2 then scale 3 leaves startSize at 3 × DefStartSize, for example
            // 0.5 becomes 1.5.
            this.SystemEmitter.startSize = this.DefStartSize * scale;
            this.SystemEmitter.startSpeed = this.DefStartSpeed * scale;
            constraintScale = 1;
            if (this.PosContraint) {
                constraintScale = this.PosContraint.DefaultScale;
            }
            this.gameObject.animation.Play();
            this.gameObject.animation["ParticleScale"].speed = 0;
            // The X scale is read here, before the mesh scaling below writes the transform, so
            // with ScaleMesh on the clip time reflects the scale from before this call.
            this.gameObject.animation["ParticleScale"].time = this.transform.localScale.x * 0.5f * constraintScale;
        }
        if (this.ScaleMesh) {
            // localScale returns a copy, so each axis is changed on a fresh copy and written back.
            // Example: DefMeshScale (1, 2, 1) with scale 3 gives (3, 6, 3).
            scaledX = this.DefMeshScale.x * scale;
            scaleX = this.transform.localScale;
            scaleX.x = scaledX;
            this.transform.localScale = scaleX;
            float scaledY = this.DefMeshScale.y * scale;
            scaleY = this.transform.localScale;
            scaleY.y = scaledY;
            this.transform.localScale = scaleY;
            float scaledZ = this.DefMeshScale.z * scale;
            scaleZ = this.transform.localScale;
            scaleZ.z = scaledZ;
            this.transform.localScale = scaleZ;
        }
        if (this.MeshEmitter) {
            this.MeshEmitter.minSize = this.DefMinSize * scale;
            this.MeshEmitter.maxSize = this.DefMaxSize * scale;
            this.MeshEmitter.angularVelocity = this.DefAngularVelocity * scale;
            this.MeshEmitter.worldVelocity = this.DefWorldVelocity * scale;
            this.MeshEmitter.localVelocity = this.DefLocalVelocity * scale;
        }
        // A trail found here has only its widths recorded; DefaultTrailTime is not set in this
        // method.
        if (!this.TrailEmitter) {
            this.TrailEmitter = this.GetComponent("TrailRenderer") as TrailRenderer;
            if (this.TrailEmitter) {
                this.DefStartWidth = this.TrailEmitter.startWidth;
                this.DefEndWidth = this.TrailEmitter.endWidth;
            }
        }
        if (this.TrailEmitter) {
            this.TrailEmitter.startWidth = this.DefStartWidth * scale;
            this.TrailEmitter.endWidth = this.DefEndWidth * scale;
        }
        return;
    }

    public virtual void ParticlesTurnOff ()
    {
        if (!this.TimedTrailEmitter) {
            this.TimedTrailEmitter = this.GetComponent("TimedTrailRenderer") as TimedTrailRenderer;
        }
        if (!this.MeshEmitter) {
            this.MeshEmitter = this.GetComponent("ParticleEmitter") as ParticleEmitter;
        }
        if (!this.TrailEmitter) {
            this.TrailEmitter = this.GetComponent("TrailRenderer") as TrailRenderer;
        }
        if (this.TrailEmitter) {
            // A zero time leaves the trail no length, and hiding its renderer keeps it from
            // drawing until ParticlesTurnOn.
            this.TrailEmitter.time = 0;
            this.TrailEmitter.renderer.enabled = false;
        }
        if (this.TimedTrailEmitter) {
            this.TimedTrailEmitter.enabled = false;
        }
        // SystemEmitter is not looked up in this method, so the ParticleSystem is switched off
        // only when Awake, Start or ScaleParticleEmitter already found it.
        if (this.SystemEmitter) {
            this.SystemEmitter.enableEmission = false;
            this.SystemEmitter.active = false;
        }
        if (this.MeshEmitter) {
            this.MeshEmitter.emit = false;
        }
        // Invoke calls ParticlesTurnOn by name on this component after TurnBackOn seconds; with
        // the default 0.5 the effect stays off for half a second.
        this.Invoke("ParticlesTurnOn", this.TurnBackOn);
        return;
    }

    public virtual void ResetParticles ()
    {
        // The reset is the same off-then-on cycle and relies on the delayed call scheduled inside
        // ParticlesTurnOff.
        this.ParticlesTurnOff();
        return;
    }

    public virtual void ParticlesTurnOn ()
    {
        // Only references already held are used, so a component that was never found stays
        // untouched; restoring DefaultTrailTime undoes the zero written by ParticlesTurnOff.
        if (this.TrailEmitter) {
            this.TrailEmitter.time = this.DefaultTrailTime;
            this.TrailEmitter.renderer.enabled = true;
        }
        if (this.MeshEmitter) {
            this.MeshEmitter.emit = true;
        }
        if (this.TimedTrailEmitter) {
            this.TimedTrailEmitter.enabled = true;
            this.TimedTrailEmitter.Reset();
        }
        if (this.SystemEmitter) {
            this.SystemEmitter.enableEmission = true;
            this.SystemEmitter.active = true;
        }
        return;
    }

    public virtual void Main ()
    {
        return;
    }
}
