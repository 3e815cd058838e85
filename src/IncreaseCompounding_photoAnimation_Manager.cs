/*
 * Moves the glow parent object to the world position of its great-grandparent, with an iTween
 * ease-out cubic over 0.7 seconds. MoveGlowToHorse walks up three parents on each call, so the
 * object must sit at least three levels deep in the hierarchy.
 */
using UnityEngine;

public class IncreaseCompounding_photoAnimation_Manager : MonoBehaviour {

	[SerializeField] private Transform IncreaseCompoundingParentObject;

	Transform	parentObj1, parentObj2, parentObj3;
	
	float		movePosX;
	float		movePosY;
	float		movePosZ;
			
	//逆再生後大木媒体の位置にグロー隧道を移動
	public void MoveGlowToHorse()
	{
		//媒体光選択馬親
		parentObj1 = IncreaseCompoundingParentObject.parent;
		//媒体光カード親
		parentObj2 = parentObj1.parent;
		//媒体光大型親
		parentObj3 = parentObj2.parent;
		
		//Position
		movePosX = parentObj3.position.x;
		movePosY = parentObj3.position.y;
		movePosZ = parentObj3.position.z;
		
		//対象オブジェ移動
		iTween.MoveTo(IncreaseCompoundingParentObject.gameObject, iTween.Hash("x", movePosX, "y", movePosY, "z", movePosZ, "time", 0.7f, "easetype", iTween.EaseType.easeOutCubic));
		
	}
}
