/*
 * Swaps the button's Image sprite with the camera state, Stop while playing and Play otherwise,
 * and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(Button))]
public class UICameraButton : MonoBehaviour
{
	public Sprite Play, Stop;

	// Use this for initialization
	void Start ()
	{
		WebCamera.IsPlaying
			.Select(play => play ? Stop : Play)
			.Subscribe(sprite =>
				this.GetComponent<Image>().sprite = sprite
			)
			.AddTo(this);
	}
}
