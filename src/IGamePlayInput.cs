using UnityEngine;

/// <summary>
/// Receiver of the board's touch input (GamePlayInput forwards NGUI's press and drag to it).
/// Release comes as Press(false, zero, zero).
/// </summary>
public interface IGamePlayInput
{
	void Press(bool pressed, Vector2 world, Vector2 local);
	void Drag(Vector2 world, Vector2 local);
}
