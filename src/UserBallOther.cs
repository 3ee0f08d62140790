using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The balls of an opponent board played by the computer: it aims by tracing a preview of each
/// direction it considers through its board (SetShowPreBall) and shoots the one whose preview hit
/// the most blocks, as often as the AI level's selectBallPercent says.
/// </summary>
public class UserBallOther : UserBall
{
	/// <summary>
	/// Length of one step of the preview trace, in board units.
	/// </summary>
	public const float PreBallStep = 10f;
	/// <summary>
	/// The preview of one direction gives up after this many steps (a ball caught between blocks).
	/// </summary>
	public const int PreBallStepMax = 2000;

	private List<Vector2> m_force = new List<Vector2>();
	private float m_forceScale = 1.0f;
	private bool m_isPlayingShowPreBall = false;
	private List<int> m_preBallCollision = new List<int>();

	public List<Vector2> force
	{
		get { return m_force; }
	}

	/// <summary>
	/// Collisions of each direction's preview, in the order of force (after SetShowPreBall).
	/// </summary>
	public List<int> preBallCollision
	{
		get { return m_preBallCollision; }
	}

	/// <summary>
	/// The directions to consider; the first is also the direction of the next shot.
	/// </summary>
	public void SetForce(List<Vector2> force, float scale)
	{
		m_force.Clear();
		m_force.AddRange(force);
		m_forceScale = scale;
		if (m_force.Count > 0) {
			SetDirection(m_force[0] * m_forceScale);
		}
	}

	/// <summary>
	/// Traces every direction of force through the board, one a frame, counting the blocks the
	/// ball would hit before it falls back out, at most collisionMax.
	/// </summary>
	private IEnumerator SetShowPreBall(int collisionMax)
	{
		m_isPlayingShowPreBall = true;
		m_preBallCollision.Clear();
		for (int i = 0; i < m_force.Count; i++) {
			m_preBallCollision.Add(TracePreBall(m_force[i] * m_forceScale, collisionMax));
			yield return null;
		}
		m_isPlayingShowPreBall = false;
	}

	public bool IsPlayingShowPreBall()
	{
		return m_isPlayingShowPreBall;
	}

	/// <summary>
	/// Stops a preview that is still running; the collisions counted so far stay.
	/// </summary>
	public void ResetPreBall()
	{
		StopCoroutine("SetShowPreBall");
		m_isPlayingShowPreBall = false;
	}

	/// <summary>
	/// Of the first count directions, the one whose preview hit the most blocks (the first of
	/// equals) with percent % chance, otherwise a random one of them.
	/// </summary>
	public Vector2 GetForceByShowPreBallCollisionMax(int count, int percent)
	{
		count = Mathf.Min(count, m_force.Count);
		if (count <= 0) {
			return Vector2.up;
		}

		if (UnityEngine.Random.Range(0, 100) >= percent) {
			return m_force[UnityEngine.Random.Range(0, count)];
		}

		int maxIdx = 0;
		int maxCollision = -1;
		for (int i = 0; i < count && i < m_preBallCollision.Count; i++) {
			if (m_preBallCollision[i] > maxCollision) {
				maxCollision = m_preBallCollision[i];
				maxIdx = i;
			}
		}
		return m_force[maxIdx];
	}

	/// <summary>
	/// Flies a ball from the shot position in dir as Ball does (side walls and ceiling turn it, a
	/// block sends it back up or down) until it falls out at the bottom; returns the blocks hit.
	/// </summary>
	private int TracePreBall(Vector2 dir, int collisionMax)
	{
		if (dir.sqrMagnitude <= 0f) {
			return 0;
		}

		BlockInfo[,] list = m_gameSlot != null ? m_gameSlot.blockList.list : null;
		Vector2 velocity = dir.normalized * PreBallStep;
		Vector3 pos = m_startPos;
		int lastCellX = -1;
		int lastCellY = -1;
		int collision = 0;
		for (int step = 0; step < PreBallStepMax && collision < collisionMax; step++) {
			pos += (Vector3)velocity;
			if (pos.x < Ball.WallLeft || pos.x > Ball.WallRight) {
				pos.x = Mathf.Clamp(pos.x, Ball.WallLeft, Ball.WallRight);
				velocity.x = -velocity.x;
			}
			if (pos.y > Ball.WallTop) {
				pos.y = Ball.WallTop;
				velocity.y = -velocity.y;
			}
			if (pos.y < Ball.WallBottom) {
				break;
			}

			int cellX = Mathf.FloorToInt(pos.x / GameValue.BBTAN_BLOCK_WIDTH);
			int cellY = Mathf.FloorToInt(-pos.y / GameValue.BBTAN_BLOCK_HEIGHT);
			if (cellX == lastCellX && cellY == lastCellY) {
				continue;
			}
			lastCellX = cellX;
			lastCellY = cellY;

			if (list == null || cellX < 0 || cellX >= GameValue.BBTAN_BLOCK_COUNT_X || cellY < 0 || cellY >= GameValue.BBTAN_BLOCK_COUNT_Y) {
				continue;
			}
			BlockInfo info = list[cellY, cellX];
			if (info.block != null && !Const.Inst.IsBlockBlank(info.blockType)) {
				collision++;
				velocity.y = -velocity.y;
			}
		}
		return collision;
	}
}
