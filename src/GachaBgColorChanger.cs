/*
 * Recolours the gacha screen's base and diamond images to match the carousel page in view, and
 * switches sample playback between the normal and the limited gacha controllers. Nothing is
 * tracked until SwitchOn runs. After that, Update compares the snap index with the stored one
 * every frame and calls BranchGacha when the page changes. Only page 0 (limited) and page 1
 * (normal) are handled, and only when the carousel reports a maximum index above 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaBgColorChanger : MonoBehaviour {
	public ScrollSnapSelector2 ScrollSnap;
	public int MaxScrollPosition;
	public int ScrollPosition;
	public Image[] Bases;
	public Image[] Diamonds;
	public Color EventColorPatern;
	public Color EventColorPatern2;
	public Color NormalColorPatern;
	public Color NormalColorPatern2;
	public Color LimitedColorPatern;
	public Color LimitedColorPatern2;
	private bool isSwitchOn = false;
	private GachaController GachaCtl;
	private LimitedGachaController LimitedGachaCtl;

	/// <summary>
	/// Either controller may be absent from the scene; a null reference just skips its playback
	/// calls later.
	/// </summary>
	private void Awake(){
		if (FindObjectOfType<GachaController>() != null) {
			GachaCtl = FindObjectOfType<GachaController>();
		}
		if (FindObjectOfType<LimitedGachaController>() != null) {
			LimitedGachaCtl = FindObjectOfType<LimitedGachaController>();
		}
	}

	public void SwitchOn(){
		// The flag stays false during the first BranchGacha so the colours are applied without
		// starting or stopping any sample.
		isSwitchOn = false;
		MaxScrollPosition = ScrollSnap.GetHorizontalIndexMax();
		ScrollPosition = ScrollSnap.GetHorizontalIndex();
		BranchGacha (ScrollPosition);
		isSwitchOn = true;
	}
	
	private void Update () {
		if (isSwitchOn && ScrollPosition != ScrollSnap.GetHorizontalIndex()) {
			ScrollPosition = ScrollSnap.GetHorizontalIndex();
			BranchGacha(ScrollPosition);
		}
	}

	private void BranchGacha(int scrollPosition){
		// A page other than 0 or 1, or a maximum index of 1 or less, leaves the colours and
		// playback unchanged.
		if (MaxScrollPosition > 1) {
			if (scrollPosition.Equals (1)) {
				SetColor(NormalColorPatern, NormalColorPatern2);
				if(isSwitchOn){
					
					if(LimitedGachaCtl != null && LimitedGachaCtl.gameObject.activeSelf){
						LimitedGachaCtl.StopSamplePlaying();
					}
					
					if(GachaCtl != null && GachaCtl.gameObject.activeSelf){
						GachaCtl.OnClickSample();
					}

				}
			} else if(scrollPosition.Equals (0)){
				SetColor(LimitedColorPatern, LimitedColorPatern2);
				if(isSwitchOn){

					if(LimitedGachaCtl != null && LimitedGachaCtl.gameObject.activeSelf){
						LimitedGachaCtl.OnClickSample();
					}
					
					if(GachaCtl != null && GachaCtl.gameObject.activeSelf){
						GachaCtl.StopSamplePlaying();
					}
				}
			}
		}
	}

	private void SetColor(Color baseColor, Color diamondColor){
		for (int i = 0; i < Bases.Length; i++) {
			Bases[i].color = baseColor;
		}
		for (int i = 0; i < Diamonds.Length; i++) {
			Diamonds[i].color = diamondColor;
		}
	}
}
