/*
 * A trigger switch that acts on the objects in Targets when MainBlob enters it. According to
 * Action, it turns their gravity objects, particle emission, emitters and animations on or off, or
 * it swaps a particle prefab and flips the sign of gravity. Start caches the targets' Gravity and
 * ParticleSystem components, and the timed coroutines reuse those lists. When DoForSeconds is
 * above zero, the trigger schedules the opposite coroutine. On a checkpoint respawn, the switch
 * can undo its action. With AnimateOnTarget set, the trigger only plays an Animation on each
 * target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class MultiSwitch : MonoBehaviour
{
    /// <summary>
    /// With NONE, the targets are left unchanged, but OnTriggerEnter still sets the panel's off
    /// material and shows the trails.
    /// </summary>
    public enum ActionTypes
    {
        NONE,
        ACTIVATE,
        DEACTIVATE,
        SWAP
    };

    /// <summary>
    /// The state is read from names that contain "PTCL_" plus a colour and a direction. It only
    /// selects the vertical offset used for a swapped prefab.
    /// </summary>
    public enum ParticleState
    {
        REDUP,
        REDDOWN,
        BLUEUP,
        BLUEDOWN
    };

    /// <summary>
    /// Supplies the four trail materials used by ShowTrails and HideTrails.
    /// </summary>
    public MultiSwitchMetaRef MetaRef;

    /// <summary>
    /// Hidden in the inspector but still serialized, so the stored value is kept.
    /// </summary>
    [HideInInspector, SerializeField]
    public ActionTypes Action;

    /// <summary>
    /// Put into slot 1 of the parent's mesh_panel when the switch is triggered.
    /// </summary>
    [HideInInspector]
    public Material OffMaterial;

    /// <summary>
    /// Overwritten in Start from slot 1 of mesh_panel when that panel exists. ButtonTrimOff writes
    /// it back.
    /// </summary>
    [HideInInspector]
    public Material DefaultTrimMaterial;

    /// <summary>
    /// Its name is parsed by GetStateFromPrefab. A name without "PTCL_" and a colour and direction
    /// reads as REDUP.
    /// </summary>
    [HideInInspector]
    public GameObject SwapPrefab;

    [HideInInspector]
    public Material SwapTrim;

    [HideInInspector]
    public Material SwapPanel;

    /// <summary>
    /// Each timed coroutine waits this long before acting. Above zero, a trigger schedules the
    /// opposite coroutine, and the trails change when that coroutine runs.
    /// </summary>
    [HideInInspector]
    public float DoForSeconds;

    [HideInInspector]
    public string m_swapParticleList;

    [HideInInspector]
    public string m_switchMaterial;

    [HideInInspector]
    public bool AnimateOnTarget;

    public List<GameObject> Targets;

    public List<GameObject> TargetTrails;

    /// <summary>
    /// When not null, each array replaces the whole material list of every MeshRenderer under a
    /// target.
    /// </summary>
    public Material[] TargetActiveMaterials;
    public Material[] TargetInactiveMaterials;

    public bool RevertOnReset;
    public GameObject CheckPoint;

    /// <summary>
    /// Filled in Start only when AnimateOnTarget is false. Otherwise both lists stay empty and the
    /// coroutines change no gravity or particles.
    /// </summary>
    private List<ParticleSystem> m_particleSystems = new List<ParticleSystem>();
    private List<Gravity> m_gravities = new List<Gravity>();
    /// <summary>
    /// Holds the most recent instantiated swap prefab and the particle object it replaced.
    /// SwapRevertAfterSeconds reads these.
    /// </summary>
    private GameObject m_AfterSwapPrefab;
    private GameObject m_BeforeSwapPrefab;
    /// <summary>
    /// The panel and trim materials saved before a swap, so the revert can put them back.
    /// </summary>
    private Material m_BeforeSwapPanel;
    private Material m_BeforeSwapTrim;

    /// <summary>
    /// Stays at REDUP, the enum's zero value, if no cached particle name matches.
    /// </summary>
    private ParticleState m_particleState;

    public float OffSetValue = 30;

	[HideInInspector]
	public bool OnlyPlayFirstAnimation = true;

    /// <summary>
    /// Once true, OnTriggerEnter ignores the player until a checkpoint respawn clears it.
    /// </summary>
    private bool m_wasSwapped = false;

    void Start()
    {
        // The listener added here is removed in OnDestroy, so the two calls must stay paired.
        LevelEvent.addEventListener(HandleLevelEvent);

        if (AnimateOnTarget == false)
        {
            foreach (GameObject target in Targets)
            {
                if (target)
                {
                    // Passing true includes inactive objects, so gravities that start switched off
                    // can still be activated later.
                    Gravity[] gravities = target.GetComponentsInChildren<Gravity>(true);
                    foreach (Gravity gravity in gravities)
                    {
                        m_gravities.Add(gravity);
                    }

                    // Without the true flag, particle systems on inactive objects are not cached.
                    ParticleSystem[] particles = target.GetComponentsInChildren<ParticleSystem>();

                    foreach (ParticleSystem p in particles)
                    {
                        m_particleSystems.Add(p);
                        // Each call can overwrite m_particleState, so the last matching particle
                        // across all targets decides it.
                        AssignParticleState(p);
                    }
                }
            }
        }

        //find the trim of this node
        Transform panel = this.transform.parent.Find("mesh_panel");
        // Slot 1 of the panel holds the trim, so the panel needs at least two materials.
        if (null != panel)
            DefaultTrimMaterial = panel.renderer.materials[1];
    }

    void OnDestroy()
    {
        LevelEvent.removeEventListener(HandleLevelEvent);
    }

    void HandleLevelEvent(string LevelName, int LevelNumber, LevelEvent.LevelState State)
    {
        // Only CHECKPOINT_RESPAWN is handled; other level states are ignored.
        if (LevelEvent.LevelState.CHECKPOINT_RESPAWN == State)
        {
            if (RevertOnReset == false)
            {
                return;
            }

            if ((null == CheckPoint) || (null == CheckPoint.GetComponentInChildren<AnimateOnTarget>()))
            {
                return;
            }

            AnimateOnTarget targetAnim = CheckPoint.GetComponentInChildren<AnimateOnTarget>();

            // The action is undone only while the checkpoint is still unreached. A reached
            // checkpoint keeps the switch's effect.
            if (false == targetAnim.IsCheckPointReached())
            {
                // Starts the coroutine that does the opposite of Action, by name.
                if (Action == ActionTypes.ACTIVATE)
                {
                    StartCoroutine("DeactivateAfterSeconds", 0);
                }
                else if (Action == ActionTypes.DEACTIVATE)
                {
                    StartCoroutine("ActivateAfterSeconds", 0);
                }
                else if (Action == ActionTypes.SWAP)
                {
                    StartCoroutine("SwapRevertAfterSeconds", 0);
                    // Cleared at once, so the trigger works again even before the revert coroutine
                    // has run.
                    this.m_wasSwapped = false;
                }

                HideTrails();

                ButtonTrimOff();
            }
        }
    }

    /// <summary>
    /// Keeps slot 0 of the parent's panel and puts DefaultTrimMaterial back in slot 1. This undoes
    /// the OffMaterial set by OnTriggerEnter.
    /// </summary>
    void ButtonTrimOff()
    {
        Transform panel = this.transform.parent.Find("mesh_panel");
        if (null != panel)
        {
            Material[] panelMaterials = new Material[]
                                            {
                                                panel.renderer.materials[0],
                                                DefaultTrimMaterial
                                            };
            panel.renderer.materials = panelMaterials;
        }
    }

    /// <summary>
    /// Undoes a swap: destroys the instantiated prefab, re-enables the hidden particle objects,
    /// negates gravity back and restores the saved panel and trim.
    /// </summary>
    IEnumerator SwapRevertAfterSeconds()
    {
        yield return new WaitForSeconds(DoForSeconds);

        // Null when no swap happened or when the swap was already reverted, so the body runs at
        // most once per swap.
        if (null != m_AfterSwapPrefab)
        {
            Destroy(m_AfterSwapPrefab.gameObject);
            m_AfterSwapPrefab = null;

            // Every cached particle object is re-enabled, including the ones the swap hid.
            m_BeforeSwapPrefab.gameObject.SetActive(true);
            foreach (ParticleSystem particle in m_particleSystems)
            {
                particle.gameObject.SetActive(true);
            }

            foreach (GameObject t in Targets)
            {
                if (t == null) { continue; }

                // Revert Gravity
                foreach (Gravity gravity in t.GetComponentsInChildren<Gravity>(true))
                {
                    // Negating again restores the sign flipped by the swap, once for each gravity
                    // under each target, as the swap flipped it.
                    gravity.Amount = gravity.Amount * -1.0f;
                }

                // Each target's panel gets the single saved pair back. OnTriggerEnter overwrites
                // that pair for each swapped target, so the pair comes from the last target that
                // had a mesh_panel.
                Transform meshpanel = t.transform.FindChild("mesh_panel");
                if (null != meshpanel && null != meshpanel.renderer)
                {
                    Material[] materials = new Material[] {this.m_BeforeSwapPanel, this.m_BeforeSwapTrim};
                    meshpanel.renderer.materials = materials;
                }
            }

        }

        // Trails change only when the switch is timed.
        if (DoForSeconds > 0.0f)
        {
            HideTrails();
        }
    }

    IEnumerator ActivateAfterSeconds()
    {
        yield return new WaitForSeconds(DoForSeconds);

        foreach (GameObject t in Targets)
        {
            if (t == null) { continue; }

            // m_gravities holds the gravities of all targets, so this pass repeats once per
            // non-null target and sets the same state each time.
            foreach (Gravity gravity in m_gravities)
            {
                gravity.gameObject.SetActive(true);
            }

            foreach (ParticleSystem particle in m_particleSystems)
            {
                particle.enableEmission = true;
            }

            // The emitter animation is searched for among the target's children.
            var emitterAnimation = t.GetComponentInChildren<OnOffAnimation>();
            if (emitterAnimation)
            {
                emitterAnimation.TurnOnWhenExpires(DoForSeconds);
            }
        }

        if (DoForSeconds > 0.0f)
        {
            ShowTrails();
        }
    }

    IEnumerator DeactivateAfterSeconds()
    {
        yield return new WaitForSeconds(DoForSeconds);

        foreach (GameObject t in Targets)
        {
            if (t == null)
            {
                continue;
            }

            foreach (Gravity gravity in m_gravities)
            {
                gravity.gameObject.SetActive(false);
            }

            foreach (ParticleSystem particle in m_particleSystems)
            {
                particle.enableEmission = false;
            }

            // Told to turn back on after DoForSeconds, the mirror of ActivateAfterSeconds.
            OnOffAnimation emitterAnimation = t.GetComponentInChildren<OnOffAnimation>();
            if (emitterAnimation)
            {
                emitterAnimation.TurnOffWhenExpires(DoForSeconds);
            }
        }

        if (DoForSeconds > 0.0f)
        {
            HideTrails();
        }

        // The button trim goes back to its default whether or not the switch is timed.
        ButtonTrimOff();
    }

    void OnTriggerEnter(Collider other)
    {
        // A switch that has already swapped ignores further entries until a respawn clears the
        // flag.
        if (this.m_wasSwapped) { return; }

        // The name must match "MainBlob" exactly.
        if (other.name.Equals("MainBlob"))
        {
            foreach (GameObject targetObj in Targets)
            {
                if (targetObj == null)
                {
                    continue;
                }

                if (AnimateOnTarget == false)
                {
                    Gravity[] gravities = targetObj.GetComponentsInChildren<Gravity>(true);

                    // Everything in this loop runs once per Gravity. A target with no Gravity gets
                    // no material or gravity change here.
                    foreach (Gravity gravity in gravities)
                    {
                        if (Action == ActionTypes.ACTIVATE)
                        {
                            // -- Materials

                            MeshRenderer[] targetMeshRenders = targetObj.GetComponentsInChildren<MeshRenderer>(true);
                            // Every renderer under the target is reassigned again on each gravity
                            // pass.
                            foreach (MeshRenderer renderer in targetMeshRenders)
                            {
                                if (TargetActiveMaterials != null)
                                {
                                    renderer.materials = TargetActiveMaterials;
                                }
                            }

                            gravity.gameObject.SetActive(true);

                            if (DoForSeconds > 0.0f)
                            {
                                // Cancels every pending coroutine on this switch, including a
                                // revert, so re-triggering restarts the countdown.
                                StopAllCoroutines();
                                StartCoroutine("DeactivateAfterSeconds");
                            }

                        }
                        else if (Action == ActionTypes.DEACTIVATE)
                        {
                             // -- Materials

                            MeshRenderer[] targetMeshRenders = targetObj.GetComponentsInChildren<MeshRenderer>(true);
                            foreach (MeshRenderer renderer in targetMeshRenders)
                            {
                                if (TargetInactiveMaterials != null)
                                {
                                    renderer.materials = TargetInactiveMaterials;
                                }
                            }

                            gravity.gameObject.SetActive(false);

                            if (DoForSeconds > 0.0f)
                            {
                                StopAllCoroutines();
                                StartCoroutine("ActivateAfterSeconds");
                            }
                        }
                        else if (Action == ActionTypes.SWAP)
                        {
                            // Swap gravity force
                            gravity.Amount = gravity.Amount * -1.0f;
                        }
                    }

                    // Built inside the particle loop and run once after it.
                    Action changePrefab = null;

                    ParticleSystem[] particles = targetObj.GetComponentsInChildren<ParticleSystem>();

                    foreach (ParticleSystem particle in particles)
                    {
                        if (Action == ActionTypes.ACTIVATE)
                        {
                            particle.enableEmission = true;
                        }
                        else if (Action == ActionTypes.DEACTIVATE)
                        {
                            particle.enableEmission = false;
                        }
                        else if (Action == ActionTypes.SWAP)
                        {
                            Vector3 vectorOffset = Vector3.zero;
                            // Example: with m_particleState REDUP, a SwapPrefab named
                            // "PTCL_BlueDown" and OffSetValue 30, the new prefab sits 30 units
                            // above the old particle. Combinations not listed keep a zero offset.
                            switch (this.m_particleState)
                            {
                                    case ParticleState.REDUP:
                                        if (MultiSwitch.ParticleState.BLUEDOWN == GetStateFromPrefab(SwapPrefab.name))
                                        {
                                            vectorOffset = new Vector3(0.0f, this.OffSetValue, 0.0f);
                                        }
                                        break;
                                    case ParticleState.REDDOWN:
                                        if (MultiSwitch.ParticleState.BLUEUP == GetStateFromPrefab(SwapPrefab.name))
                                        {
                                            vectorOffset = new Vector3(0.0f, -this.OffSetValue, 0.0f);
                                        }
                                        break;
                                    case ParticleState.BLUEUP:
                                        if (MultiSwitch.ParticleState.REDDOWN == GetStateFromPrefab(SwapPrefab.name))
                                        {
                                            vectorOffset = new Vector3(0.0f, this.OffSetValue, 0.0f);
                                        }
                                        break;
                                    case ParticleState.BLUEDOWN:
                                        if (MultiSwitch.ParticleState.BLUEDOWN == GetStateFromPrefab(SwapPrefab.name))
                                        {
                                            vectorOffset = new Vector3(0.0f, -this.OffSetValue, 0.0f);
                                        }
                                        else if (MultiSwitch.ParticleState.REDUP == GetStateFromPrefab(SwapPrefab.name))
                                        {
                                            vectorOffset = new Vector3(0.0f, -this.OffSetValue, 0.0f);
                                        }
                                        break;
                            }

                            // Every particle under the target is hidden. changePrefab is replaced
                            // on each pass, though, so only the action built on the last pass
                            // runs, and one prefab is made per target.
                            particle.gameObject.SetActive(false);
                            changePrefab = new Action(() =>
                            {
                                this.m_BeforeSwapPrefab = particle.gameObject;
                        

                                this.m_AfterSwapPrefab = (GameObject) Instantiate(SwapPrefab,
                                                    this.m_BeforeSwapPrefab.transform.position,
                                                    this.m_BeforeSwapPrefab.transform.rotation);

                                this.m_AfterSwapPrefab.name = SwapPrefab.name;
                                // Position is set after parenting, so the new object lands at the
                                // old particle's world position plus the offset.
                                this.m_AfterSwapPrefab.transform.parent = this.m_BeforeSwapPrefab.transform.parent;
                                this.m_AfterSwapPrefab.transform.position = this.m_BeforeSwapPrefab.transform.position + vectorOffset;
                                this.m_wasSwapped = true;
                            });
                        }
                    }
                    // Null when Action is not SWAP or when the target has no active particle
                    // system.
                    if (changePrefab != null)
                    {
                        changePrefab();
                    }

                    if (Action == ActionTypes.SWAP)
                    {
                        Transform meshpanTransform = targetObj.transform.FindChild("mesh_panel");
                        if (null != meshpanTransform && null != meshpanTransform.renderer)
                        {
                            // Saved before replacement, so the revert can restore them. Each
                            // swapped target overwrites the saved pair.
                            this.m_BeforeSwapPanel = meshpanTransform.renderer.materials[0];
                            this.m_BeforeSwapTrim = meshpanTransform.renderer.materials[1];
                            Material[] materials = new Material[] { this.SwapPanel, this.SwapTrim };
                            meshpanTransform.renderer.materials = materials;
                        }
                    }

                    // The emitter is looked up only on the target itself, while the animation
                    // below is searched for among its children.
                    var emitter = targetObj.GetComponent<OnOffEmitter>();
                    if (emitter)
                    {
                        if (Action == ActionTypes.ACTIVATE)
                        {
                            emitter.TurnOn();
                            emitter.TurnOffWhenExpires(DoForSeconds);

                            if (DoForSeconds > 0.0f)
                            {
                                StopAllCoroutines();
                                StartCoroutine("DeactivateAfterSeconds");
                            }
                        }
                        else if (Action == ActionTypes.DEACTIVATE)
                        {
                            emitter.TurnOff();
                            emitter.TurnOnWhenExpires(DoForSeconds);

                            if (DoForSeconds > 0.0f)
                            {
                                StopAllCoroutines();
                                StartCoroutine("ActivateAfterSeconds");
                            }
                        }
                    }

                    var emitterAnimation = targetObj.GetComponentInChildren<OnOffAnimation>();
                    if (emitterAnimation)
                    {
                        if (Action == ActionTypes.ACTIVATE)
                        {
                            emitterAnimation.TurnOn();
                            emitterAnimation.TurnOffWhenExpires(DoForSeconds);

                            if (DoForSeconds > 0.0f)
                            {
                                StopAllCoroutines();
                                StartCoroutine("DeactivateAfterSeconds");
                            }
                        }
                        else if (Action == ActionTypes.DEACTIVATE)
                        {
                            emitterAnimation.TurnOff();

                            // A DoForSeconds of exactly -1 leaves the animation off, with no timed
                            // turn-on.
                            if (DoForSeconds != -1.0f)
                            {
                                emitterAnimation.TurnOnWhenExpires(DoForSeconds);

                                if (DoForSeconds > 0.0f)
                                {
                                    StopAllCoroutines();
                                    StartCoroutine("ActivateAfterSeconds");
                                }
                            }
                        }
                    }
                }
                else
                {
					// Only play the first available animation
					if(OnlyPlayFirstAnimation) {
	                    // Only the first AnimationState the enumeration yields is played, at
	                    // normal speed. When OnlyPlayFirstAnimation is false, nothing is played.
	                    var animation = targetObj.GetComponent<Animation>();
	
	                    if (null != animation)
	                    {
	                        foreach (AnimationState state in animation)
	                        {
	                            state.speed = 1.0f;
	                            animation.Play(state.name);
	                            break;
	                        }
	                    }
					}
                }
            }

            // The button shows its pressed state: slot 0 is kept and OffMaterial goes into slot 1.
            var panel = transform.parent.Find("mesh_panel");
            if (null != panel)
            {
                Material[] panelMaterials = new Material[]
                                                {
                                                    panel.renderer.materials[0],
                                                    OffMaterial
                                                };
                panel.renderer.materials = panelMaterials;
            }

            // The trails light up after every trigger, whatever the Action.
            ShowTrails();
        }
    }

    /// <summary>
    /// Names without "PTCL_" leave the state unchanged. UP is tested before DOWN, so a name that
    /// contains both reads as UP.
    /// </summary>
    void AssignParticleState(ParticleSystem p)
    {
        if (p.name.ToUpper().Contains("PTCL_"))
        {
            if (p.name.ToUpper().Contains("RED") && (p.name.ToUpper().Contains("UP")))
            {
                this.m_particleState = ParticleState.REDUP;
            }
            else if (p.name.ToUpper().Contains("RED") && (p.name.ToUpper().Contains("DOWN")))
            {
                this.m_particleState = ParticleState.REDDOWN;
            }
            else if (p.name.ToUpper().Contains("BLUE") && (p.name.ToUpper().Contains("UP")))
            {
				this.m_particleState = ParticleState.BLUEUP;
            }
            else if (p.name.ToUpper().Contains("BLUE") && (p.name.ToUpper().Contains("DOWN")))
            {
				this.m_particleState = ParticleState.BLUEDOWN;
            }
        }
    }

    /// <summary>
    /// Uses the same matching as AssignParticleState, but falls back to REDUP when nothing matches.
    /// </summary>
    ParticleState GetStateFromPrefab(string name)
    {
        ParticleState particleState = ParticleState.REDUP;

        if (name.ToUpper().Contains("PTCL_"))
        {
            if (name.ToUpper().Contains("RED") && (name.ToUpper().Contains("UP")))
            {
                particleState = ParticleState.REDUP;
            }
            else if (name.ToUpper().Contains("RED") && (name.ToUpper().Contains("DOWN")))
            {
                particleState = ParticleState.REDDOWN;
            }
            else if (name.ToUpper().Contains("BLUE") && (name.ToUpper().Contains("UP")))
            {
                particleState = ParticleState.BLUEUP;
            }
            else if (name.ToUpper().Contains("BLUE") && (name.ToUpper().Contains("DOWN")))
            {
                particleState = ParticleState.BLUEDOWN;
            }
        }

        return particleState;
    }

    /// <summary>
    /// A renderer whose parent name contains "ANGLE", in any case, gets the angle material. All of
    /// a renderer's slots are replaced by that one material.
    /// </summary>
    void ShowTrails()
    {
        foreach (GameObject trailParentObj in TargetTrails)
        {
            MeshRenderer[] trailRenderers = trailParentObj.GetComponentsInChildren<MeshRenderer>();

            foreach (MeshRenderer r in trailRenderers)
            {
                Material mat = MetaRef.m_switchTrimLightingOn;
                
                if(r.gameObject.transform.parent.name.ToUpper().Contains("ANGLE")) {
                    mat = MetaRef.m_switchTrimLightingAngleOn;
                }

                Material[] materialArray = new Material[] {mat};
                r.renderer.materials = materialArray;
            }
        }
    }

    /// <summary>
    /// Mirrors ShowTrails, using the materials without the On suffix.
    /// </summary>
    void HideTrails()
    {
        foreach (GameObject trailParentObj in TargetTrails)
        {
            MeshRenderer[] trailRenderers = trailParentObj.GetComponentsInChildren<MeshRenderer>();

            foreach (MeshRenderer r in trailRenderers)
            {
                Material mat = MetaRef.m_switchTrimLighting;
                
                if(r.gameObject.transform.parent.name.ToUpper().Contains("ANGLE")) {
                    mat = MetaRef.m_switchTrimLightingAngle;
                }

                Material[] materialArray = new Material[] {mat};
                r.renderer.materials = materialArray;
            }
        }
    }
}
