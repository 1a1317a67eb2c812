/*
 * Tints every SimpleBg and DiamondBg image with the colour pair for the current partner character.
 * Start applies it once, and Update re-checks Me's chara id each frame, reapplying only when the
 * id string changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileBgColorChanger : MonoBehaviour {

    public string PreCharaId;
    public Image[] SimpleBg;
    public Image[] DiamondBg;

    /// <summary>
    /// Index i holds the colours for chara id i+1, so both arrays need at least five entries.
    /// </summary>
    public Color[] SimpleColorPaterns;
    public Color[] DiamondColorPaterns;

    void Start () {
		PreCharaId = Me.Instance.getPreCharaId();
		BranchByCharaId (PreCharaId);
	}

	void Update() {
		// Compares the cached id with the current one so colours are rewritten only on a change.
		if(PreCharaId != Me.Instance.getPreCharaId ()) {
			PreCharaId = Me.Instance.getPreCharaId ();
			BranchByCharaId (PreCharaId);
		}
	}

	/// <summary>
	/// Any id other than "1" to "5" leaves the current colours as they are.
	/// </summary>
	private void BranchByCharaId(string charaId) {
		if(charaId.Equals ("1")) {
            SetColor(SimpleColorPaterns[0], DiamondColorPaterns[0]);
        }else if(charaId.Equals ("2")) {
            SetColor(SimpleColorPaterns[1], DiamondColorPaterns[1]);
        }else if(charaId.Equals ("3")) {
            SetColor(SimpleColorPaterns[2], DiamondColorPaterns[2]);
        }else if(charaId.Equals ("4")) {
            SetColor(SimpleColorPaterns[3], DiamondColorPaterns[3]);
        }else if(charaId.Equals ("5")) {
            SetColor(SimpleColorPaterns[4], DiamondColorPaterns[4]);
        }
	}

    private void SetColor(Color Simple, Color Diamond) {
        for (int i = 0; i < SimpleBg.Length; i++)
        {
            SimpleBg[i].color = Simple;
        }
        for (int i = 0; i < DiamondBg.Length; i++)
        {
            DiamondBg[i].color = Diamond;
        }
    }
}
