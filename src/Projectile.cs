/*
 * Turns the arrow each frame to face its Rigidbody2D velocity, and holds damage values that
 * UpgradeArrow raises.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	
	public float perodicDamage;
	public float damage=10;

	void  Start (){}
	void  Update (){
		if(GetComponent<Rigidbody2D>() != null)
		{
			Vector3 direction = GetComponent<Rigidbody2D>().velocity;
			// Velocity (1,1) gives 45 degrees about the z axis.
			float Rot= Mathf.Atan2(direction.y,direction.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis(Rot, Vector3.forward);
		}
	}

	public void UpgradeArrow(int dmg,int perodicDmg){
		damage += dmg;
		perodicDamage += perodicDmg;
	}
}
