/*
 * Holds inspector-assigned assets and has no behaviour of its own: switch materials for red,
 * green, blue and default, panel and trim materials, plain and angled trim lighting with their on
 * variants, checkpoint off and on materials, and red and blue up and down particle objects.
 */
using UnityEngine;

public class MultiSwitchMetaRef : MonoBehaviour {

	public Material m_switchMatRed;
	public Material m_switchMatGreen;
	public Material m_switchMatBlue;
	public Material m_switchMatDefault;
	
	public GameObject m_particleRedUp;
	public GameObject m_particleRedDown;
	public GameObject m_particleBlueUp;
	public GameObject m_particleBlueDown;
	
	public Material m_switchPanelRed;
	public Material m_switchPanelBlue;
	public Material m_switchPanelDefault;
	
	public Material m_switchTrimRed;
	public Material m_switchTrimBlue;
	
	public Material m_switchTrimLighting;
	public Material m_switchTrimLightingAngle;
	public Material m_switchTrimLightingOn;
	public Material m_switchTrimLightingAngleOn;

	public Material m_checkpoint_off;
	public Material m_checkpoint_on;	
}
