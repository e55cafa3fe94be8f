/*
 * Drives a show/hide-password toggle button. Init stores the starting state and two callbacks.
 * Every click then flips the state, swaps the icon through the sprite callback, and reports the
 * new state through the other callback.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Weltafen
{
public class VsUI_Button_ObscureOrReveal : MonoBehaviour
{
	// ======================================================================
	//  Properties ----------------------------------------------------------
	//

		private Image                    m_image_eye;
		private bool                     m_b_obscure;
		private FuncObscureOrReveal      m_func_obscureOrReveal;
		private FuncGetSpriteFromBoolean m_func_getSprite;


	// ======================================================================
	//  VsUI_Button_ObscureOrReveal -----------------------------------------
	//

		public void Init (bool _b_obscure, FuncObscureOrReveal _func_obscureOrReveal, FuncGetSpriteFromBoolean _func_getSprite)
		{
			// Each Init call adds another listener, so Init should run once; two listeners would
			// flip the state twice per click.
			GetComponent<Button>().onClick.AddListener (OnPressed);
			m_image_eye                  = GetComponent<Image>();
			m_b_obscure                  = _b_obscure;
			m_func_obscureOrReveal       = _func_obscureOrReveal;
			m_func_getSprite             = _func_getSprite;

			Refresh();
			// The callback runs once with the starting state, so the field matches the icon before
			// any click.
			m_func_obscureOrReveal (m_b_obscure);
		}


	// ======================================================================
	//  Hooked Up to Event System -------------------------------------------
	//

		private void Refresh()
		{
			m_image_eye.sprite           = m_func_getSprite (m_b_obscure);
		}

		private void OnPressed()
		{
			m_b_obscure                  = ! m_b_obscure;
			Refresh();
			m_func_obscureOrReveal (m_b_obscure);
		}
}
}
