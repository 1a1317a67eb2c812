/*
 * Plays a tap particle at the cursor on each left mouse press, except in the Game and Story
 * scenes, and ignores taps while the previous effect is still active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class TapEffectController : MonoBehaviour {

	[SerializeField]
	private ParticleSystem TapEffect;
	public GameObject Partice;

	[SerializeField]
	private Camera EffectCamera;

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			Scene nowScene;
			nowScene=SceneManager.GetActiveScene();	
			if(nowScene.name=="Game"){
			
			}else{
				if(SceneManager.GetActiveScene().name != "Story"){
					
					if (!TapEffect.gameObject.activeInHierarchy)
					{
						Partice.SetActive(true);
						var checkanim=Partice.GetComponent<Animator>();
						checkanim.Play( checkanim.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
						TapEffect.gameObject.SetActive(true);
						// Adding forward*10 sets the screen point's z, the distance
						// ScreenToWorldPoint projects to; with forward (0,0,1) that is 10 units.
						Vector3 screen = Input.mousePosition + EffectCamera.transform.forward * 10;
				
						Vector3 camPoint = EffectCamera.ScreenToWorldPoint(screen);
						Partice.transform.position = camPoint;
					}
				
				}
			}
			
		}
	}
}
