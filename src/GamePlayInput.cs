/*
 * Forwards NGUI press and drag events on this object to an IGamePlayInput target. Each event turns
 * the current touch's screen position into a world point and a point local to this transform.
 * Nothing is forwarded until Init sets a target.
 */
using UnityEngine;

public class GamePlayInput : MonoBehaviour {
	private IGamePlayInput			m_target;

	public 
	GamePlayInput() {}
	public void Init(IGamePlayInput target) {
		m_target				= target;
	}
	void OnPress(bool pressOn) {
		if (m_target == null)
			return;
		
		if (pressOn) {
			UICamera.MouseOrTouch touch = UICamera.currentTouch;
			if (touch == null)
				return;
			Vector2 world  = UICamera.currentCamera.ScreenToWorldPoint(touch.pos);
			Vector2 local = transform.InverseTransformPoint(world);
			m_target.Press(true, world, local);
		}
		else
			m_target.Press(false, Vector2.zero, Vector2.zero);
	}
	void OnDrag(Vector2 delta) {
		if (m_target == null)
			return;
		
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if (touch == null) {
			Debug.LogError("[GameStage] OnDrag MouseOrTouch is null!!");
			return;
		}
		
		Vector2 world  = UICamera.currentCamera.ScreenToWorldPoint(touch.pos);
		Vector2 local = transform.InverseTransformPoint(world);
		m_target.Drag(world, local);
	}
}
