/*
 * Each frame, shows the character count of the sibling "field_twitter" input followed by 文字; for
 * example, "hello" gives "5文字".
 */
using UnityEngine;

public class TwitterCounter : MonoBehaviour
{
	UIInput m_input;
	UILabel m_output;
	
	void Start()
	{
		m_input = transform.parent.transform.Find("field_twitter").GetComponentInChildren<UIInput>();
		m_output = gameObject.GetComponentInChildren<UILabel>();
	}
	
	void Update()
	{
		if (m_output != null && m_input != null)
		{
			m_output.text = m_input.value.Length + "文字";
		}
	}
}
