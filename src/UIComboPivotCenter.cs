using UnityEngine;

/// <summary>
/// Pivot of the combo label: scales it about its centre and tints its sprites with the tier
/// colour.
/// </summary>
public class UIComboPivotCenter : MonoBehaviour
{
	public UISprite[] m_sprites;

	private Color m_color = Color.white;
	private float m_scale = 1f;

	public Color color { get { return m_color; } }
	public float scale { get { return m_scale; } }

	public void UpdateColor(Color color)
	{
		m_color = color;
		if (m_sprites == null)
		{
			return;
		}

		for (int i = 0; i < m_sprites.Length; ++i)
		{
			if (m_sprites[i] != null)
			{
				m_sprites[i].color = color;
			}
		}
	}

	public void UpdateScale(float scale)
	{
		m_scale = scale;
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
