using UnityEngine;

/// <summary>
/// A number drawn with image digits: one sprite per character, named m_spritePrefix and the
/// character, shown on the first m_chars (the rest hidden). A UILabel, when given, shows the
/// same text. Three colours: the face, and the two of the outline / no-effect digits.
/// </summary>
public class UIImageLabel : MonoBehaviour
{
	public UILabel m_label;
	public UISprite[] m_chars;
	public string m_spritePrefix = "";

	private string m_text = "";
	private Color[] m_colors = new Color[3] { Color.white, Color.white, Color.white };

	public string text
	{
		get { return m_text; }
		set { SetText(value); }
	}

	public Color[] colors { get { return m_colors; } }

	public void SetText(string text)
	{
		m_text = text != null ? text : "";

		if (m_label != null)
		{
			m_label.text = m_text;
		}

		if (m_chars == null)
		{
			return;
		}

		for (int i = 0; i < m_chars.Length; ++i)
		{
			if (m_chars[i] == null)
			{
				continue;
			}

			bool show = i < m_text.Length;
			m_chars[i].gameObject.SetActive(show);
			if (show)
			{
				m_chars[i].spriteName = m_spritePrefix + m_text[i];
			}
		}
	}

	public void SetColor(Color c0, Color c1, Color c2)
	{
		m_colors[0] = c0;
		m_colors[1] = c1;
		m_colors[2] = c2;

		if (m_label != null)
		{
			m_label.color = c0;
		}

		if (m_chars == null)
		{
			return;
		}

		for (int i = 0; i < m_chars.Length; ++i)
		{
			if (m_chars[i] != null)
			{
				m_chars[i].color = c0;
			}
		}
	}
}
