/*
 * Cycles a set of particle systems and a collider on and off, swaps a panel's materials to match,
 * and can refill a battery slider while off. After StartDelay, a 0.02-second poll alternates
 * RangeOff seconds off and RangeOn seconds on. The same poll restarts the battery tick whenever
 * its flag is set. TurnOn and TurnOff show or hide at once or after a delay without touching the
 * cycle's flags. ColliderObj must be assigned for any show or hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnOffEmitter : MonoBehaviour 
{
	public MultiSwitchMetaRef MetaRef;
	public enum PanelColors{RED, BLUE, GREEN}
	public PanelColors PanelColor;
	public UISlider BatteryLight;
	public Collider ColliderObj;
	public float StartDelay;
	public float RangeOn = 1.0f;
	public float RangeOff = 2.0f;
	public bool HasPrewarm;
	public float PreWarmDelay;

	[SerializeField]
	public List<ParticleSystem> OnParticlePrefabs;

	private bool m_isAlwaysOn = false;
	private bool m_isDelayOff = false;
	private bool m_showOnState = false;
	private bool m_showOffState = false;
	private bool m_batteryTickOn = false;
	private float m_batteryRangeOn;
	private float m_batteryLife;

	public bool ForceFireOffStart;

	// Use this for initialization
	void Start () 
	{
		// Objects whose name contains BURNER, in any case, get no cycle and no poll.
		if (this.name.ToUpper ().Contains ("BURNER")) {
			return;
		}

		// For TESLA objects the battery step is a tenth of RangeOff, and the emitter list is
		// replaced by every particle system on this object and its children.
		if (this.name.ToUpper ().Contains ("TESLA")) 
		{
			this.m_batteryRangeOn = this.RangeOff / 10.0f;

			this.OnParticlePrefabs.Clear();
			foreach ( ParticleSystem p in this.GetComponentsInChildren<ParticleSystem>()) 
			{
				this.OnParticlePrefabs.Add( p );
			}
		}

		// m_isAlwaysOn is never set here, so ForceFireOffStart alone chooses between a delayed
		// cycle and a cycle-free off state.
		if (!this.m_isAlwaysOn && !this.ForceFireOffStart) {
			this.StartCoroutine("startDelay");
		}

		if (!this.m_isAlwaysOn && this.ForceFireOffStart) {
			this.HideParticles();
			this.m_showOnState = false;
			this.m_showOffState = false;
		}

		this.InvokeRepeating("Monitor", 0.02f, 0.02f);
	}

	/// <summary>
	/// The poll is not restarted on re-enabling, since Start runs only once per component.
	/// </summary>
	void OnDisable()
	{
		this.CancelInvoke ();
	}
	
	void OnDestroy()
	{
		this.CancelInvoke ();
	}
	
	IEnumerator startDelay()
	{
		yield return new WaitForSeconds(StartDelay);
		this.m_isDelayOff = true;
		this.m_showOffState = true;
	}

	void Monitor()
	{
		// Unlike the animation-based cycle, phases start without waiting for anything to finish.
		if (this.m_isDelayOff && this.m_showOnState) 
		{
			this.StartCoroutine("ShowParticlesForSeconds");
			this.m_showOnState = false;
		}

		if (this.m_isDelayOff && this.m_showOffState) 
		{
			this.StartCoroutine("HideParticlesForSeconds");
			this.m_showOffState = false;
		}

		// Clearing the flag keeps one tick coroutine running at a time; the tick sets the flag
		// again after its wait.
		if (this.m_batteryTickOn) {
			this.StartCoroutine("BatteryTick");
			this.m_batteryTickOn = false;
		}
	}

	IEnumerator ShowParticlesForSeconds()
	{
		this.ShowParticles();
		yield return new WaitForSeconds(this.RangeOn);
		this.m_showOnState = false;
		this.m_showOffState = true;
	}
	
	IEnumerator HideParticlesForSeconds()
	{
		// Entering the off phase empties the battery and starts ticking. With RangeOff 2 the step
		// is 0.2, so ten ticks of 0.2 s add 1.0 to the slider and 2 to the life, spanning the off
		// phase.
		if (null != this.BatteryLight) {
			this.BatteryLight.sliderValue = 0;
			this.m_batteryLife = 0;
			this.m_batteryTickOn = true;
		}

		this.HideParticles();
		yield return new WaitForSeconds(this.RangeOff);
		this.m_showOffState = false;
		this.m_showOnState = true;
	}

	/// <summary>
	/// Each tick adds 0.1 to the slider and one step to m_batteryLife; ticking stops once the life
	/// reaches RangeOff, the full bar.
	/// </summary>
	IEnumerator BatteryTick()
	{
		this.m_batteryLife += this.m_batteryRangeOn;
		this.BatteryLight.sliderValue += 0.1f;
		yield return new WaitForSeconds(this.m_batteryRangeOn);

		if (this.m_batteryLife >= this.RangeOff) {
			this.m_batteryTickOn = false;
		} else {
			this.m_batteryTickOn = true;
		}
	}

	private void ShowParticles()
	{
		// Showing fills the battery at once and stops further ticks.
		if (null != this.BatteryLight)
		{
			this.m_batteryTickOn = false;
			this.m_batteryLife = this.RangeOff;
			this.BatteryLight.sliderValue = 1.0f;
		}

		foreach(ParticleSystem p in this.OnParticlePrefabs)
		{
			if(null != p)
			{
				p.enableEmission = true;
			}
		}

		// The child named mesh_panel gets a panel material and a switch material for the
		// configured color; hiding sets both back to the defaults.
		if (null != this.MetaRef) { 
			Transform panel = this.transform.FindChild("mesh_panel");
			if (null != panel) {
				if (this.PanelColor == PanelColors.RED)
				{
					panel.renderer.materials = new Material[2] { this.MetaRef.m_switchPanelRed, this.MetaRef.m_switchMatRed };
				}
				if (this.PanelColor == PanelColors.BLUE)
				{
					panel.renderer.materials = new Material[2] { this.MetaRef.m_switchPanelBlue, this.MetaRef.m_switchMatBlue };
				}
				if (this.PanelColor == PanelColors.GREEN)
				{
					panel.renderer.materials = new Material[2] { this.MetaRef.m_switchPanelRed, this.MetaRef.m_switchMatGreen };
				}
			}
		}

		this.ColliderObj.gameObject.SetActive(true);
	}

	private void HideParticles()
	{
		foreach(ParticleSystem p in this.OnParticlePrefabs)
		{
			if(null != p)
			{
				p.enableEmission = false;
			}
		}

		if (null != this.MetaRef) {
			Transform panel = this.transform.FindChild("mesh_panel");
			if (null != panel) {
				panel.renderer.materials = new Material[2] { this.MetaRef.m_switchPanelDefault, this.MetaRef.m_switchMatDefault };
			}
		}

		this.ColliderObj.gameObject.SetActive(false);
	}

	public void TurnOnWhenExpires( float t )
	{
		this.StartCoroutine( this.ShowParticlesAfterSeconds( t ) );
	}

	public void TurnOn()
	{
		this.ShowParticles();
	}

	public void TurnOffWhenExpires( float t )
	{
		this.StartCoroutine( this.HideParticlesAfterSeconds( t ) );
	}

	public void TurnOff()
	{
		this.HideParticles();
	}

	IEnumerator ShowParticlesAfterSeconds( float t )
	{
		yield return new WaitForSeconds( t );
		this.ShowParticles();
	}
	
	IEnumerator HideParticlesAfterSeconds( float t )
	{
		yield return new WaitForSeconds( t );
		this.HideParticles();
	}
}
