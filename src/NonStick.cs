/*
 * When any player piece other than MainBlob touches this object, that piece is passed to the
 * player entity's ReverseMitosis.
 */
using UnityEngine;

public class NonStick : MonoBehaviour {


	void OnCollisionEnter(Collision other) {
		if(!other.gameObject.name.Equals("MainBlob")) {
			PlayerMatter pm = other.gameObject.GetComponent<PlayerMatter>();
			if(pm) {
				GameLogic.Singleton.playerEntity.ReverseMitosis(pm);
			}
		}
	}
}
