/*
 * Keeps a shadow under a dice at the height it had in Awake, following the dice's x, z and yaw,
 * with alpha falling linearly from 0.75 at dice height 0.46 to 0.2 at 1.2.
 */
using UnityEngine;

public class DiceShadow : MonoBehaviour {
	public Transform Dice;
	public Material mat;
	private float ObjectPosition;
	private void Awake() {
		ObjectPosition = this.gameObject.transform.position.y;
	}
	void Update() {
		this.gameObject.transform.position = new Vector3(Dice.position.x + 0.03f, ObjectPosition, Dice.position.z + 0.03f);
		this.gameObject.transform.rotation = Quaternion.Euler(this.gameObject.transform.eulerAngles.x, Dice.eulerAngles.y, this.gameObject.transform.eulerAngles.z);
		float alpha = (((Dice.position.y - 0.46f) * 0.2f) + ((1.2f - Dice.position.y) * 0.75f)) / 0.74f;
		mat.color = new Color(1, 1, 1, alpha); ;
	}
}
