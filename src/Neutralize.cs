/*
 * When MainBlob enters, this disables ObjectToNeutralize: it moves the object to the Default
 * layer, removes its collider and tints it translucent grey. Then it clears the inhibited and
 * reversePolarity states on every non-null piece of the player. This trigger's own material turns
 * red to show it has fired.
 */
using UnityEngine;

public class Neutralize : MonoBehaviour
{
    public Transform ObjectToNeutralize;

    void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("MainBlob"))
        {
            ObjectToNeutralize.gameObject.layer = LayerMask.NameToLayer("Default");

            if (ObjectToNeutralize.collider)
            {
                Destroy(ObjectToNeutralize.collider);
            }

            if (ObjectToNeutralize.renderer)
            {
                Color color = Color.gray;
                // The grey is drawn at a quarter opacity.
                color.a = 0.25f;
                ObjectToNeutralize.renderer.material.color = color ;
            }

            // Set all blobs currently in negator to normal movement. --
            PlayerEntity playerEntity = GameLogic.Singleton.playerEntity;

            for(int i = 0; i < playerEntity.PieceList.Count; i++) {
                PlayerMatter blob = playerEntity.PieceList[i];
                // Null slots in the piece list are skipped.
                if(null == blob)
                    continue;

                blob.SetMatterState(PlayerMatter.MatterState.inhibited, false);
                blob.SetMatterState(PlayerMatter.MatterState.reversePolarity, false);
            }

            (this.renderer as MeshRenderer).material.color = Color.red;
        }
    }
}
