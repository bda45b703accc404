/*
 * When MainBlob enters while the target Gravity still has a collider, this removes that collider,
 * sets the panel to OffMaterial and hides the particle object.
 */
using UnityEngine;

public class NeutralizeGravity : MonoBehaviour
{

    public Material OffMaterial;
    public Gravity Target;
    public GameObject Panel;
    public GameObject Particle;

    void OnTriggerEnter(Collider other)
    {
        // After the collider is destroyed, later entries do nothing.
        if (other.name.Equals("MainBlob") && Target.collider)
        {
            Destroy(Target.collider);
            if(Panel.renderer)
            {
                Panel.renderer.material = OffMaterial;
            }

            if(Particle)
            {
                Particle.gameObject.SetActive(false);
            }
        }
    }
}
