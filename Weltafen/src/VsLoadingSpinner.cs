/*
 * Shows and hides a loading overlay and spins its child "Spinner" image. The instance stores
 * itself in a static singleton on Awake. Init must run next, because Show, Hide and
 * CustomFixedUpdate all use the references it caches. Nothing here drives the rotation, so the
 * owner has to call CustomFixedUpdate once per fixed step.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Weltafen
{
	public class VsLoadingSpinner : MonoBehaviour
	{
	// ======================================================================
	//  Setup Functions -----------------------------------------------------
	//

		public static VsLoadingSpinner Singleton          { get { return _singleton; } }
		private static VsLoadingSpinner _singleton        = null;

		private GameObject  m_go_root                     = null;
		private RawImage    m_rawImage_bg                 = null;
		private RectTransform m_rectTr_spinner            = null;
		private Image       m_image_spinner               = null;

		/// <summary>
		/// Each Awake overwrites the shared reference, so with several spinners, Singleton returns
		/// the last one awakened.
		/// </summary>
		private void Awake() { _singleton = this; }
		public bool IsActive { get; private set; }

		// ------------------------------------------------------------------
		// Init ---------------------------------------------------

		public void Init()
		{
			m_go_root             = gameObject;
			Transform tr_root     = m_go_root.GetComponent <Transform>();

			// Find looks only at direct children; without a child named "Spinner" it returns null
			// and the next line throws.
			Transform tr_spinner  = tr_root.Find ("Spinner");
			m_rectTr_spinner      = tr_spinner.GetComponent <RectTransform>();
			RectTransform rectTr  = tr_root.GetComponent <RectTransform>();

			rectTr.anchoredPosition = Vector2.zero;

			Hide();
		}


	// ======================================================================
	//  Frame Functions -----------------------------------------------------
	//

		// ------------------------------------------------------------------
		// Show ---------------------------------------------------

		public void Show()
		{
			m_go_root.SetActive (true);
			IsActive = true;
		}

		// ------------------------------------------------------------------
		// Hide ---------------------------------------------------

		public void Hide()
		{
			m_go_root.SetActive (false);
			IsActive = false;
		}

		// ------------------------------------------------------------------
		// CustomFixedUpdate --------------------------------------

		public void CustomFixedUpdate()
		{
			// Turns -200 degrees per second about z, which is clockwise; with a 0.02 s fixed step,
			// each call rotates by -4 degrees.
			m_rectTr_spinner.Rotate (0f, 0f, -200f * Time.fixedDeltaTime);
		}
	}
}
