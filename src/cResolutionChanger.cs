/*
 * After the camera renders, it clears to black, applies the stored resolution, then removes
 * itself.
 */
using UnityEngine;

public class cResolutionChanger : MonoBehaviour {
	
       public Resolution m_res;
       public bool m_isFullscreen;

      void OnPostRender() {
         GL.Clear(true, true, new Color(0f, 0f, 0f));
         Screen.SetResolution(m_res.width, m_res.height, m_isFullscreen);
         Destroy(this);
      }
}
