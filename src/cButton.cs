/*
 * On click, sends m_functionName with the m_value string to m_target, or to this object when none
 * is set; missing receivers are ignored.
 */
using UnityEngine;


public class cButton : MonoBehaviour
{
    public GameObject m_target;
    public string m_functionName = string.Empty;
    public string m_value = string.Empty;



    void OnClick()
    {
        if (m_target)
        {
            m_target.SendMessage(m_functionName, m_value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
			SendMessage(m_functionName, m_value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
