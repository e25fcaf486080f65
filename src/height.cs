/*
 * Moves an altitude arrow each frame in proportion to the plane's height until the game is won or
 * lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class height : MonoBehaviour {

	void Update () {
        if(GameController.Instance.game_state != GAME_STATE.LOSE && GameController.Instance.game_state != GAME_STATE.WIN)
        {
            // Height 0 gives -272, 109 gives 22, and the 200 cap gives about 267.
            height_arrows.localPosition = new Vector3(0, Plane.Instance.transform.position.y / 218f * 588 - 588 / 2f + 22, 0);
        }
	}

    public RectTransform height_arrows;
}
