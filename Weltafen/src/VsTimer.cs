using UnityEngine;

namespace Weltafen
{
	public class VsTimer
	{
		protected float m_f_starting_time;
		protected float m_f_elapsed_time;
		private bool m_b_paused;

		public float ElapsedTime { get { return m_f_elapsed_time; } }

		public virtual void Start()
		{
			m_f_starting_time = Time.time;
			// Start resets elapsed time; Pause, and End when not paused, add the span since
			// the last Start or Resume.
			m_f_elapsed_time = 0.0f; 
			m_b_paused = false;
		}

		public virtual void Pause()
		{
			// Calling Pause twice without Resume counts the same span twice.
			m_f_elapsed_time += (Time.time - m_f_starting_time);
			m_b_paused = true;
		}

		public virtual void Resume()
		{
			m_f_starting_time = Time.time;
			m_b_paused = false;
		}

		public virtual void End()
		{
			if (!m_b_paused)
				m_f_elapsed_time += (Time.time - m_f_starting_time);
		}
	}
}
